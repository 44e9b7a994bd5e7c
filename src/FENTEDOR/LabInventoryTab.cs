/*
 * A tab button in the lab inventory that registers itself with its parent tab manager on Awake and
 * asks it to select this tab when clicked. Open and Close show or hide the slot background and the
 * item entries under content.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace FENTEDOR {

    public class LabInventoryTab : MonoBehaviour {

        public ItemType type;
        public GameObject content;
        public GameObject contentSlots;

        private LabInventoryTabManager tabManager;
        private Button btn;
        [NonSerialized] public Image img;
        
        void Awake() {
            tabManager = GetComponentInParent<LabInventoryTabManager>();
            tabManager.addTab( this );

            btn = GetComponent<Button>();
            img = GetComponent<Image>();
            btn.onClick.AddListener( SelectTab );
        }
        
        void SelectTab() {
            tabManager.SelectTab( this );
        }

        
        /// <summary>
        /// Each child of content is expected to carry a LabItem; equipped items are skipped so
        /// showing or hiding a tab never changes their active state.
        /// </summary>
        public void Open() {
            contentSlots.SetActive( true );
            foreach( Transform child in content.transform ) {
                if( !child.GetComponent<LabItem>().isEquiped ) {
                    child.gameObject.SetActive( true );
                }
            }
        }

        public void Close() {
            contentSlots.SetActive( false );
            foreach( Transform child in content.transform ) {
                if( !child.GetComponent<LabItem>().isEquiped ) {
                    child.gameObject.SetActive( false );
                }
            }
        }
    }
}
