// Stands in for Unity's engine: objects, components, coroutines and the frame loop that runs the scripts.
// Only what the game's scripts, the example and the tests call; nothing is drawn, heard or simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    // A new GameObject named like the original plus "(Clone)", with a copy of each component rebound to it.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
        clone.SetActive(original.active);
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        foreach (var c in original.components) clone.components.Add(c.CopyTo(clone));
        return clone;
    }

    /// <summary>
    /// A component passed here is not removed, and an object goes at once, where Unity removes both
    /// at the frame's end.
    /// </summary>
    public static void Destroy(Object obj) => Engine.world.Remove(obj as GameObject);
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.world.Add(this);
    }

    public bool active { get; private set; } = true;
    public void SetActive(bool value) => active = value;
    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();
    public static GameObject Find(string name) => Engine.world.FirstOrDefault(g => g.active && g.name == name);

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    Component AddComponent(Type type)
    {
        foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            if (!components.Any(required.type.IsInstanceOfType)) AddComponent(required.type);
        var component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    // Calls the method on each script of the object, with value where the method takes a parameter.
    public void SendMessage(string methodName, object value)
    {
        // A script without the method is passed over silently, where Unity logs an error when no
        // script has it.
        foreach (var script in GetComponents<MonoBehaviour>())
        {
            var method = script.GetType().GetMethod(methodName, Engine.Any);
            method?.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

    internal Component CopyTo(GameObject owner)
    {
        var copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }
}

// There are no parents, so the local rotation is the rotation.
public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Quaternion localRotation => rotation;
    public Vector3 eulerAngles => rotation.eulerAngles;
    public Vector3 forward => rotation * Vector3.forward;
    public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => rotation =
        relativeTo == Space.World ? Quaternion.Euler(x, y, z) * rotation : rotation * Quaternion.Euler(x, y, z);
}

public enum Space { World, Self }

public class MonoBehaviour : Component
{
    public void StartCoroutine(string methodName) => Engine.StartCoroutine(this, methodName);
    public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
}

public class RequireComponent : Attribute
{
    public readonly Type type;
    public RequireComponent(Type type) => this.type = type;
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

// Counts on the stand-in's clock too, so nothing waits in real time.
public class WaitForSecondsRealtime : WaitForSeconds
{
    public WaitForSecondsRealtime(float time) : base(time) { }
}

// The host's side of the stand-in, no Unity API: the world of live objects and one frame step.
public static class Engine
{
    internal const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
    internal static readonly List<GameObject> world = new List<GameObject>();
    internal static readonly List<Routine> routines = new List<Routine>();
    static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
    internal static double clock;

    // Empties the world for a new scene.
    public static void Clear()
    {
        world.Clear();
        routines.Clear();
        started.Clear();
        Input.held.Clear();
    }

    // One fixed step of 0.02 s with these keys held and this mouse movement: Start once, FixedUpdate, Update, then the coroutines.
    public static void Step(IEnumerable<KeyCode> keys, Vector2 mouse)
    {
        Input.before = Input.held;
        Input.held = new HashSet<KeyCode>(keys);
        Input.mouse = mouse;
        clock += Time.deltaTime;
        foreach (var script in Live()) if (started.Add(script)) Call(script, "Start");
        foreach (var script in Live()) Call(script, "FixedUpdate");
        foreach (var script in Live()) Call(script, "Update");
        foreach (var r in routines.ToArray())
            if (routines.Contains(r) && clock + 1e-6 >= r.wake) Advance(r);
    }

    static List<MonoBehaviour> Live() => world.Where(g => g.active).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();

    static void Call(MonoBehaviour script, string name) => script.GetType().GetMethod(name, Any)?.Invoke(script, null);

    internal static void StartCoroutine(MonoBehaviour owner, string name)
    {
        var steps = (IEnumerator)owner.GetType().GetMethod(name, Any).Invoke(owner, null);
        var routine = new Routine { owner = owner, name = name, steps = steps };
        routines.Add(routine);
        Advance(routine);
    }

    // Runs the coroutine up to its next yield; `yield return null` waits for the next step.
    static void Advance(Routine r)
    {
        if (!r.steps.MoveNext()) routines.Remove(r);
        else r.wake = clock + (r.steps.Current is WaitForSeconds wait ? wait.seconds : 1e-3);
    }

    internal class Routine
    {
        public MonoBehaviour owner;
        public string name;
        public IEnumerator steps;
        public double wake;
    }
}
