// Stands in for Unity's engine: the components that the scripts use, as plain data.
// No forces move a rigidbody, the wheels keep what the scripts set, nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Rigidbody : Component
{
    public Vector3 velocity, centerOfMass;
    public float mass;
}

public class Collider : Component { }

public class WheelCollider : Collider
{
    public float mass, motorTorque, brakeTorque, steerAngle;
}

// Moves its transform, but not below the ground at y = 0: there is no other collider.
public class CharacterController : Collider
{
    public void Move(Vector3 motion)
    {
        var to = transform.position + motion;
        transform.position = new Vector3(to.x, Math.Max(to.y, 0), to.z);
    }
}

public class Collision
{
    public readonly Collider collider;
    public Collision(Collider collider) => this.collider = collider;
    public Transform transform => collider.transform;
}

// A name and a length, no sound data.
public class AudioClip : Object
{
    public readonly float length;
    public AudioClip(string name, float length) { this.name = name; this.length = length; }
}

// Plays from Play() until Stop() or until the clip's length has passed on the stand-in's clock.
public class AudioSource : Component
{
    public float pitch = 1;
    public AudioClip clip;
    double endsAt = -1;

    public bool isPlaying => Engine.clock < endsAt;
    public void Play() => endsAt = Engine.clock + clip.length;
    public void Stop() => endsAt = -1;

    /// <summary>
    /// The shot's object stays in the world after its clip, unlike Unity, which destroys it then.
    /// </summary>
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
    {
        var shot = new GameObject("One shot audio");
        shot.transform.position = position;
        var source = shot.AddComponent<AudioSource>();
        source.clip = clip;
        source.Play();
    }
}

public class Animator : Component
{
    // The bool parameters set so far, by name.
    public readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
    public void SetBool(string name, bool value) => parameters[name] = value;
    public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && value;
}

public class Renderer : Component
{
    public Material material;
}

public class Material : Object
{
    public Shader shader;
    public Material(Shader shader) => this.shader = shader;
}

// There are no shader assets: Find gives the one shader of that name.
public class Shader : Object
{
    static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
    public static Shader Find(string name) => shaders.TryGetValue(name, out var shader) ? shader : shaders[name] = new Shader { name = name };
}
