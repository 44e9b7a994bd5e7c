// The Building scene: the elevator (ElevatorManager, FrontDoor, PlayerStartElevator), sliding doors under their managers, a Rotator, an HDR glow and a ParticleSound.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example {
    public static class BuildingScene {
        public static void Build() {
            Kit.Cube("Ground", null, new Vector3(0, -0.5f, 0), new Vector3(60, 1, 20));
            // All three bodies start at z = -8, outside the door triggers at z = 0; only Player
            // has a Rigidbody, Visitor shares its Player tag, and DoorOpener is untagged.
            Kit.Add<Rigidbody>(Body("Player", -4, "Player"));
            Body("Visitor", -2, "Player");
            Body("DoorOpener", 2, "Untagged");
            var canvas = Kit.Obj("Canvas").transform;

            var elevator = Kit.Add<ElevatorManager>(Kit.Obj("Elevator", (Transform)null, new Vector3(-20, 0, 0)));
            var car = Kit.Obj("Car", elevator.gameObject, new Vector3(-20, 0, 0));
            Kit.Cube("Car Floor", car.transform, new Vector3(-20, -0.05f, 0), new Vector3(4, 0.1f, 3));
            // The call button is a trigger cube inside the car carrying PlayerStartElevator; the
            // front door gets its Animator before FrontDoor.
            Trigger("Button", car.transform, new Vector3(-20, 0.6f, 0), Vector3.one).AddComponent<PlayerStartElevator>();
            var door = Kit.Cube("Front Door", car.transform, new Vector3(-20, 1.5f, 1.5f), new Vector3(2, 3, 0.2f));
            Kit.Add<Animator>(door);
            elevator.frontDoor = Kit.Add<FrontDoor>(door);
            elevator.elevatorCar = car.transform;
            // Floor 2 sits 4 units above Floor 1 in the floors array.
            elevator.floors = new[] { Kit.Obj("Floor 1", elevator.gameObject, new Vector3(-20, 0, 0)).transform, Kit.Obj("Floor 2", elevator.gameObject, new Vector3(-20, 4, 0)).transform };

            var h = Trigger("HDoor Trigger", Kit.Obj("HDoors").transform, new Vector3(-8, 1.1f, 0), new Vector3(2, 2, 2)).AddComponent<HDoorManager>();
            // The two sliding doors stand at x = -8.5 and -7.5, on either side of the trigger, and
            // slide in opposite directions, -1 and 1.
            h.door1 = Slide(h.transform.parent, "HDoor 1", -8.5f, -1); h.door2 = Slide(h.transform.parent, "HDoor 2", -7.5f, 1);
            // Each assignment gives the manager a fresh UnityEvent and passes the same event to
            // Log, so the events the manager holds are the ones Log listens to.
            Log(canvas, "HDoor Events", h.OnStart = new UnityEvent(), h.OnOpen = new UnityEvent(), h.OnClose = new UnityEvent());
            var hd = Trigger("HoriDoor Trigger", Kit.Obj("HoriDoors").transform, new Vector3(0, 1.1f, 0), new Vector3(2, 2, 2)).AddComponent<HoriDoorManager>();
            hd.door1 = Slide(hd.transform.parent, "HoriDoor 1", -0.5f, -1); hd.door2 = Slide(hd.transform.parent, "HoriDoor 2", 0.5f, 1);
            Log(canvas, "HoriDoor Events", hd.OnStart = new UnityEvent(), hd.OnOpen = new UnityEvent(), hd.OnClose = new UnityEvent());
            var v = Trigger("VDoor Trigger", Kit.Obj("VDoors").transform, new Vector3(8, 1.1f, 0), new Vector3(2, 2, 2)).AddComponent<VertDoorManager>();
            // The vertical door manager gets a single door and no event log.
            v.door1 = Kit.Add<DoorVert>(Kit.Cube("VDoor", v.transform.parent, new Vector3(8, 1, 2), new Vector3(2, 2, 0.5f)));

            var spin = Kit.Cube("Spinner", null, new Vector3(16, 1, 0), Vector3.one);
            spin.transform.rotation = Quaternion.Euler(30, 0, 0);
            // rotationSpeed is set by name through Kit.Set; the literal 90f keeps the value a
            // float.
            Kit.Set(Kit.Add<Rotator>(spin), "rotationSpeed", 90f);
            var glow = Kit.Cube("Glow", null, new Vector3(20, 1, 0), Vector3.one);
            glow.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = "Glow" };
            // colorStart has channels above 1, the HDR range; Commands' show prints a material's
            // emission when its _EMISSION keyword is on.
            Kit.Add<HDRColorChange>(glow, c => c.colorStart = new Color(4, 2, 1, 1));
            var sparks = Kit.Obj("Sparks", (Transform)null, new Vector3(24, 1, 0));
            var ps = Kit.Add<ParticleSystem>(sparks, p => { p.emissionRate = 10; p.startLifetime = 1; });
            Kit.Add<AudioSource>(sparks, a => a.playOnAwake = false);
            // ParticleSound is pointed at the ParticleSystem on the same object and given a birth
            // clip.
            Kit.Add<ParticleSound>(sparks, s => { s.emitter = ps; s.OnBirthSound = new AudioClip("Spark", 0.01f); });
        }

        static GameObject Body(string name, float x, string tag) {
            var go = Kit.Cube(name, null, new Vector3(x, 0.5f, -8), Vector3.one);
            go.tag = tag;
            return go;
        }

        static GameObject Trigger(string name, Transform parent, Vector3 pos, Vector3 scale) {
            var go = Kit.Cube(name, parent, pos, scale);
            go.GetComponent<Collider>().isTrigger = true;
            return go;
        }

        static DoorHori Slide(Transform parent, string name, float x, float dist) =>
            Kit.Add<DoorHori>(Kit.Cube(name, parent, new Vector3(x, 1, 2), new Vector3(1, 2, 0.5f)), d => d.slideDist = dist);

        /// <summary>
        /// Each door pair gets a Text on the canvas, and every event appends one word with a
        /// trailing space, so a full cycle reads "start open close ".
        /// </summary>
        static void Log(Transform canvas, string name, UnityEvent start, UnityEvent open, UnityEvent close) {
            var t = Kit.Txt(name, canvas);
            start.AddListener(() => t.text += "start ");
            open.AddListener(() => t.text += "open ");
            close.AddListener(() => t.text += "close ");
        }
    }
}
