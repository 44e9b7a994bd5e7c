/*
 * Exercises the Garage scene: choosing a mech, dragging item icons between the unequipped grid and
 * a mech's equip grids, tab switching, stat upgrades drawn from a shared point pool, and grid fit
 * checks. Icon finds the live LabItem by its prefab's nickname. Saved assignments are read back
 * from Assets.equipment, index 0 for the Scout and 1 for the Brute. Drags go through the 'drag'
 * script line, except where the pointer handlers are called by hand to read colours mid-drag.
 */
using System.Linq;
using Example;
using FENTEDOR;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests {
    public class GarageTests {
        // The Garage with nothing saved yet: the shipped assignments are cleared.
        internal static void Open() {
            Assets.Reset();
            foreach (var e in Assets.equipment) e.assignments.Clear();
            Play.Start("Garage");
            Play.Run("frames 3");
        }

        static LabItem Icon(string nick) =>
            Object.FindObjectsOfType<LabItem>().First(l => l.itemPrefab.settings.nickname == nick);

        static string Val(string stat) => Play.Get<Text>(stat + " Value").text;

        /// <summary>
        /// Guns("Scout", "Left") counts Gun components under "Scout/Left Holder".
        /// </summary>
        static int Guns(string mech, string holder) => Play.Find(mech + "/" + holder + " Holder").GetComponentsInChildren<Gun>().Length;

        [Fact]
        public void ChoosingAMechShowsItAndRebuildsItsItemsFromSavedSlots() {
            Open();
            Assert.Equal(Color.white, Play.Get<Image>("Mech 1").color);
            Assert.Equal(Color.grey, Play.Get<Image>("Mech 2").color);
            Assert.Equal("SCOUT", Play.Get<Text>("Model Name Txt").text);
            Assert.NotNull(Play.Find("Scout Panel"));
            Assert.Null(Play.Find("Brute"));
            // Before any choice the Scout is shown and the Brute not spawned; the Cannon and
            // Grenade icons sit in cells Weapon1 and Weapon3 of the unequipped grid.
            Assert.Equal("Weapon1", Icon("Cannon").equipSlot.name);
            Assert.Equal("Weapon3", Icon("Grenade").equipSlot.name);

            Play.Run("click Mech 2", "frames 2");
            Assert.Equal(Color.white, Play.Get<Image>("Mech 2").color);
            Assert.Equal(Color.grey, Play.Get<Image>("Mech 1").color);
            Assert.Equal("BRUTE", Play.Get<Text>("Model Name Txt").text);
            Assert.NotNull(Play.Find("Brute Panel"));
            Assert.Null(Play.Find("Scout Panel"));
            Assert.Null(Play.Find("Scout"));
            // Switching to the Brute rebuilds the inventory with two weapon icons, and the
            // Blaster's saved slot index 2 matches its cell Weapon2.
            Assert.Equal(2, Play.Find("Inventory Weapons").transform.childCount);
            Assert.Equal("Weapon2", Icon("Blaster").equipSlot.name);
            Assert.True(Assets.equipment[1].GetAssignmentFor(Icon("Blaster"), out var saved));
            Assert.Equal(2, saved.slotIndex);

            // Chosen under the Buffs tab, the mech is rebuilt just the same.
            Play.Run("drag \"Cannon Icon(Clone)\" BruteRight0", "click Mech 1", "frames 2", "click Buffs", "click Mech 2", "frames 2", "click Weapons");
            Assert.Equal("BruteRight0", Icon("Cannon").equipSlot.name);
            Assert.Equal(1, Guns("Brute", "Right"));
            Assert.Equal("200 / 400", Val("Health"));
        }

        [Fact]
        public void DragAndDropEquipsColoursAndUnequips() {
            Open();
            Play.Run("drag \"Blaster Icon(Clone)\" ScoutLeft1");
            Assert.Equal(1, Guns("Scout", "Left"));
            Assert.True(Icon("Blaster").isEquiped);
            Assert.True(Assets.equipment[0].GetAssignmentFor(Icon("Blaster"), out var a));
            // For this drop, equipGridID 1 is the ScoutLeft grid and slotIndex the cell within it;
            // grid 0 below is the unequipped grid.
            Assert.Equal(1, a.equipGridID);
            Assert.Equal(1, a.slotIndex);

            var cannon = Icon("Cannon");
            var start = cannon.transform.position;
            var e = new PointerEventData(EventSystem.current);
            // The handlers are called by hand so colours can be read mid-drag: over ScoutRight0
            // the Cannon takes two cells and lights both green.
            cannon.OnDrag(e);
            Play.Get<LabEquipSlot>("ScoutRight0").OnPointerEnter(e);
            Assert.Equal(Color.green, Play.Get<Image>("ScoutRight0").color);
            Assert.Equal(Color.green, Play.Get<Image>("ScoutRight1").color);
            Play.Get<LabEquipSlot>("ScoutRight0").OnPointerExit(e);
            // A buff slot takes no weapon, so hovering it sets no hover slot and no green.
            Play.Get<LabEquipSlot>("BuffEquip0").OnPointerEnter(e);
            Assert.Null(LabManager.s.curHoverSlot);
            Assert.NotEqual(Color.green, Play.Get<Image>("BuffEquip0").color);
            // Over ScoutLeft0 the second cell is held by the Blaster, so both cells turn red, and
            // ending the drag there returns the Cannon to its start in Weapon1.
            Play.Get<LabEquipSlot>("ScoutLeft0").OnPointerEnter(e);
            Assert.Equal(Color.red, Play.Get<Image>("ScoutLeft0").color);
            Assert.Equal(Color.red, Play.Get<Image>("ScoutLeft1").color);
            cannon.OnEndDrag(e);
            Assert.Equal(start, cannon.transform.position);
            Assert.Equal("Weapon1", cannon.equipSlot.name);
            Assert.Equal(1, Guns("Scout", "Left"));

            Play.Run("drag \"Blaster Icon(Clone)\" Weapon5", "frames 1");
            Assert.Equal(0, Guns("Scout", "Left"));
            Assert.True(Assets.equipment[0].GetAssignmentFor(Icon("Blaster"), out a));
            // Dropped in Weapon5, the Blaster is unequipped: its gun is removed and the assignment
            // points at grid 0, cell 5.
            Assert.Equal(0, a.equipGridID);
            Assert.Equal(5, a.slotIndex);
            Play.Run("drag \"Cannon Icon(Clone)\" Weapon2", "frames 1");
            Assert.Equal("Weapon1", Icon("Cannon").equipSlot.name);

            // A gun taken off and put back on comes off again, and its cell is free for another.
            Play.Run("drag \"Blaster Icon(Clone)\" ScoutLeft1", "frames 1", "drag \"Blaster Icon(Clone)\" Weapon5", "frames 1");
            Assert.Equal(0, Guns("Scout", "Left"));
            Play.Run("drag \"Grenade Icon(Clone)\" ScoutLeft1", "frames 1");
            Assert.Equal("ScoutLeft1", Icon("Grenade").equipSlot.name);
            Assert.Equal(1, Guns("Scout", "Left"));
            // A gun never equipped moves within the unequipped grid.
            Play.Run("drag \"Cannon Icon(Clone)\" Weapon6", "frames 1");
            Assert.Equal("Weapon6", Icon("Cannon").equipSlot.name);
        }

        [Fact]
        public void TabsShowTheirOwnItems() {
            Open();
            Play.Run("click Buffs");
            Assert.NotNull(Play.Find("Repair Icon(Clone)"));
            Assert.Null(Play.Find("Blaster Icon(Clone)"));
            Assert.Null(Play.Find("Equip Panels Body"));
            Assert.Equal(Color.white, Play.Get<Image>("Buffs").color);
            Assert.Equal(Color.grey, Play.Get<Image>("Weapons").color);
            Play.Run("click Weapons");
            Assert.Null(Play.Find("Repair Icon(Clone)"));
            Assert.NotNull(Play.Find("Blaster Icon(Clone)"));
            Assert.NotNull(Play.Find("Equip Panels Body"));
        }

        [Fact]
        public void UpgradesSpendSharedPointsUpToTheLimit() {
            Open();
            Assert.Equal("100 / 180", Val("Health"));
            Assert.Equal("20 / 100", Val("Armor"));
            Assert.Equal("10 / 100", Val("HeatResistance"));
            Assert.Equal("20 / 60", Val("MaxDistance"));
            Assert.Equal("Available: 10", Play.Get<Text>("Available Txt").text);
            // Each Health click adds 20 and spends 1 of 10 shared points; four more clicks reach
            // the 180 cap with 6 points left.
            Play.Run("click Health Upgrade");
            Assert.Equal("120 / 180", Val("Health"));
            Assert.Equal("Available: 9", Play.Get<Text>("Available Txt").text);
            // The saved value is the number of upgrades bought, not the health.
            Assert.Equal(1, PlayerPrefs.GetInt("ScoutHealth"));
            Play.Run("click Health Upgrade", "click Health Upgrade", "click Health Upgrade", "click Health Upgrade");
            Assert.Equal("180 / 180", Val("Health"));
            Assert.Equal("Available: 6", Play.Get<Text>("Available Txt").text);
            // Four Armor and two MaxDistance clicks spend the last 6 points.
            for (int i = 0; i < 4; i++) Play.Run("click Armor Upgrade");
            Play.Run("click MaxDistance Upgrade", "click MaxDistance Upgrade");
            Assert.Equal("Available: 0", Play.Get<Text>("Available Txt").text);
            Assert.Equal("", Play.Get<Text>("Info Txt").text);
            // The third MaxDistance click is refused: the value stays 40 of 60, which is 20 plus
            // two steps of 10, and Info Txt shows the message after being empty.
            Play.Run("click MaxDistance Upgrade");
            Assert.Equal("40 / 60", Val("MaxDistance"));
            Assert.Equal("No More Skill Points Available!", Play.Get<Text>("Info Txt").text);
        }

        [Fact]
        public void EquipGridFitsWithinItsEdgesAndFreeCells() {
            Open();
            var grid = Play.Get<LabEquipGrid>("ScoutLeft Grid");
            Item blaster = Icon("Blaster").itemPrefab, cannon = Icon("Cannon").itemPrefab;
            // The Cannon fits from cell 0 but not from cell 1, where it would pass the grid's
            // edge, and never in the torso grid.
            Assert.True(grid.ItemCanFit(grid.slots[0], cannon));
            Assert.False(grid.ItemCanFit(grid.slots[1], cannon));
            Assert.False(Play.Get<LabEquipGrid>("ScoutTorso Grid").ItemCanFit(Play.Get<LabEquipSlot>("ScoutTorso0"), cannon));
            // Once the Blaster holds cell 1, the Cannon overlaps it from cell 0, and the Blaster
            // cannot take the held cell, though cell 0 is still free for it.
            grid.OccupyItemToIndex(1, Icon("Blaster"));
            Assert.False(grid.ItemCanFit(grid.slots[0], cannon));
            Assert.False(grid.ItemCanFit(grid.slots[1], blaster));
            Assert.True(grid.ItemCanFit(grid.slots[0], blaster));
        }

        [Fact]
        public void StatBarsKeepEachMechsSavedUpgradesWhenSwitching() {
            Open();
            Play.Run("click Health Upgrade", "click Health Upgrade", "click Mech 2", "frames 1");
            Assert.Equal("200 / 400", Val("Health"));
            // The Brute keeps its own figures, 200 of 400 health and 12 of 36 reach, and its
            // Health step is 50, so one click reads 250.
            Assert.Equal("12 / 36", Val("MaxDistance"));
            Play.Run("click Health Upgrade", "click Mech 1", "frames 1");
            Assert.Equal("140 / 180", Val("Health"));
            Play.Run("click Mech 2", "frames 1");
            Assert.Equal("250 / 400", Val("Health"));
            // Points are shared across mechs: two Scout clicks and one Brute click leave 7 of 10,
            // and the Scout's 140 survived the switch.
            Assert.Equal("Available: 7", Play.Get<Text>("Available Txt").text);
        }
    }
}
