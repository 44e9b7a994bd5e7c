// The Garage scene: choose a mech, equip it by drag and drop, upgrade its stats (FENTEDOR's Lab* classes).
using System.Collections.Generic;
using FENTEDOR;
using UnityEngine;
using UnityEngine.UI;

namespace Example {
    public static class GarageScene {

        /// <summary>
        /// Builds the whole garage, then hands LabManager every container and grid in the last four
        /// statements; lab must exist before the Apply button, which takes lab.ApplyBtnClicked.
        /// </summary>
        public static void Build() {
            Kit.Add<GameData>(Kit.Obj("GameData"), g => g.settings = Assets.settings);
            var cam = Kit.Obj("Main Camera", (Transform)null, new Vector3(0, 2, -8));
            // Tagged MainCamera so Camera.main returns it.
            cam.tag = "MainCamera";
            Kit.Add<Camera>(cam);
            Kit.Add<Game>(Kit.Obj("Game"));
            var lab = Kit.Add<LabManager>(Kit.Obj("LabManager"));
            var canvas = Kit.UI("Canvas", null, new Vector3(640, 360, 0)).transform;

            var pentities = Kit.Obj("Pentities").transform;
            // Indices 0 and 1 select the same entries of Assets.mechSettings and Assets.equipment
            // that the equip panels below use.
            for (int i = 0; i < 2; i++) Mech(i, pentities);

            var btns = Kit.UI("Model Btns", canvas, new Vector3(100, 650, 0)).transform;
            for (int i = 0; i < 2; i++) {
                var b = Kit.Btn("Mech " + (i + 1), btns, null, "");
                Assets.Rect(b.gameObject);
                // Buttons sit at x 100 and 220, from 100 + 120 * i.
                b.transform.position = new Vector3(100 + 120 * i, 650, 0);
                Kit.Add<LabModelBtn>(b.gameObject);
            }

            var body = Kit.UI("Equip Panels Body", canvas, new Vector3(400, 500, 0)).transform;
            for (int i = 0; i < 2; i++) {
                var nick = Assets.mechSettings[i].nickname;
                var panel = Kit.UI(nick + " Panel", body, new Vector3(400, 500, 0));
                // Three weapon grids are built per mech. g 0 and 1 get two columns and g 2 gets
                // one. Ids run 1 to 3, leaving 0 for the unequipped grids. x is 300, 520 and 740.
                // Kit.holders[g] matches the holder type of the GunHolder with the same index in
                // Mech.
                for (int g = 0; g < 3; g++)
                    Grid(nick + Kit.sides[g], panel.transform, new Vector3(300 + 220 * g, 500, 0), g < 2 ? 2 : 1, 1, g + 1, Kit.holders[g], true, ItemType.Weapon);
                // Only the first mech's panel starts visible.
                panel.SetActive(i == 0);
            }
            var buffPanels = Kit.UI("Equip Panels Buffs", canvas, new Vector3(400, 380, 0)).transform;
            var buffPanel = Kit.UI("Buff Panel", buffPanels, new Vector3(400, 380, 0)).transform;
            // One 2x1 buff grid serves both mechs, unlike the weapon grids built per mech.
            var sharedBuffs = Grid("BuffEquip", buffPanel, new Vector3(400, 380, 0), 2, 1, 1, SlotHolderType.None, true, ItemType.Buff);

            // These are the unequipped grids, with id 0 and isEquipGrid false: 4x2 gives 8 weapon
            // slots and 4x1 gives 4 buff slots. Both sit at the same point, and each is given to
            // the tab of its item type.
            var weaponSlots = Grid("Weapon", canvas, new Vector3(300, 200, 0), 4, 2, 0, SlotHolderType.None, false, ItemType.Weapon);
            var buffSlots = Grid("Buff", canvas, new Vector3(300, 200, 0), 4, 1, 0, SlotHolderType.None, false, ItemType.Buff);
            var invWeapons = Kit.UI("Inventory Weapons", canvas, new Vector3(300, 200, 0)).transform;
            var invBuffs = Kit.UI("Inventory Buffs", canvas, new Vector3(300, 200, 0)).transform;

            var wTab = Tab("Weapons", ItemType.Weapon, invWeapons, weaponSlots, 0);
            var bTab = Tab("Buffs", ItemType.Buff, invBuffs, buffSlots, 1);
            var tabs = Kit.UI("Inventory Tabs", canvas, new Vector3(300, 300, 0));
            // Keeping world position leaves the tabs where Tab placed them.
            wTab.transform.SetParent(tabs.transform, true);
            bTab.transform.SetParent(tabs.transform, true);
            // Added only after both tabs are its children.
            Kit.Add<LabInventoryTabManager>(tabs);

            var stats = Kit.UI("Stats", canvas, new Vector3(1000, 400, 0));
            var avail = Kit.Txt("Available Txt", stats.transform);
            // Casts 0 to 3 to LabStatBar.StatType, one bar each.
            for (int i = 0; i < 4; i++) StatBar((LabStatBar.StatType)i, stats.transform, i);
            Kit.Add<LabStatsManager>(stats, m => m.availableSkillPointsTxt = avail);

            var info = Kit.Txt("Info Txt", canvas);
            var modelName = Kit.Txt("Model Name Txt", canvas);
            Kit.Btn("Apply", canvas, lab.ApplyBtnClicked, "Apply");

            lab.curModelNameTxt = modelName; lab.infoTxt = info; lab.modelBtnsContainer = btns;
            lab.unequipedSlotsGridWeapons = weaponSlots; lab.inventoryContainerWeapons = invWeapons;
            lab.unequipedSlotsGridBuffs = buffSlots; lab.sharedEquipedSlotsGridBuffs = sharedBuffs; lab.inventoryContainerBuffs = invBuffs;
            lab.pentitiesContainer = pentities; lab.equipPanelsBody = body; lab.equipPanelsBuffs = buffPanels;
        }

