using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The host's part: builds the game's scene on the stand-in, with the inspector's values, and runs a typed script on it.
public class Scene
{
    /// <summary>
    /// Keyed by name and filled only by Make. GameObject.Find skips inactive objects, so this
    /// lookup is what lets Find reach objects made inactive, such as Cigarette or Wagon.
    /// </summary>
    readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

    public Scene()
    {
        // The world, the coroutines and the held keys are static and shared, so without this a
        // second Scene would also step every object of the one before.
        Engine.Clear();
        var player = Make("Player", tag: "Player").AddComponent<PlayerController>();
        player.speed = 4;
        player.sensitivity = 2;
        player.Cigarette = Make("Cigarette", active: false);

        var bike = Make("Bike", z: 5, tag: "Bike");
        bike.AddComponent<AudioSource>();
        bike.AddComponent<Rigidbody>().mass = 150;
        bike.AddComponent<Collider>();
        var motorcycle = bike.AddComponent<MotorcyclePhysicsWC>();
        motorcycle.maxMotorTorque = 2500;
        motorcycle.maxSteeringAngle = 30;
        motorcycle.brakeTorque = 300;
        motorcycle.oil = 10;
        motorcycle.isDriving = true;
        motorcycle.CenterOfMass = new Vector3(0, -0.5f, 0);
        // Each wheel collider sits on its own object, and that object's transform is handed over
        // as the wheel's transform.
        motorcycle.FontWheel = Make("FrontWheel").AddComponent<WheelCollider>();
        motorcycle.WheelTransformF = motorcycle.FontWheel.transform;
        motorcycle.BackWheel = Make("BackWheel").AddComponent<WheelCollider>();
        motorcycle.WheelTransformB = motorcycle.BackWheel.transform;
        motorcycle.SteeringStick = Make("Handlebar").transform;
        motorcycle.startSound = new AudioClip("start", 2.13f);
        motorcycle.motorSound = new AudioClip("motor", 4);
        motorcycle.gearbox = Make("Gearbox").AddComponent<Text>();
        motorcycle.oilText = Make("FuelText").AddComponent<Text>();
        motorcycle.gearUI = Make("GearUI");
        motorcycle.mainCamera = Make("BikeCamera");
        motorcycle.playerBody = Make("Rider");
        motorcycle.Wagon = Make("Wagon", active: false);
        // Wall carries this tag and Fence keeps Untagged, so of the two colliders at z = 20 only
        // the wall's tag is listed.
        motorcycle.hitTagList = new[] { "Wall" };
        motorcycle.hitAudioList = new[] { new AudioClip("crash", 1) };
        Make("Wall", z: 20, tag: "Wall").AddComponent<Collider>();
        Make("Fence", x: 5, z: 20).AddComponent<Collider>();

        var station = Make("GasStation", z: 40).AddComponent<GassStation>();
        station.motorcycleTarger = bike.transform;
        station.mtc = motorcycle;
        station.boughtAudio = Make("BoughtAudio");
        station.boughtAudio.AddComponent<AudioSource>().clip = new AudioClip("cash", 2);
        station.fuelUI = Make("FuelUI", active: false);
        station.gasTool = Make("GasTool", active: false);

        var streetlight = Make("Streetlight").AddComponent<StreetlightSystem>();
        streetlight.waitTime = 3;
        streetlight.Greenlight = Make("GreenLight");
        streetlight.RedLight = Make("RedLight");

        var portal = Make("Portal").AddComponent<SwithcSceneTrigger>();
        portal.ColliderTag = "Player";
        portal.CurrentScene = Make("City");
        portal.DeactivatedScene = Make("Countryside", active: false);
        portal.teleportationZone = Make("Arrival", 100, 0, 100).transform;

        // Crate stands 2 units and Barrel 10 units along x from the Player at the origin.
        foreach (var (item, x) in new[] { ("Crate", 2f), ("Barrel", 10f) })
        {
            var go = Make(item, x);
            go.AddComponent<ItemOutliner>();
            go.AddComponent<Renderer>().material = new Material(Shader.Find("Toon/Lit"));
        }
        var slot = Make("InventorySlot").AddComponent<Slot>();
        slot.slotID = 1;
        // Resolved through the dictionary, so this has to come after the loop that made the crate.
        slot.slot = Find("Crate");
        slot.itemName = "Crate";

        var scooter = Make("Scooter", -5);
        scooter.AddComponent<AudioSource>();
        var moto = scooter.AddComponent<MotorcyclePhysics>();
        moto.topSpeed = 0.2f;
        moto.steeringStick = Make("ScooterStick");
        moto.steeringStick.AddComponent<Animator>();
        moto.Motorcycle = scooter.transform;
        moto.motoEffects = new[] { new AudioClip("idle1", 1), new AudioClip("idle2", 1.5f) };
    }

