/*
 * Keeps one inventory tab selected at a time: the selected tab is tinted white, opened, and has
 * its content shown, while the others are tinted grey, closed and hidden. Each change is reported
 * to LabManager so it can react to the new item category.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FENTEDOR {

    public class LabInventoryTabManager : MonoBehaviour {

        [NonSerialized] public List<LabInventoryTab> tabs = new List<LabInventoryTab>();
        private LabInventoryTab curTab;

        
        /// <summary>
        /// Reports the remembered or first child tab, then selects tabs[0], so at least one tab
        /// must have registered by now; enabling the panel always returns to the first tab.
        /// </summary>
        void OnEnable() {
            if( curTab == null && tabs.Count > 0 ) {
                curTab = GetComponentInChildren<LabInventoryTab>();
            }
            if( curTab ) {
                LabManager.s.HandleInventoryTabChange( curTab );
            }
            SelectTab( tabs[0] );
        }

        
        public void addTab( LabInventoryTab tab ) {
            tabs.Add( tab );
        }


        public void SelectTab( LabInventoryTab newTab ) {
            curTab = newTab;

            foreach( LabInventoryTab tab in tabs ) {
                bool isSelected = tab == newTab;
                tab.img.color = isSelected ? Color.white : Color.grey;
                
                if( isSelected ) {
                    tab.Open();
                } else {
                    tab.Close();
                }
            }

            // Runs after the Open and Close pass so only the new tab's content object stays
            // active.
            foreach( LabInventoryTab tab in tabs ) {
                tab.content.SetActive( tab == newTab );
            }

            LabManager.s.HandleInventoryTabChange( newTab );
        }
    }
}
