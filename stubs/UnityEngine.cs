// A plain stand-in for the Unity engine, the host that loads the game's scripts and runs them each
// frame. It holds only the members the scripts call, and a small scene, frame loop, trigger physics
// and key input to run them; no rendering, sound, gravity, drag or walls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public enum KeyCode { W, A, S, D, H, R, Escape }

public class Object
{
    public string name;

    /// <summary>
    /// Only a null check in this stub, unlike Unity, where an object that has been destroyed also
    /// counts as false.
    /// </summary>
    public static implicit operator bool(Object o) => o != null;

    public static void Destroy(GameObject obj) => Engine.destroyed.Add(obj);

    // Copies the object and its components with their field values; each copy gets its own Start.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        copy.components = original.components.Select(c => (Component)c.MemberwiseClone()).ToList();
        foreach (var component in copy.components)
        {
            component.gameObject = copy;
            if (component is MonoBehaviour behaviour)
            {
                behaviour.started = false;
            }
        }
        copy.transform = copy.GetComponent<Transform>();
        copy.transform.position = position;
        copy.transform.eulerAngles = rotation.eulerAngles;
        return copy;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform;
    internal bool active = true;
    internal List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public bool activeInHierarchy => active;

    public static GameObject Find(string name) => Engine.objects.Find(o => o.active && o.name == name);

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public bool CompareTag(string tag) => this.tag == tag;

    public void SetActive(bool value) => active = value;
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public bool CompareTag(string tag) => gameObject.CompareTag(tag);
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;
}

// Rotation is kept as angles only.
public class Transform : Component
{
    public Vector3 position;
    public Vector3 eulerAngles;

    /// <summary>
    /// This stub adds the angles to the stored Euler angles, unlike Unity, where Rotate turns the
    /// transform about its own local axes by default.
    /// </summary>
    public void Rotate(float x, float y, float z) => eulerAngles = eulerAngles + new Vector3(x, y, z);

    public void LookAt(Vector3 point)
    {
        Vector3 d = point - position;
        float degrees = 180f / MathF.PI;
        eulerAngles = new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * degrees, MathF.Atan2(d.x, d.z) * degrees, 0);
    }
}

public class Rigidbody : Component
{
    public Vector3 velocity;

    // Mass 1: the force acts over one physics step.
    public void AddForce(Vector3 force) => velocity = velocity + force * Time.deltaTime;
}

// A sphere.
public class Collider : Component
{
    public float radius = 0.5f;
    public bool isTrigger;
}

public class AudioSource : Behaviour
{
    public void Play() => Console.WriteLine(gameObject.name + " plays its sound");
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator -(Vector3 a) => a * -1;
    public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    /// <summary>
    /// Equality is exact in this stub, unlike Unity, where == on Vector3 treats vectors that differ
    /// only by a tiny amount as equal.
    /// </summary>
    public static bool operator ==(Vector3 a, Vector3 b) => a.Equals(b);
    public static bool operator !=(Vector3 a, Vector3 b) => !a.Equals(b);
    public override bool Equals(object other) => other is Vector3 v && (x, y, z) == (v.x, v.y, v.z);
    public override int GetHashCode() => (x, y, z).GetHashCode();
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";

    /// <summary>
    /// A zero vector gives NaN components in this stub, unlike Unity, which sets a vector that is
    /// too short to normalize to zero.
    /// </summary>
    public void Normalize() => this = this * (1 / magnitude);

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        Vector3 d = target - current;
        return d.magnitude <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / d.magnitude);
    }
}

public struct Quaternion
{
    public Vector3 eulerAngles;

    public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
}

public static class Mathf
{
    public static int FloorToInt(float f) => (int)MathF.Floor(f);
    public static float Pow(float f, float p) => MathF.Pow(f, p);
    public static float Round(float f) => MathF.Round(f);
}

public static class Random
{
    static System.Random random = new System.Random();

    /// <summary>
    /// The maximum is never returned in this stub, unlike Unity's float Range, which can include
    /// it.
    /// </summary>
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Time
{
    /// <summary>
    /// Fixed at 0.02 in this stub, unlike Unity, where deltaTime in Update is the actual time the
    /// last frame took.
    /// </summary>
    public static float deltaTime => 0.02f;
}

public static class Input
{
    internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = held;

    public static bool GetKey(KeyCode key) => held.Contains(key);

    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);

    // -1, 0 or 1 from A/D ("Horizontal") and S/W ("Vertical").
    public static float GetAxis(string axis)
    {
        var (plus, minus) = axis == "Horizontal" ? (KeyCode.D, KeyCode.A) : (KeyCode.W, KeyCode.S);
        return (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);
    }
}

public static class Application
{
    public static void Quit() => Engine.quit = true;
}

// The host's side: the scene, and one frame at a time with the keys held in it.
public static class Engine
{
    public static readonly List<GameObject> objects = new List<GameObject>();
    public static bool quit;
    internal static List<GameObject> destroyed = new List<GameObject>();
    internal static bool reload;
    static Action build;
    static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

    // Builds the scene; SceneManager.LoadScene builds it again with the same builder.
    public static void Load(Action builder)
    {
        build = builder;
        objects.Clear();
        overlaps.Clear();
        builder();
    }

    public static void Frame(params KeyCode[] keys)
    {
        Input.before = Input.held;
        Input.held = new HashSet<KeyCode>(keys);
        while (Live(false).FirstOrDefault() is MonoBehaviour behaviour)
        {
            behaviour.started = true;
            Call(behaviour, "Start");
        }
        Live().ForEach(b => Call(b, "FixedUpdate"));
        Step();
        Live().ForEach(b => Call(b, "Update"));
        Live().ForEach(b => Call(b, "LateUpdate"));
        objects.RemoveAll(destroyed.Contains);
        destroyed.Clear();
        if (reload)
        {
            reload = false;
            Load(build);
        }
    }

    static IEnumerable<T> Active<T>() => objects.Where(o => o.active).SelectMany(o => o.components.OfType<T>());

    // Behaviours made during a frame get their Start before their first Update.
    static List<MonoBehaviour> Live(bool started = true) => Active<MonoBehaviour>().Where(b => b.enabled && b.started == started).ToList();

    // Found by name, private ones included, and skipped once the object or behaviour is off.
    static void Call(MonoBehaviour behaviour, string method, params object[] args)
    {
        if (behaviour.gameObject.active && behaviour.enabled)
        {
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
        }
    }

    // Moves each body by its velocity, then sends OnTriggerEnter to both objects of each pair
    // that begins to overlap, where one collider is a trigger and one object has a Rigidbody.
    static void Step()
    {
        foreach (var body in Active<Rigidbody>())
        {
            body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
        }
        var colliders = Active<Collider>().ToList();
        for (int i = 0; i < colliders.Count; i++)
        {
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Collider a = colliders[i], b = colliders[j];
                bool touching = a.gameObject.active && b.gameObject.active && (a.isTrigger || b.isTrigger)
                    && (a.GetComponent<Rigidbody>() ?? b.GetComponent<Rigidbody>()) != null
                    && (a.transform.position - b.transform.position).magnitude < a.radius + b.radius;
                if (!touching)
                {
                    overlaps.Remove((a, b));
                }
                else if (overlaps.Add((a, b)))
                {
                    Enter(a, b);
                    Enter(b, a);
                }
            }
        }
    }

    static void Enter(Collider self, Collider other) => self.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Call(m, "OnTriggerEnter", other));
}
