// Assets shared by the Garage and the Battle scene (settings, item and icon prefabs), made once per process and kept across loads.
using System;
using System.Collections.Generic;
using FENTEDOR;
using UnityEngine;
using UnityEngine.UI;

namespace Example {
    public static class Assets {
        /// <summary>
        /// Set once Make has started; the three public getters all call Make first, so whichever is
        /// read first builds every asset together.
        /// </summary>
        static bool made;
        static GameSettingsMech _settings;
        static MechAbilitySettings[] _mechSettings;
        static EquipmentSettings[] _equipment;

        public static GameSettingsMech settings { get { Make(); return _settings; } }
        public static MechAbilitySettings[] mechSettings { get { Make(); return _mechSettings; } }
        public static EquipmentSettings[] equipment { get { Make(); return _equipment; } }

        /// <summary>
        /// Reset forces a full rebuild at once, replacing the settings, mech settings and equipment
        /// with newly made assets.
        /// </summary>
        public static void Reset() { made = false; Make(); }

        static void Make() {
            if (made) return;
            // The flag is raised before anything is built, so a getter reached while Make is still
            // running returns instead of recursing.
            made = true;
            _settings = Kit.Asset<GameSettingsMech>("GameSettingsMech", s => {
                s.title = "FENTEDOR"; s.displayTitle = "FENTEDOR"; s.gameVersion = "1"; s.displayVersion = "1.0";
                s.isMultiplayer = false; s.garageSceneName = "Garage"; s.startSkillPoints = 10;
                s.bulletLayerMask = LayerMask.GetMask("Default", "Ground", "Player", "EnergyShield", "Wall");
                // NAV must name a NavType member exactly, since this parse is case-sensitive; an
                // unset or unknown value falls back to BlinkClick.
                s.navType = Enum.TryParse(Environment.GetEnvironmentVariable("NAV"), out NavType nav) ? nav : NavType.BlinkClick;
            });
            _mechSettings = new[] {
                Kit.Asset<MechAbilitySettings>("Scout", m => {
                    m.nickname = "Scout"; m.MaxHealth = 100; m.HealthUpgradeLimit = 180; m.Armor = 0.2f; m.HeatArmor = 0.1f;
                    m.maxTravelDist = 20; m.TravelDistUpgradeLimit = 60; m.travelHeat = 1; m.cooldownRate = 25; m.crouchMoveCost = 20;
                }),
                Kit.Asset<MechAbilitySettings>("Brute", m => {
                    m.nickname = "Brute"; m.MaxHealth = 200; m.HealthUpgradeLimit = 400; m.Armor = 0.4f; m.HeatArmor = 0.3f;
                    m.maxTravelDist = 12; m.TravelDistUpgradeLimit = 36; m.travelHeat = 2; m.cooldownRate = 15; m.crouchMoveCost = 30;
                }),
            };
            // Arguments follow MakeGun's order: Blaster is 1 by 1, range 30, energy cost 12, heat
            // 20, one recharge turn, not a grenade, damage 15.
            var guns = new[] {
                MakeGun("Blaster", 1, 1, 30, 12, 20, 1, false, 15),
                MakeGun("Cannon", 2, 1, 60, 25, 40, 2, false, 35),
                MakeGun("Grenade", 1, 1, 20, 30, 30, 3, true, 25),
            };
            var bs = Kit.Asset<BuffSettings>("Repair", b => {
                b.nickname = "Repair"; b.type = BuffType.HealthBoost; b.useType = BuffUseType.OneTime; b.influence = 50;
            });
            var buff = Kit.Add<Item>(Host.Prefab("Repair"), i => i.settings = bs);
            // Icons keep the guns' order, Blaster, Cannon, Grenade, so weaponIcons[1] is the
            // Cannon.
            var weaponIcons = Array.ConvertAll(guns, g => Icon<LabItemWeapon>(g, ItemType.Weapon));
            var buffIcon = Icon<LabItem>(buff, ItemType.Buff);
            // Brute lists Cannon before Blaster; in the assignment loop that follows, m = 1 bounds
            // g by 3 - 2 * m = 1, so only g = 0 runs and guns[g + m] is guns[1], the Cannon, on
            // grid 1.
            _equipment = new[] {
                Equip("Scout Equipment", weaponIcons, buffIcon),
                Equip("Brute Equipment", new[] { weaponIcons[1], weaponIcons[0] }, buffIcon),
            };
            // As saved on the assets: Scout carries its three guns on the left, right and torso grids, Brute a cannon.
            for (int m = 0; m < 2; m++)
                for (int g = 0; g < 3 - 2 * m; g++)
                    _equipment[m].assignments.Add(new EquipAssignment { itemType = ItemType.Weapon, inventoryID = g,
                        equipGridID = g + 1, slotHolderType = (SlotHolderType)(g + 1), itemPrefab = guns[g + m] });
        }

        static Gun MakeGun(string name, int w, int h, float range, float cost, float heat, int recharge, bool grenade, float dmg) {
            var gs = Kit.Asset<GunSettings>(name, s => {
                s.nickname = name; s.gridWidth = w; s.gridHeight = h; s.maxRange = range; s.energyCost = cost;
                // heatOnHit is half of heatOnUse, so the Cannon's 40 gives 20 per hit.
                s.heatOnUse = heat; s.heatOnHit = heat / 2; s.numRechargeTurns = recharge; s.burstDuration = 0.2f;
                s.falloffRateCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0.5f));
            });
            var go = Host.Prefab(name);
            var gun = Kit.Add<Gun>(go, g => g.settings = gs);
            gun.gunController = Kit.Add<GunControllerMech>(go, c => { c.gun = gun; c.isGrenade = grenade; c.baseDmg = dmg; });
            return gun;
        }

        static T Icon<T>(Item item, ItemType type) where T : LabItem {
            // The icon prefab is named from item.settings.nickname, as in "Cannon Icon", so the
            // item's settings must be set before this call.
            var go = Host.Prefab(item.settings.nickname + " Icon");
            Rect(go).sizeDelta = new Vector2(100, 100);
            var img = Kit.Add<Image>(go);
            Kit.Add<Button>(go, b => b.image = img);
            Rect(Kit.Txt("Name Txt", go.transform).gameObject);
            return Kit.Add<T>(go, l => { l.itemPrefab = item; l.type = type; });
        }

        static EquipmentSettings Equip(string name, LabItem[] weapons, LabItem buff) =>
            Kit.Asset<EquipmentSettings>(name, e => { e.weapons = new List<LabItem>(weapons); e.buffs = new List<LabItem> { buff }; });

        /// <summary>
        /// Adds the RectTransform directly with AddComponent; BattleParts uses it for its UI pieces
        /// too.
        /// </summary>
        public static RectTransform Rect(GameObject go) => go.AddComponent<RectTransform>();
    }
}
