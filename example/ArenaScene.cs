// The Arena scene (Martian): the client's car and its gun, the enemy bot and items, asteroids and orbs, admin chat, pause, sounds and combined meshes.
using System;
using FENTEDOR;
using Martian;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

namespace Example {
    public static class ArenaScene {
        public static void Build() {
            var set = Kit.Asset<GameSettingsMech>("MartianSettings", s => {
                s.title = s.displayTitle = "Martian"; s.isMultiplayer = false;
                // Bullets stop only on these layers, which is why the ground, the bot and the
                // force fields below are moved onto Ground, Enemy or Wall; the car's Player layer
                // is not listed.
                s.bulletLayerMask = LayerMask.GetMask("Default", "Ground", "Enemy", "Wall");
                s.soundClips = new[] { Sounds(SoundType.Explosion, "Boom1", "Boom2"), Sounds(SoundType.Hit, "Hit1", "Hit2") };
            });
            Common.GameAndData(set);
            var cam = Kit.Obj("Main Camera", (Transform)null, new Vector3(0, 5, -10));
            cam.tag = "MainCamera";
            Kit.Add<Camera>(cam);
            Kit.Add<PlayerCamera>(cam, c => Kit.Set(c, "settings", Kit.Asset<CameraSO>("CarCamera", so => {
                so.posOffset = new Vector3(0, 4, -10); so.snapThresholdMeters = 40; so.stiffness = 5; so.lookAtOffset = Vector3.up;
            })));
            Kit.Add<InputManager>(Kit.Obj("InputManager"));
            Kit.Add<GameManagerSquad>(Kit.Obj("GameManagerSquad"), g => g.gameTitle = GameManagerSquad.GameTitle.SytaLor);
            Kit.Add<BoostManager>(Kit.Obj("BoostManager"));
            Kit.Cube("Ground", null, new Vector3(0, -0.5f, 0), new Vector3(400, 1, 400)).layer = LayerMask.NameToLayer("Ground");

            var weapon = Loot<Weapon>("Weapon", new Vector3(40, 0.5f, 20), 0);
            Loot<Item>("Medkit", new Vector3(0, 0.5f, 15), 30);

            var car = Kit.Cube("Car", null, new Vector3(0, 0.5f, 0), new Vector3(1, 1, 2));
            car.tag = "Player"; car.layer = LayerMask.NameToLayer("Player");
            Kit.Add<Rigidbody>(car);
            Kit.Add<PhotonView>(car);
            var gun = Host.Prefab("Gun");
            var gs = Kit.Asset<GunSettings>("Blaster", g => { g.nickname = "Blaster"; g.maxRange = 100; g.burstDuration = 0.1f; g.falloffRateCurve = new AnimationCurve(); });
            // GunController is added before Gun so the Gun's callback can point back at it, and
            // gc.gun is set before the Car below puts that gun in its auto-pickup list.
            var gc = Kit.Add<GunController>(gun, g => g.baseDmg = 20);
            gc.gun = Kit.Add<Gun>(gun, g => { g.settings = gs; g.gunController = gc; });
            var c = Kit.Add<Car>(car, e => {
                // Kit.Fill runs first, so the explicit values that follow win over anything it
                // wrote to the same fields.
                Kit.Fill(e); e.autoPickupItems.Add(gc.gun); e.MaxSpeed = 30; e.speed = 1; e.steerSpeed = 2; e.turboCoef = 2;
                e.bodyCol = car.GetComponent<Collider>(); e.EngineTrail = Kit.Obj("EngineTrail", car, new Vector3(0, 0.5f, -1.2f));
                e.equipment = Kit.Asset<EquipmentSettings>("CarEquipment");
            });
            Kit.Add<PlayerController>(car);
            var bot = Kit.Cube("EnemyBot", null, new Vector3(40, 0.5f, 40), Vector3.one);
            bot.tag = "Enemy"; bot.layer = LayerMask.NameToLayer("Enemy");
            Kit.Add<EnemyBot>(bot, e => { Kit.Fill(e); e.speed = 10; });
            // Built after the car so that clientCar can point at the Car component created above.
            Kit.Add<Martian.GameManager>(Kit.Obj("GameManager"), g => g.clientCar = c);


            var orb = Host.Prefab("Orb");
            Kit.Add<Rigidbody>(orb, r => { r.useGravity = false; r.drag = 1; });
            Kit.Add<Orb>(orb, o => {
                o.absorbSnds = new[] { new AudioClip("Absorb1", 2), new AudioClip("Absorb2", 2) };
                o.explodeForce = 5; o.suckForce = 400; o.distThresh = 20; o.absorbDist = 4; o.deathDelay = 0.2f;
                o.replenishHealth = 10; o.replenishTurbo = 0.1f;
            });
            // Its AudioSource does not play on awake; the RandomSound on it uses the Explosion
            // type that the settings map to Boom1 and Boom2.
            var boom = Host.Prefab("Explosion");
            Kit.Add<AudioSource>(boom, a => a.playOnAwake = false);
            Kit.Add<RandomSound>(boom, r => r.type = SoundType.Explosion);
            var rock = Host.Prefab("Asteroid");
            Kit.Add<SphereCollider>(rock);
            Kit.Add<Exploder.ExploderObject>(rock);
            // Asteroids reference the orb and explosion prefabs themselves, so what they spawn is
            // built from those templates rather than from the scene copies placed below.
            Kit.Add<Asteroid>(rock, a => { a.heatExplode = 10; a.orbPrefab = orb; a.spawnOnExplode = new[] { boom }; });
            Kit.Add<AsteroidManager>(Kit.Obj("AsteroidManager", (Transform)null, new Vector3(0, 0.5f, 80)), m => {
                m.asteroidPrefab = rock; m.fieldSize = new Vector3(60, 0, 20);
            });
            // Instantiate adds a "(Clone)" suffix, so the placed copies are renamed to the plain
            // names that Commands looks objects up by.
            UnityEngine.Object.Instantiate(rock, new Vector3(0, 0.5f, 40), Quaternion.identity).name = "Asteroid";
            var free = UnityEngine.Object.Instantiate(orb, new Vector3(-40, 0.5f, 0), Quaternion.identity);
            free.name = "Orb";
            // Only this scene copy changes: explodeForce drops from 5 to 0 and respawnDelay
            // becomes 2, while the prefab that asteroids spawn from keeps 5. Kit.Set returns the
            // Orb, which allows the chained assignment.
            Kit.Set(free.GetComponent<Orb>(), "explodeForce", 0f).respawnDelay = 2;

            var flags = Kit.Add<FlagManager>(Kit.Obj("FlagManager"));
            flags.flagRed.tf = Kit.Obj("FlagRed", (Transform)null, new Vector3(-60, 0.5f, 60)).transform;
            flags.flagBlue.tf = Kit.Obj("FlagBlue", (Transform)null, new Vector3(60, 0.5f, 60)).transform;
            // Each team gets a spawn point at z = -60 and a 10 by 4 Wall-layer force field six
            // units ahead of it at z = -54, red at x = -60 and blue at x = 60.
            foreach (var (team, x) in new[] { ("red", -60f), ("blue", 60f) }) {
                Kit.Obj("spawnPos_" + team, (Transform)null, new Vector3(x, 0.5f, -60));
                Kit.Cube("ForceField-" + team, null, new Vector3(x, 2, -54), new Vector3(10, 4, 1)).layer = LayerMask.NameToLayer("Wall");
            }

            var canvas = Kit.Obj("Canvas");
            var panel = Kit.Obj("DebugPanel", canvas);
            // The console text sits under the debug panel and the chat text directly under the
            // canvas, so hiding the panel below hides only the console.
            var cg = Kit.Add<CanvasGame>(canvas, g => {
                g.dbPanel = panel; g.dbLogTxt = Kit.Txt("Console", panel.transform); g.chatTxt = Kit.Txt("Chat", canvas.transform);
            });
            Kit.Btn("Send", canvas.transform, () => cg.sendChat(), "Send");
            panel.SetActive(false);
            var pause = Kit.Obj("PauseCanvas");
            var pp = Kit.Obj("PausePanel", pause);
            Kit.Txt("Text", pp.transform, "Click to play");
            pp.SetActive(false);
            Kit.Add<CanvasPauseEnter>(pause, p => p.pausePanel = pp);

            Kit.Add<AudioSource>(Kit.Obj("Thunder"), a => a.playOnAwake = false).gameObject.AddComponent<RandomSound>().type = SoundType.Explosion;
            Material rockMat = new Material(Shader.Find("Standard")) { name = "Rock" }, crystal = new Material(Shader.Find("Standard")) { name = "Crystal" };
            // The Rocks parent has an empty MeshFilter; its three children each get a fresh Box
            // mesh, two with rockMat and one with crystal, and CombineChildren goes on the parent.
            var rocks = Mesh("Rocks", null, new Vector3(60, 0.5f, 0), rockMat, null);
            Mesh("Rock1", rocks, Vector3.zero, rockMat, Box());
            Mesh("Rock2", rocks, new Vector3(2, 0, 0), rockMat, Box());
            Mesh("Crystal", rocks, new Vector3(-2, 0, 0), crystal, Box());
            Kit.Add<CombineChildren>(rocks.gameObject);
        }

