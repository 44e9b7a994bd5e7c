/*
 * A single grid cell that forwards pointer enter and exit events to its parent LabEquipGrid. It
 * caches its image and original colour, and takes its index from its sibling position, which
 * matches the order the grid collects its slots in.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace FENTEDOR {

    public class LabEquipSlot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
        
        [NonSerialized] public int index;
        [NonSerialized] public Color origColor;
        [NonSerialized] public Image img;
        [NonSerialized] public LabEquipGrid equipGrid;
        
        /// <summary>
        /// Reads validity from the current tint, so it is only meaningful while HoverSlot has
        /// coloured this cell for a dragged item.
        /// </summary>
        public bool isValidTarget {
            get {
                return img.color == equipGrid.validColor;
            }
        }

        public bool isEquipSlot {
            get {
                return equipGrid.isEquipGrid;
            }
        }

        void Start() {
            equipGrid = GetComponentInParent<LabEquipGrid>();
            img = GetComponent<Image>();
            origColor = img.color;
            index = transform.GetSiblingIndex();
        }


        public void OnPointerEnter( PointerEventData eventData ) {
            equipGrid.HoverSlot( this );
        }


        public void OnPointerExit( PointerEventData eventData ) {
            equipGrid.HoverExitSlot( this );
        }
    }
}
