/*
 * Models one inventory or equipment grid in the lab screen as a row-major array of slots read from
 * its FlexibleGridLayout. While an item is dragged, LabEquipSlot pointer events call HoverSlot and
 * HoverExitSlot, which work out which cells the item's shape would cover, colour them green or
 * red, and record the hovered slot on LabManager. Placement calls OccupyItemToIndex and removal
 * calls VacateItemFromIndex, both keeping the occupiedSlots flags in step. init must run before
 * any of these, and it guards itself so it can be called early as well as from Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FENTEDOR {

    [RequireComponent( typeof( FlexibleGridLayout ) )]
    public class LabEquipGrid : MonoBehaviour {

        [Space( 20 )]
        public Color validColor = Color.green;
        public Color invalidColor = Color.red;

        [Header( "Where do these Items attach?" )]
        public SlotHolderType slotHolderType;
        public int equipGridID;
        public bool isEquipGrid = true;
        
        public List<ItemType> itemTypes = new List<ItemType>();
        
        private int gridWidth;
        private int gridHeight;
        private FlexibleGridLayout gridLayout;
        
        [NonSerialized] public LabEquipSlot[] slots; 
        /// <summary>
        /// One flag per slot, indexed like slots; true means an item covers that cell.
        /// </summary>
        private bool[] occupiedSlots;
        private bool inited;

        void Awake() {
            init();
        }


        /// <summary>
        /// Can be called before Awake by other code, so the inited flag makes repeated calls do
        /// nothing.
        /// </summary>
        public void init() {
            if( inited ) {
                return;
            }
            inited = true;
            
            gridLayout = GetComponent<FlexibleGridLayout>();
            gridWidth = gridLayout.columns;
            gridHeight = gridLayout.rows;

            // Order of children sets slot indices, matching each slot's sibling index. Inactive slots
            // count too: LabManager inits the grids of the hidden mechs' panels.
            slots = GetComponentsInChildren<LabEquipSlot>( true );

            occupiedSlots = new bool[slots.Length];
        }


        /// <summary>
        /// Clears occupancy only; the items themselves and slot colours are left as they are.
        /// </summary>
        public void RemoveAllItems() {
            occupiedSlots = new bool[slots.Length];
        }


        /// <summary>
        /// Only reacts while a LabItem is being dragged and only if that item's type is accepted by
        /// this grid; otherwise the hovered slot is not recorded and nothing is coloured.
        /// </summary>
        public void HoverSlot( LabEquipSlot slot ) {

            LabItem labItemInstance = LabManager.s.curDraggingLabItem;

            if( !labItemInstance ) {
                return;
            }

            if( !itemTypes.Contains( labItemInstance.type )) {   // banish if it doesn't belong in this grid (e.g. trying to equip a weapon on a mech body)
                return;
            }

            LabManager.s.curHoverSlot = slot;

            if( labItemInstance.equipSlot ) {
                print( string.Format(" HoverIndex: {0}   CurItemIndex: {1}", slot.index, labItemInstance.equipSlot.index ) );
            }

            if( ItemCanFit( slot, labItemInstance.itemPrefab ) ) {
                ColorSlots( slot.index, labItemInstance, validColor );
            } else {
                ColorSlots( slot.index, labItemInstance, invalidColor );
            }
        }


        /// <summary>
        /// Colours the cells the item would cover if its top-left corner sat on slotIndex.
        /// </summary>
        void ColorSlots( int slotIndex, LabItem labItem, Color clr ) {

            // Shapes running off the grid edge colour nothing, nor do layout cells with no slot.
            if( GetIndicesForItemAt( slotIndex, labItem.itemPrefab, out int[] indices ) ) {
                foreach( int index in indices ) {
                    print( this + ": slotIndex=" + slotIndex + "  i=" + index + " / " + slots.Length );
                    if( index < slots.Length ) slots[index].img.color = clr;
                }
            }
        }


        void ColorAllSlots( Color clr ) {
            for( int i=0; i<slots.Length; i++ ) {
                slots[i].img.color = clr;
            }
        }


        /// <summary>
        /// Resets every slot to the exited slot's original colour, which assumes all slots in the
        /// grid share one base colour.
        /// </summary>
        public void HoverExitSlot( LabEquipSlot slot ) {
            if( LabManager.s.curHoverSlot == slot ) {
                LabManager.s.curHoverSlot = null;
            }
            
            ColorAllSlots( slot.origColor ); 
        }


        /// <summary>
        /// The item is anchored at slotIndex, its top-left cell, while all covered cells are marked
        /// occupied.
        /// </summary>
        public void OccupyItemToIndex( int slotIndex, LabItem labItemInstance ) {
            if( GetIndicesForItemAt( slotIndex, labItemInstance.itemPrefab, out int[] indices ) ) {
                labItemInstance.AssignGridSlot( this, slots[slotIndex] );  
                OccupySlots( indices );
            } else {
                Debug.LogError( "Cannot fit item shape at: " + slotIndex );
            }
        }


        bool GetIndicesForItemAt( int slotIndex, Item itemPrefab, out int[] gridIndices ) {
            return GetIndicesForShapeAt( slotIndex, itemPrefab.settings.gridWidth, itemPrefab.settings.gridHeight, out gridIndices );
        }


        /// <summary>
        /// Treats slotIndex as the top-left corner of a width by height rectangle in row-major
        /// order. Example with gridWidth 4 and gridHeight 3: slotIndex 6 gives x 2, y 1; a 2x2
        /// shape passes both edge checks (2+2=4, 1+2=3) and yields 6, 10, 7, 11, columns first. A
        /// 3-wide shape at the same slot fails because 2+3 exceeds 4.
        /// </summary>
        bool GetIndicesForShapeAt( int slotIndex, int width, int height, out int[] gridIndices ) {
            gridIndices = null;

            List<int> indices = new List<int>();
            int slotX = slotIndex % gridWidth;
            int slotY = slotIndex / gridWidth;
            if( slotX + width > gridWidth )  return false;
            if( slotY + height > gridHeight )  return false;
            for( int x=0; x<width; x++ ) {
                for( int y=0; y<height; y++ ) {
                    int i = getSlotIndexAt( slotX + x, slotY + y );
                    indices.Add( i );
                }
            }
            gridIndices = indices.ToArray();
            return true;
        }


        int getSlotIndexAt( int x, int y ) {
            return x + ( y * gridWidth );
        }


        /// <summary>
        /// Returns the cell's offset from the grid origin using cell size plus spacing. Example:
        /// cells 50 wide and high with 5 spacing and gridWidth 4, slotIndex 6 gives (110, 55), or
        /// (110, -55) with invertY for UI space where y grows downward.
        /// </summary>
        public Vector2 GetSlotPosAt( int slotIndex, bool invertY = false ) {
            int slotX = slotIndex % gridWidth;
            int slotY = slotIndex / gridWidth;
            if( invertY ) {
                slotY = -slotY;
            }
            return new Vector2( slotX * gridLayout.cellSize.x + ( slotX * gridLayout.spacing.x ), slotY * gridLayout.cellSize.y + ( slotY * gridLayout.spacing.y ) );
        }


        /// <summary>
        /// Uses the item's own shape, so the slotIndex must be the same anchor that was used to
        /// occupy it.
        /// </summary>
        public void VacateItemFromIndex( int slotIndex, Item item ) {
            GetIndicesForItemAt( slotIndex, item, out int[] indices );
            VacateSlots( indices );
        }


        void OccupySlots( int[] slotIndices ) {
            foreach( int i in slotIndices ) {
                occupiedSlots[i] = true;
            }
        }


        void VacateSlots( int[] slotIndices ) {
            
            foreach( int i in slotIndices ) {
                occupiedSlots[i] = false;
                print( $"{name} {GetHashCode()} Vacate: {i}" );
            }
        }


        /// <summary>
        /// Fails if the shape runs off the grid, lands on a layout cell with no slot behind it, or
        /// overlaps any occupied cell.
        /// </summary>
        public bool ItemCanFit( LabEquipSlot slot, Item itemPrefab ) {

            Color clr = db.rndClr;
            if( GetIndicesForItemAt( slot.index, itemPrefab, out int[] indices ) ) {
                foreach( int i in indices ) {
                    if( i >= occupiedSlots.Length || occupiedSlots[i] ) {
                        print( string.Format( "Cannot fit into: {0}  i={1} and length={2} and occupied={3}", name, i, occupiedSlots.Length, i < occupiedSlots.Length && occupiedSlots[i] ) );
                        return false;
                    }
                }
            } else {
               return false;
            }
            return true;
        }
    }
}