        static SoundClips Sounds(SoundType t, params string[] names) =>
            new SoundClips { type = t, clips = Array.ConvertAll(names, n => new AudioClip(n, 3)) };

        /// <summary>
        /// Pickups are triggers on the Item layer with a kinematic, gravity-free body, so they stay
        /// in place yet still get trigger events; one clip serves as both the AudioSource clip and
        /// pickupSnd.
        /// </summary>
        static T Loot<T>(string name, Vector3 pos, float heal) where T : Item {
            var go = Kit.Cube(name, null, pos, Vector3.one);
            go.layer = LayerMask.NameToLayer("Item");
            go.GetComponent<Collider>().isTrigger = true;
            Kit.Add<Rigidbody>(go, r => { r.useGravity = false; r.isKinematic = true; });
            var clip = new AudioClip(name + " Pickup", 1);
            Kit.Add<AudioSource>(go, a => { a.clip = clip; a.playOnAwake = false; });
            return Kit.Add<T>(go, i => { i.pickupSnd = clip; i.vanishOnPickup = true; i.healOnPickup = heal; });
        }

        static Transform Mesh(string name, Transform parent, Vector3 pos, Material mat, Mesh mesh) {
            var go = Kit.Obj(name, parent);
            go.transform.localPosition = pos;
            Kit.Add<MeshFilter>(go, f => f.sharedMesh = mesh);
            Kit.Add<MeshRenderer>(go, r => r.sharedMaterial = mat);
            return go.transform;
        }

        /// <summary>
        /// Vertex i takes x, y and z from bits 0, 1 and 2 of i, each shifted by -0.5, so the eight
        /// vertices are the corners of a unit cube: i = 5 (binary 101) gives (0.5, -0.5, 0.5).
        /// </summary>
        static Mesh Box() {
            var v = new Vector3[8];
            for (int i = 0; i < 8; i++) v[i] = new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2) - 0.5f);
            // The 36 indices make 12 triangles, two per face, in face order z = -0.5, z = 0.5, y =
            // -0.5, y = 0.5, x = -0.5, x = 0.5.
            return new Mesh { name = "Box", vertices = v, triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 } };
        }
    }
}