        /// <summary>
        /// One settings entry fills both abilitySettings and mechAbilities, and Kit.Fill runs only
        /// after those and equipment are set.
        /// </summary>
        static void Mech(int i, Transform parent) {
            var settings = Assets.mechSettings[i];
            var go = Kit.Obj(settings.nickname, parent, new Vector3(0, 0, 0));
            go.tag = "Player";
            go.layer = LayerMask.NameToLayer("Player");
            Kit.Cube("Body", go.transform, new Vector3(0, 1, 0), new Vector3(1.5f, 2, 1));
            var mech = Kit.Add<Mech>(go, m => {
                m.abilitySettings = settings; m.mechAbilities = settings; m.equipment = Assets.equipment[i];
                Kit.Fill(m);
            });
            for (int h = 0; h < 3; h++) {
                // Holders sit at x -1, 1 and 0 for h 0, 1 and 2, at height 1.5, and are added to
                // gunHolders in that order.
                mech.gunHolders.Add(Kit.Add<GunHolder>(Kit.Obj(Kit.sides[h] + " Holder", go.transform, new Vector3(h == 0 ? -1 : h == 1 ? 1 : 0, 1.5f, 0)), g => g.slotHolderType = Kit.holders[h]));
            }
            Kit.Add<GunventoryContainer>(Kit.Obj("Gunventory", go.transform));
        }

        /// <summary>
        /// Makes a grid object with cols * rows slot children, for example Weapon0 to Weapon7 for
        /// 4x2. FlexibleGridLayout must already be on the object, since it is fetched, not added.
        /// </summary>
        static LabEquipGrid Grid(string name, Transform parent, Vector3 pos, int cols, int rows, int id, SlotHolderType type, bool equip, ItemType itemType) {
            var go = Kit.UI(name + " Grid", parent, pos);
            var grid = Kit.Add<LabEquipGrid>(go, g => {
                g.equipGridID = id; g.slotHolderType = type; g.isEquipGrid = equip; g.itemTypes = new List<ItemType> { itemType };
            });
            var layout = go.GetComponent<FlexibleGridLayout>();
            layout.columns = cols; layout.rows = rows;
            layout.cellSize = new Vector2(100, 100); layout.spacing = new Vector2(10, 10);
            for (int s = 0; s < cols * rows; s++) {
                var slot = Kit.UI(name + s, go.transform, pos);
                // Each slot is an opaque mid-gray Image with a LabEquipSlot.
                Kit.Add<Image>(slot, img => img.color = new Color(0.5f, 0.5f, 0.5f, 1));
                Kit.Add<LabEquipSlot>(slot);
            }
            return grid;
        }

        /// <summary>
        /// Created without a parent; Build moves the tab under Inventory Tabs.
        /// </summary>
        static LabInventoryTab Tab(string name, ItemType type, Transform content, LabEquipGrid slots, int i) {
            var b = Kit.Btn(name, null, null, name);
            Assets.Rect(b.gameObject);
            b.transform.position = new Vector3(300 + 120 * i, 320, 0);
            return Kit.Add<LabInventoryTab>(b.gameObject, t => { t.type = type; t.content = content.gameObject; t.contentSlots = slots.gameObject; });
        }

        static void StatBar(LabStatBar.StatType type, Transform parent, int i) {
            // Stat index i puts the bar at y 500 - 60 * i: 500, 440, 380 and 320.
            var go = Kit.UI(type + " Bar", parent, new Vector3(1000, 500 - 60 * i, 0));
            var slider = Kit.Add<Slider>(go);
            var nameTxt = Kit.Txt(type + " Name", go.transform);
            var progress = Kit.Txt(type + " Value", go.transform);
            // The + button gets no listener here; it goes to LabStatBar as upgradeBtn.
            var up = Kit.Btn(type + " Upgrade", go.transform, null, "+");
            Kit.Add<LabStatBar>(go, s => { s.statType = type; s.statNameTxt = nameTxt; s.statProgressTxt = progress; s.upgradeBtn = up; s.numIncrements = 4; });
        }
    }
}
