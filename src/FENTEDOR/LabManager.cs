/*
 * Runs the lab scene as a singleton. It initialises the equip grids, labels the model buttons, and
 * listens to the static icon drag events and to loadout changes. SelectModel switches the current
 * mech by index. It then rebuilds every icon and gun from that mech's EquipmentSettings through
 * ShowItem, and finally raises OnChangedModel so icons and stat bars refresh. A drag vacates the
 * icon's slot. On release, curHoverSlot decides whether the item is equipped, moved to an
 * unequipped grid, or returned to where it was, and each placement is saved as an assignment.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace FENTEDOR
{
    public class LabManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake. Icons, buttons and stat components reach the manager through this field.
        /// </summary>
        public static LabManager s;
        [Space(20)]
        public Text curModelNameTxt;

        [Header("Containers")]
        public Transform modelBtnsContainer;

        [Space(20)]
        public LabEquipGrid unequipedSlotsGridWeapons;
        public Transform inventoryContainerWeapons;

        [Space(10)]
        public LabEquipGrid unequipedSlotsGridBuffs;
        public LabEquipGrid sharedEquipedSlotsGridBuffs;
        public Transform inventoryContainerBuffs;

        [Space(20)]
        public Transform pentitiesContainer;
        public Transform equipPanelsBody;
        public Transform equipPanelsBuffs;

        [Space(20)]
        public int targetFrameRate = 40;

        public Text infoTxt;

        public UnityEvent OnChangedModel = new UnityEvent();
        public UnityEvent OnApplyBtnClicked = new UnityEvent();

        [NonSerialized]
        public PlayerEntity[] pentities;
        [NonSerialized]
        public PlayerEntity curPentity;

        [NonSerialized]
        public MechAbilitySettings curModelSettings;
        [NonSerialized]
        public int curModelID;
        [NonSerialized]
        public EquipmentSettings curModelEquipmentSettings;

        [NonSerialized]
        public LabItem curDraggingLabItem;
        [NonSerialized]
        public LabEquipSlot curHoverSlot;

        LabModelBtn[] modelBtns;
        int prevSelectModelIndex;

        void Awake()
        {
            s = this;

            infoTxt.text = "";

            Application.targetFrameRate = targetFrameRate;

            modelBtns = modelBtnsContainer.GetComponentsInChildren<LabModelBtn>();
            pentities = pentitiesContainer.GetComponentsInChildren<PlayerEntity>(true);

            // Grids are initialised in Awake so they are ready before the first model is selected
            // and items are placed into them.
            foreach (LabEquipGrid grid in equipPanelsBody.GetComponentsInChildren<LabEquipGrid>(true)) { grid.init(); }
            foreach (LabEquipGrid grid in equipPanelsBuffs.GetComponentsInChildren<LabEquipGrid>(true)) { grid.init(); }
            foreach (LabEquipGrid grid in unequipedSlotsGridWeapons.GetComponentsInChildren<LabEquipGrid>(true)) { grid.init(); }
            foreach (LabEquipGrid grid in unequipedSlotsGridBuffs.GetComponentsInChildren<LabEquipGrid>(true)) { grid.init(); }

            for (int i = 0; i < modelBtns.Length; i++)
            {
                modelBtns[i].GetComponentInChildren<Text>().text = "Mech " + (i + 1);
            }

            // These static events outlive the scene, which is why OnDestroy removes the listeners.
            LabItem.OnReleaseDrag.AddListener(HandleReleaseDragLabItem);
            LabItem.OnStartDrag.AddListener(HandleStartDragLabItem);

            EquipmentSettings.OnLoadoutChanged.AddListener(HandleLoadoutChange);
        }

        void OnDestroy()
        {
            // The drag and loadout events are static: a Garage loaded again must not reach this one.
            LabItem.OnReleaseDrag.RemoveListener(HandleReleaseDragLabItem);
            LabItem.OnStartDrag.RemoveListener(HandleStartDragLabItem);
            EquipmentSettings.OnLoadoutChanged.RemoveListener(HandleLoadoutChange);
        }

        void HandleLoadoutChange()
        {
            print($"{this}HandleLoadoutChange");
            UpdateEquipmentUIForSelectedModel();
        }

        void Start()
        {
            // A zero-delay Invoke defers the first selection, so components that subscribe to
            // OnChangedModel in their own Start, such as LabStatsManager, are registered before it
            // first fires.
            Invoke("SelectFirstModel", 0);
        }

        void SelectFirstModel()
        {
            SelectModel(0);
        }

        public void ApplyBtnClicked()
        {
            // LoadScene takes effect later in the frame, so OnApplyBtnClicked still reaches
            // listeners in this scene.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
            OnApplyBtnClicked?.Invoke();
        }

        public void ShowNoMoreSkillPoints()
        {
            infoTxt.text = "No More Skill Points Available!";
        }

        public void HandleInventoryTabChange(LabInventoryTab newTab)
        {
            equipPanelsBody.gameObject.SetActive(newTab.type == ItemType.Weapon);
        }

        public void HandleStartDragLabItem(LabItem labItem)
        {
            curDraggingLabItem = labItem;

            print($"{labItem} - {labItem.GetHashCode()}  StartDrag: Vacate equipSlot: " + labItem.equipSlot);
            // The dragged item's slot is freed while it is in the air, so the item can be dropped
            // back onto its own slot. An icon with no grid has nothing to vacate.
            if (labItem.equipGrid)
                labItem.equipGrid.VacateItemFromIndex(labItem.equipSlot.index, labItem.itemPrefab);
        }

        public void HandleReleaseDragLabItem()
        {
            // curHoverSlot must point at the slot under the pointer when the drag ends. Without a
            // valid one, the icon goes back to its previous slot and position.
            if (curHoverSlot && curHoverSlot.isValidTarget)
            {
                curDraggingLabItem.transform.position = curHoverSlot.transform.position;

                if (curHoverSlot.isEquipSlot)
                {
                    print($"Equip Item: {curDraggingLabItem.itemPrefab.settings.nickname} to Slot #{curHoverSlot.index} on {curHoverSlot.equipGrid.slotHolderType} of {curModelSettings.nickname}");
                    Item equippedItem = null;

                    // The assignment is saved before the gun is equipped, so the saved loadout
                    // records the move even if no gun is returned.
                    curPentity.equipment.SaveAssignment(curHoverSlot.equipGrid.slotHolderType, curDraggingLabItem, curHoverSlot.index, curHoverSlot.equipGrid.equipGridID);

                    if (curDraggingLabItem.type == ItemType.Weapon)
                    {
                        // Equips the prefab's gun on the mech at this holder and slot, then drops
                        // the gun the icon held before.
                        equippedItem = curPentity.gunventory.EquipGun(curDraggingLabItem.itemPrefab, curHoverSlot.equipGrid.slotHolderType, curHoverSlot.index);
                        (curDraggingLabItem?.equipedItem as Gun)?.gunController.Drop();
                    }
                    // Only weapons produce an equipped item here. A buff dropped on an equip slot
                    // is just saved and placed by ReleaseCurDraggingItemToSlot.
                    if (equippedItem)
                    {
                        curDraggingLabItem.Equip(equippedItem, curModelID);
                        curHoverSlot.equipGrid.OccupyItemToIndex(curHoverSlot.index, curDraggingLabItem);
                    }

                    ReleaseCurDraggingItemToSlot(curHoverSlot);
                }

                else
                {
                    curPentity.equipment.SaveAssignment(curHoverSlot.equipGrid.slotHolderType, curDraggingLabItem, curHoverSlot.index, curHoverSlot.equipGrid.equipGridID);

                    if (curDraggingLabItem.type == ItemType.Weapon)
                    {
                        curPentity.gunventory.UnEquipGun(curDraggingLabItem.equipedItem);
                    }

                    ReleaseCurDraggingItemToSlot(curHoverSlot);
                }
            }
            else
            {
                // equipSlot is still the slot the drag started from, so the item re-occupies it
                // and returns to prevPos.
                ReleaseCurDraggingItemToSlot(curDraggingLabItem.equipSlot, true);
            }
            curDraggingLabItem = null;
        }

        /// <summary>
        /// Marks the slot as holding the icon, then either snaps the icon back or locks it at its
        /// new position, and clears the dragging reference.
        /// </summary>
        void ReleaseCurDraggingItemToSlot(LabEquipSlot occupySlot, bool moveToPrevPos = false)
        {
            // An icon that never found a fitting slot has none to go back to.
            if (occupySlot) occupySlot.equipGrid.OccupyItemToIndex(occupySlot.index, curDraggingLabItem);
            curDraggingLabItem.LockIntoPosition(moveToPrevPos);
            curDraggingLabItem = null;
        }

        /// <summary>
        /// Model ID indexes modelBtns, the children of equipPanelsBody, and pentities alike, so all
        /// three must share the same order.
        /// </summary>
        public void SelectModel(int modelID)
        {
            curModelID = modelID;
            GreyAllModelBtns();
            modelBtns[curModelID].SetOn(true);
            // prevSelectModelIndex starts at 0, so the first call hides panel 0 before showing the
            // chosen one.
            equipPanelsBody.GetChild(prevSelectModelIndex).gameObject.SetActive(false);
            equipPanelsBody.GetChild(curModelID).gameObject.SetActive(true);
            curPentity = pentities[curModelID];
            curModelSettings = curPentity.mechAbilities;
            curModelNameTxt.text = curModelSettings.nickname.ToUpper();
            curModelEquipmentSettings = curPentity.equipment;

            HideAllEntityModels();
            pentities[curModelID].gameObject.SetActive(true);
            UpdateEquipmentUIForSelectedModel();

            // Raised after the UI is rebuilt and curModelID is set. Icon visibility and stat bars
            // then read the new model.
            OnChangedModel.Invoke();

            prevSelectModelIndex = curModelID;
        }

        /// <summary>
        /// Maps equipGridID to grid. When two grids share an ID, the first one found is kept.
        /// </summary>
        Dictionary<int, LabEquipGrid> GetEquipGridDicFor(Transform equipPanelsContainer)
        {
            var grids = equipPanelsContainer.GetComponentsInChildren<LabEquipGrid>(true);
            Dictionary<int, LabEquipGrid> dic = new Dictionary<int, LabEquipGrid>();
            foreach (var eqGrid in grids)
            {
                if (!dic.ContainsKey(eqGrid.equipGridID))
                {
                    dic.Add(eqGrid.equipGridID, eqGrid);
                }
            }
            return dic;
        }

        //Show the items from the selected pentity's EquipmentSettings
        void UpdateEquipmentUIForSelectedModel()
        {
            sharedEquipedSlotsGridBuffs.RemoveAllItems();

            // The mech's guns are rebuilt from its saved assignments along with the icons (ShowItem),
            // so each icon in an equip grid holds its gun.
            foreach (var gc in curPentity.gunventory.gunControllers.ToArray()) curPentity.gunventory.UnEquipGun(gc.gun);

            // Clears both unequipped grids and destroys every icon, so ShowItem rebuilds them all
            // from the saved settings.
            unequipedSlotsGridWeapons.RemoveAllItems();
            inventoryContainerWeapons.DestroyChildren();

            unequipedSlotsGridBuffs.RemoveAllItems();
            inventoryContainerBuffs.DestroyChildren();
            

            int weaponCounter = 0;
            // An item's position in the weapons or buffs list becomes its inventory ID. The first
            // weapon and the first buff both get 0.
            foreach (var item in curModelEquipmentSettings.weapons)
            {
                ShowItem(item, weaponCounter);
                weaponCounter++;
            }

            int buffCounter = 0;
            foreach (var item in curModelEquipmentSettings.buffs)
            {
                ShowItem(item, buffCounter);
                buffCounter++;
            }
        }

        /// <summary>
        /// Spawns one icon from its prefab and places it. It goes into the saved grid and slot when
        /// an assignment exists; otherwise it takes the first unequipped slot where the item fits
        /// and saves that choice.
        /// </summary>
        void ShowItem(LabItem itemIconPrefab, int inventoryID)
        {
            LabItem labItem = Instantiate(itemIconPrefab).gameObject.GetComponent<LabItem>();
            labItem.AssignInventoryID(inventoryID);

            Transform equipPanelsContainer = null;
            // Weapons use the selected model's own body panel, while buffs share one panel across
            // all models.
            if (itemIconPrefab.type == ItemType.Weapon)
            {
                equipPanelsContainer = equipPanelsBody.GetChild(curModelID);
            }
            else if (itemIconPrefab.type == ItemType.Buff)
            {
                equipPanelsContainer = equipPanelsBuffs;
            }

            var equipGridDic = GetEquipGridDicFor(equipPanelsContainer);

            LabEquipGrid panelGrid = null;
            // The unequipped grid is the default. A saved assignment can replace it below.
            if (itemIconPrefab.type == ItemType.Weapon)
            {
                panelGrid = unequipedSlotsGridWeapons;
                labItem.transform.parent = inventoryContainerWeapons;
            }
            else if (itemIconPrefab.type == ItemType.Buff)
            {
                panelGrid = unequipedSlotsGridBuffs;
                labItem.transform.parent = inventoryContainerBuffs;
            }

            var labRect = labItem.GetComponent<RectTransform>();
            // Resets size, position and scale after parenting. LabItem.Start later scales this
            // size by the item's grid footprint.
            labRect.sizeDelta = Vector2.one * 100;
            labRect.localPosition = Vector2.zero;
            labRect.localScale = Vector3.one;

            EquipAssignment equipAssignment;
            if (curModelEquipmentSettings.GetAssignmentFor(labItem, out equipAssignment))
            {
                labItem.AssignInstanceID(equipAssignment.instanceID);

                // A grid ID of 0 means the unequipped grid. Any other ID must exist in the panel's
                // grids, or the lookup throws.
                if (equipAssignment.equipGridID != 0)
                {
                    panelGrid = equipGridDic[equipAssignment.equipGridID];
                }

                try
                {
                    // This read exists only to log the grid, its slots and the assignment when the
                    // slot index is out of range. The error is not rethrown.
                    _ = panelGrid.slots[equipAssignment.slotIndex];
                }
                catch
                {
                    Debug.LogError("equipGrid = " + panelGrid);
                    Debug.LogError("equipGrid.slots = " + panelGrid.slots);
                    Debug.LogError("equipAssignment = " + equipAssignment);
                }

                panelGrid.OccupyItemToIndex(equipAssignment.slotIndex, labItem);

                // Assigning parent keeps the world position. The icon briefly joins the grid to
                // take the slot's local position, then goes back to the inventory container while
                // still sitting over the slot. ignoreLayout stops the container's layout from
                // moving it.
                labItem.gameObject.AddComponent<LayoutElement>().ignoreLayout = true;
                var originalRectParent = labRect.parent;
                labRect.parent = panelGrid.GetComponent<RectTransform>();

                labRect.localPosition = panelGrid.GetSlotPosAt(equipAssignment.slotIndex, true);

                labRect.parent = originalRectParent;

                // Only a weapon saved in an equip grid gets a gun on the mech.
                if (equipAssignment.equipGridID != 0 && labItem.type == ItemType.Weapon)
                    labItem.Equip(curPentity.gunventory.EquipGun(labItem.itemPrefab, equipAssignment.slotHolderType, equipAssignment.slotIndex), curModelID);
            }
            else
            {
                // If no slot fits, the icon stays at the container's origin with no slot and no
                // saved assignment.
                foreach (var eqSlot in panelGrid.slots)
                {
                    if (panelGrid.ItemCanFit(eqSlot, itemIconPrefab.itemPrefab))
                    {
                        panelGrid.OccupyItemToIndex(eqSlot.index, labItem);
                        labRect.localPosition = panelGrid.GetSlotPosAt(eqSlot.index, true);
                        curModelEquipmentSettings.SaveAssignment(panelGrid.slotHolderType, labItem, eqSlot.index, panelGrid.equipGridID);
                        break;
                    }
                }
            }
        }

        void GreyAllModelBtns()
        {
            foreach (var btn in modelBtns) btn.SetOn(false);
        }

        void HideAllEntityModels()
        {
            foreach (var pentity in pentities) pentity.gameObject.SetActive(false);
        }
    }
}