    /// <summary>
    /// An optional x, y, z, tag and active state, defaulting to the origin, Untagged and active. A
    /// repeated name replaces the earlier object in the lookup only; the old object stays in the
    /// engine's world.
    /// </summary>
    GameObject Make(string name, float x = 0, float y = 0, float z = 0, string tag = "Untagged", bool active = true)
    {
        // The GameObject constructor adds it to the engine's world, so once active its scripts run
        // on each step.
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y, z);
        go.SetActive(active);
        return objects[name] = go;
    }

    // An object of the scene, or one that the game made since, by name.
    public GameObject Find(string name) =>
        objects.TryGetValue(name, out var go) ? go : GameObject.Find(name) ?? throw new ArgumentException("no object " + name);

    // Runs one line of the script; a line it can't follow prints one line and is skipped.
    public void Run(string line)
    {
        // Only spaces separate words, and runs of them collapse; a tab stays inside a word.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # do nothing.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        try
        {
            // For example, "10 W" holds W for ten steps and "120" runs 120 steps with no key; zero
            // or a negative count runs no step, but its keys are still parsed.
            if (int.TryParse(words[0], out int frames)) Frames(frames, words.Skip(1));
            else if (words[0] == "send")
            {
                // The fourth word names the other object. "send Bike OnCollisionEnter Wall" passes
                // a Collision around Wall's collider, and "send GasStation OnTriggerExit" passes
                // null.
                var other = words.Length > 3 ? Find(words[3]).GetComponent<Collider>() : null;
                Find(words[1]).SendMessage(words[2], words[2] == "OnCollisionEnter" ? new Collision(other) : other);
            }
            else if (words[0] == "set")
            {
                // Matches the simple type name and takes the first such component, as in "set Bike
                // MotorcyclePhysicsWC oil 0".
                var component = Find(words[1]).GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == words[2])
                    ?? throw new ArgumentException(words[1] + " has no " + words[2]);
                // GetField without binding flags finds public fields only, not properties.
                var field = component.GetType().GetField(words[3]) ?? throw new ArgumentException(words[2] + " has no field " + words[3]);
                // The value is the rest of the line joined by single spaces, converted with the
                // invariant culture, so "false" and "0.5" work anywhere. A missing value converts
                // an empty string, which throws FormatException for a number.
                field.SetValue(component, Convert.ChangeType(string.Join(" ", words.Skip(4)), field.FieldType, CultureInfo.InvariantCulture));
            }
            else if (words[0] == "show") Console.WriteLine(Show(Find(words[1])));
            else throw new ArgumentException("unknown command " + words[0]);
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException || e is IndexOutOfRangeException)
        {
            // Only these exception kinds are caught. An exception thrown inside a script reached
            // by reflection arrives wrapped in TargetInvocationException and ends the run.
            Console.WriteLine("can't follow '" + line.Trim() + "': " + e.Message);
        }
    }

    /// <summary>
    /// Keys and mouse are parsed once and held on every step. The last mouse= wins, and it moves x
    /// only, with y always 0.
    /// </summary>
    static void Frames(int frames, IEnumerable<string> words)
    {
        var keys = new List<KeyCode>();
        float mouse = 0;
        foreach (var word in words)
            if (word.StartsWith("mouse=")) mouse = float.Parse(word.Substring(6), CultureInfo.InvariantCulture);
            else keys.Add(Enum.Parse<KeyCode>(word));
        for (int i = 0; i < frames; i++) Engine.Step(keys, new Vector2(mouse, 0));
    }

    static string Show(GameObject go)
    {
        // DeclaredOnly leaves out members inherited from Component and Object, such as gameObject,
        // transform and name.
        const BindingFlags own = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        var line = go.name + " active=" + go.active + " position=" + go.transform.position + " rotation=" + go.transform.rotation.eulerAngles;
        foreach (var c in go.GetComponents<Component>())
        {
            var values = c.GetType().GetFields(own).Select(f => f.Name + "=" + Format(f.GetValue(c)))
                .Concat(c.GetType().GetProperties(own).Select(p => p.Name + "=" + Format(p.GetValue(c))));
            line += " | " + c.GetType().Name + ": " + string.Join(", ", values);
        }
        return line;
    }

    /// <summary>
    /// Order matters. A Component is an Object too and prints its object's name, a Material prints
    /// its shader's name, and a string is matched before IEnumerable, which would otherwise split
    /// it into characters. An array recurses, so hitTagList prints as [Wall].
    /// </summary>
    static string Format(object value) => value switch
    {
        null => "null",
        Component c => c.gameObject.name,
        Material m => m.shader.name,
        Object o => o.name,
        string s => s,
        IEnumerable items => "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]",
        _ => Convert.ToString(value, CultureInfo.InvariantCulture)
    };
}
