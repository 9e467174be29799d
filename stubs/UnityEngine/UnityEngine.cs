// A plain stand-in for the Unity engine, not Unity: only what the game's scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool dead;

    static Object Live(Object o) => o is { dead: false } ? o : null;

    // A destroyed object compares equal to null, as in Unity.
    public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));
    public static bool operator !=(Object a, Object b) => !(a == b);

    /// <summary>
    /// Destruction happens at once here, while Unity waits until the end of the current frame.
    /// </summary>
    public static void Destroy(GameObject o)
    {
        o.dead = true;
        Engine.objects.Remove(o);
        o.components.ForEach(c => c.dead = true);
    }

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // The tag is not copied, unlike in Unity. Components are shallow copies, so their
        // reference fields still point at the original's objects, where Unity remaps them to the
        // clone's.
        var copy = new GameObject(original.name + "(Clone)") { activeSelf = original.activeSelf };
        copy.transform.position = position;
        foreach (var component in original.components.Skip(1))
        {
            var clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        return copy;
    }

    public static T[] FindObjectsOfType<T>() where T : Component => Engine.objects.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    public string tag;
    public bool activeSelf { get; internal set; } = true;
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        Engine.objects.Add(this);
        transform = AddComponent<Transform>();
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string tag) => this.tag == tag;
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public new string name => gameObject.name;
    public bool CompareTag(string tag) => gameObject.CompareTag(tag);
}

public class Transform : Component
{
    public Vector3 position;
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

    // Awake, Start, Update and OnTriggerEnter2D may be private: found by name, as in Unity.
    internal void Send(string message, params object[] args)
    {
        if (!dead)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }
    }
}

public class Camera : Behaviour
{
    public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

    // Orthographic, at the origin: the screen of 800 x 600 pixels shows 10 units of height.
    public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3((p.x - 400) / 60, (p.y - 300) / 60);
    public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(400 + p.x * 60, 300 + p.y * 60);
}

public class Collider2D : Behaviour
{
    public Vector2 size = new Vector2(1, 1);
}

public enum ForceMode2D { Impulse }

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float angularVelocity;

    /// <summary>
    /// The mode is ignored and mass is taken as 1.
    /// </summary>
    public void AddForce(Vector2 force, ForceMode2D mode) => velocity = new Vector2(velocity.x + force.x, velocity.y + force.y);
}

public class TrailRenderer : Behaviour
{
    public void Clear() { } // nothing is drawn
}

public class AudioSource : Behaviour
{
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
    public void Pause() => isPlaying = false;
}

public class Sprite : Object
{
}

public class WaitForSeconds(float seconds)
{
    internal readonly float seconds = seconds;
}

public struct Vector2(float x, float y)
{
    public float x = x, y = y;
    public static Vector2 down => new Vector2(0, -1);
    public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
}

public struct Vector3(float x, float y)
{
    public float x = x, y = y;
}

// Turns about z alone: the game is 2D.
public struct Quaternion
{
    float radians;
    public static Quaternion identity => default;
    public static Quaternion Euler(float x, float y, float z) => new Quaternion { radians = z * MathF.PI / 180 };

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        float cos = MathF.Cos(q.radians), sin = MathF.Sin(q.radians);
        return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos);
    }
}

public static class Random
{
    static readonly System.Random random = new();
    public static float value => (float)random.NextDouble();
    public static float Range(float min, float max) => min + value * (max - min);
    public static int Range(int min, int max) => random.Next(min, max);
}

public static class PlayerPrefs
{
    static readonly Dictionary<string, int> ints = new();
    public static int GetInt(string key) => ints.GetValueOrDefault(key);
    public static void SetInt(string key, int value) => ints[key] = value;
}

public static class Input
{
    // Set by the host for the one frame that follows.
    public static Vector3 mousePosition;
    public static bool pressed, released;
    public static bool GetMouseButtonDown(int button) => pressed;
    public static bool GetMouseButtonUp(int button) => released;
}

// The scene's objects and the frames, driven by the host.
public static class Engine
{
    internal static readonly List<GameObject> objects = new();
    public static Action<string> buildScene;
    static double time;
    static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> routines = new();

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            // Only a dead owner stops its routines, whereas Unity also stops them when the object
            // is deactivated.
            routines.Add((owner, routine, time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
        }
    }

    public static void Step(float dt)
    {
        time += dt;
        var scripts = Object.FindObjectsOfType<MonoBehaviour>();
        var fresh = scripts.Where(m => !m.started).ToList();
        // Awake runs on the first frame an object is active, not when it is created as in Unity.
        fresh.ForEach(m => { m.started = true; m.Send("Awake"); });
        fresh.ForEach(m => m.Send("Start"));
        foreach (var m in scripts)
        {
            m.Send("Update");
        }
        foreach (var r in routines.Where(r => r.due <= time && r.owner != null).ToList())
        {
            routines.Remove(r);
            Resume(r.owner, r.routine);
        }
        foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
        {
            // Gravity acts on every body, and angularVelocity is never applied.
            body.velocity.y -= 9.81f * dt;
            var p = body.transform.position;
            body.transform.position = new Vector3(p.x + body.velocity.x * dt, p.y + body.velocity.y * dt);
        }
        var colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();
        // Each overlapping pair sends OnTriggerEnter2D to both sides on every frame they overlap,
        // while Unity sends it only when contact begins.
        var touching = colliders.SelectMany((a, i) => colliders.Skip(i + 1).Where(b => Overlap(a, b)).Select(b => (a, b))).ToList();
        foreach (var (a, b) in touching)
        {
            Trigger(a, b);
            Trigger(b, a);
        }
        Input.pressed = Input.released = false;
    }

    static bool Overlap(Collider2D a, Collider2D b)
    {
        Vector3 pa = a.transform.position, pb = b.transform.position;
        return Math.Abs(pa.x - pb.x) < (a.size.x + b.size.x) / 2 && Math.Abs(pa.y - pb.y) < (a.size.y + b.size.y) / 2;
    }

    static void Trigger(Collider2D self, Collider2D other)
    {
        foreach (var m in self.gameObject.components.OfType<MonoBehaviour>())
        {
            m.Send("OnTriggerEnter2D", other);
        }
    }
}
