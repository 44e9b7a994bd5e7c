// The Battle scene's parts: a mech with all its children, the bots' own settings and guns, prefabs of the nametag, drop, salvage and projectile.
using FENTEDOR;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace Example {
    public static class BattleParts {

        /// <summary>
        /// Builds one mech: client picks the Player or Enemy tag, but both sides sit on the Player
        /// layer, which is in the Assets bullet mask. For a client, i chooses the mech settings and
        /// equipment (0 Scout, 1 Brute); bots ignore i.
        /// </summary>
        public static Mech Mech(string name, Transform parent, Vector3 pos, float yRot, bool client, int i) {
            var go = Kit.Obj(name, parent, pos);
            go.transform.rotation = Quaternion.Euler(0, yRot, 0);
            go.tag = client ? "Player" : "Enemy";
            go.layer = LayerMask.NameToLayer("Player");
            // The box is centred 2 units up with height 4, so it spans from the pivot to 4 units
            // above it.
            var col = Kit.Add<BoxCollider>(go, c => { c.center = new Vector3(0, 2, 0); c.size = new Vector3(2, 4, 2); });
            Kit.Add<Rigidbody>(go, r => r.mass = 10);
            Kit.Add<Animator>(go);
            Kit.Add<NavMeshAgent>(go, a => a.speed = 10);
            Kit.Add<NavMeshObstacle>(go);
            var mech = Kit.Add<Mech>(go);
            var mc = Kit.Add<MechControl>(go);
            Kit.Add<MechBotBrain>(go);
            Kit.Add<Nametag>(go);
            // C makes a child of the mech at a local position, optionally inactive; most named
            // parts below are created through it.
            GameObject C(string n, float x, float y, float z, bool active = true) {
                var c = Kit.Obj(n, go.transform);
                c.transform.localPosition = new Vector3(x, y, z);
                c.SetActive(active);
                return c;
            }
            C("NametagPos", 0, 6, 0);
            // The shield starts inactive, on the EnergyShield layer that the bullet mask also
            // includes.
            var shield = C("EnergyShield", 0, 2, 0, false);
            shield.layer = LayerMask.NameToLayer("EnergyShield");
            Kit.Add<MeshRenderer>(Kit.Obj("Shield Sphere", shield), r => r.material = new Material(Shader.Find("Shield")));
            var salvage = C("Salvage", 0, 0, 0, false);
            // Two salvage parts at local x = 2 * s - 1, that is -1 and 1, 3 units up, under the
            // inactive Salvage container.
            for (int s = 0; s < 2; s++) Salvage(salvage.transform, new Vector3(2 * s - 1, 3, 0));
            var sight = Kit.Add<SphereCollider>(C("Sight", 0, 3, 0), c => c.enabled = false);
            sight.gameObject.layer = 2;
            var health = C("Health", 0, 5, 0);
            Kit.Add<CanvasGroup>(health);
            var htxt = Kit.Txt("Health Txt", health.transform);
            // Every mech gets its own Shield asset, named "Shield" for clients and "Bot Shield"
            // for bots.
            Kit.Add<DefendContainer>(C("Defends", 0, 0, 0), d => d.loadout = new[] { Shield(client ? "Shield" : "Bot Shield") });

            // Both abilitySettings and mechAbilities point at one object; all bots share the
            // single cached asset from BotSettings.
            mech.abilitySettings = mech.mechAbilities = client ? Assets.mechSettings[i] : BotSettings();
            mech.equipment = client ? Assets.equipment[i] : BotEquipment();
            // Kit.Fill runs after settings and equipment are assigned and before the explicit
            // references below, which override whatever it put in those fields.
            Kit.Fill(mech);
            mech.bodyCol = col;
            mech.simpleHealth = Kit.Add<SimpleHealth>(health, h => { h.healthbarTF = Assets.Rect(Kit.Obj("Bar", health)); h.healthTxt = htxt; });
            mech.selectCircle = C("SelectCircle", 0, 0, 0, false);
            mech.energyShieldObj = shield;
            mech.salvageContainer = salvage;
            mech.gunCollider = C("GunCollider", 0, 3, 1);
            mech.fireFX = C("FireFX", 0, 4, 0, false);
            mech.aimForwardTarget = C("AimForward", 0, 2, 10).transform;
            mech.bestShotTF = C("BestShot", 0, 2, 0).transform;
            mech.sightTF = sight.transform;
            mech.asrcMotor = Kit.Add<AudioSource>(C("Motor", 0, 0, 0), a => { a.clip = new AudioClip("motor", 0.5f); a.playOnAwake = false; });
            // Three holders: h = 0 at local x = -1.5, h = 1 at 1.5 and h = 2 at 0, all 3 units up,
            // each named from Kit.sides[h] and typed by Kit.holders[h].
            for (int h = 0; h < 3; h++)
                mech.gunHolders.Add(Kit.Add<GunHolder>(C(Kit.sides[h] + " Holder", 1.5f * (h == 0 ? -1 : h == 1 ? 1 : 0), 3, 0), g => g.slotHolderType = Kit.holders[h]));
            Kit.Add<GunventoryContainer>(C("Gunventory", 0, 0, 0));

            Kit.Set(mc, "arrowDestination", C("Arrow", 0, 2, 0, false));
            // The casts make the value handed to Kit.Set a LayerMask rather than the int that
            // LayerMask.GetMask returns.
            Kit.Set(mc, "groundLayers", (LayerMask)LayerMask.GetMask("Ground"));
            Kit.Set(mc, "obstacleLayers", (LayerMask)LayerMask.GetMask("Wall"));
            mc.pathMaterialBlue = new Material(Shader.Find("Path Blue"));
            mc.pathMaterialRed = new Material(Shader.Find("Path Red"));
            return mech;
        }

        static MechAbilitySettings botSettings;
        /// <summary>
        /// Made on the first call and returned from botSettings afterwards, so every bot shares it.
        /// </summary>
        public static MechAbilitySettings BotSettings() => botSettings ? botSettings : botSettings = Kit.Asset<MechAbilitySettings>("Bot", m => {
            m.nickname = "Bot"; m.MaxHealth = 60; m.Armor = 0.1f; m.HeatArmor = 0.1f; m.maxTravelDist = 15; m.travelHeat = 2; m.cooldownRate = 100;
        });

        static Defend Shield(string name) {
            var go = Host.Prefab(name);
            var ds = Kit.Asset<DefendSettings>(name, d => { d.nickname = name; d.maxShieldHealth = 100; d.shieldRecoveryRate = 25; });
            return Kit.Add<Defend>(go, d => d.defendSettings = ds);
        }

        static EquipmentSettings botEquipment;
        static EquipmentSettings BotEquipment() {
            if (botEquipment) return botEquipment;
            var guns = new[] { BotGun("Bot Laser", 10, 20, 45), BotGun("Bot Rocket", 12, 30, 60) };
            return botEquipment = Kit.Asset<EquipmentSettings>("Bot Equipment", e => {
                for (int g = 0; g < 2; g++) {
                    var icon = Kit.Add<LabItemWeapon>(Host.Prefab(guns[g].name + " Icon"), l => { l.itemPrefab = guns[g]; l.type = ItemType.Weapon; });
                    e.weapons.Add(icon);
                    // Both guns go to equipGridID 1, told apart by slotIndex g and holder
                    // Kit.holders[g]: Bot Laser in slot 0, Bot Rocket in slot 1, each with its own
                    // icon.
                    e.assignments.Add(new EquipAssignment { itemType = ItemType.Weapon, inventoryID = g, equipGridID = 1, slotIndex = g, slotHolderType = Kit.holders[g], itemPrefab = guns[g] });
                }
            });
        }

        static Gun BotGun(string name, float dmg, float cost, float heat) {
            var gs = Kit.Asset<GunSettings>(name, s => {
                // Bot guns share range 80 and a flat heatOnHit of 10, unlike the player guns in
                // Assets, whose heatOnHit is half their heatOnUse.
                s.nickname = name; s.maxRange = 80; s.energyCost = cost; s.heatOnUse = heat; s.heatOnHit = 10; s.numRechargeTurns = 1; s.burstDuration = 0.2f;
                s.falloffRateCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0.5f));
            });
            var gun = Kit.Add<Gun>(Host.Prefab(name), g => g.settings = gs);
            gun.gunController = Kit.Add<GunControllerMech>(gun.gameObject, c => { c.gun = gun; c.baseDmg = dmg; });
            return gun;
        }

        /// <summary>
        /// A salvage part is a small heavy cube (mass 50, drag 3) with a separate trigger box of
        /// size 4 on a child named Pickup, larger than the part itself.
        /// </summary>
        static void Salvage(Transform parent, Vector3 local) {
            var go = Kit.Cube("Salvage Part", parent, Vector3.zero, Vector3.one * 0.5f);
            go.transform.localPosition = local;
            Kit.Add<Rigidbody>(go, r => { r.mass = 50; r.drag = 3; });
            var pick = Kit.Obj("Pickup", go);
            Kit.Add<BoxCollider>(pick, c => { c.isTrigger = true; c.size = new Vector3(4, 4, 4); });
            Kit.Add<Salvage>(go, s => s.vanishOnPickup = true);
        }

        /// <summary>
        /// A solid collider and a body with gravity let the drop fall from GameManagerSquad's
        /// healthDropHeight, while the child trigger of size 3 is kept apart from the solid
        /// collider; picking it up heals 30.
        /// </summary>
        public static GameObject HealthDrop() {
            var go = Host.Prefab("Health Drop");
            Kit.Add<BoxCollider>(go);
            Kit.Add<Rigidbody>(go);
            Kit.Add<BoxCollider>(Kit.Obj("Pickup", go), c => { c.isTrigger = true; c.size = new Vector3(3, 3, 3); });
            Kit.Add<Item>(go, it => { it.healOnPickup = 30; it.vanishOnPickup = true; });
            return go;
        }

        public static GameObject Nametag() {
            var go = Host.Prefab("Nametag");
            Assets.Rect(go);
            Kit.Add<Image>(go);
            Kit.Add<UIFollowObj>(go);
            Kit.Txt("Name", go.transform);
            var dmg = Kit.Txt("Dmg", go.transform);
            var heat = Kit.Txt("Heat", go.transform);
            dmg.gameObject.SetActive(false);
            heat.gameObject.SetActive(false);
            var hp = Kit.Obj("Health", go); Assets.Rect(hp);
            var temp = Kit.Obj("Temp", go); Assets.Rect(temp);
            temp.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1);
            // Temp's anchorMax x is 0, which Commands' show prints as anchorMaxX; the Dmg and Heat
            // texts start hidden.
            Kit.Add<PlayerInfoPanel>(go, p => { p.healthRect = hp.GetComponent<RectTransform>(); p.tempRect = temp.GetComponent<RectTransform>(); p.dmgTxt = dmg; p.heatTxt = heat; });
            return go;
        }

        public static void Aim(GameObject go) => Kit.Add<AimSelector>(go);

        /// <summary>
        /// The explosion effect is a prefab, while the projectile itself is placed in the scene at
        /// pos as a kinematic trigger sphere with speed 8 and damage 20.
        /// </summary>
        public static SimpleProjectile Projectile(string name, Vector3 pos) {
            var fx = Host.Prefab(name + " Explosion");
            Kit.Add<AudioSource>(fx, a => a.clip = new AudioClip("explosion", 1));
            var go = Kit.Obj(name, (Transform)null, pos);
            Kit.Add<SphereCollider>(go, c => c.isTrigger = true);
            Kit.Add<Rigidbody>(go, r => r.isKinematic = true);
            return Kit.Add<SimpleProjectile>(go, p => { p.speed = 8; p.damage = 20; p.explodeFxPrefab = fx; });
        }
    }
}
