// Stand-in for Unity's core: the scene, its frame loop (Engine.Step) and PlayerPrefs.
global using Quaternion = System.Numerics.Quaternion;
global using Vector3 = System.Numerics.Vector3;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine;

public class SerializeFieldAttribute : Attribute { }

public class CreateAssetMenuAttribute : Attribute
{
    public string menuName, fileName;
}

public enum FindObjectsSortMode { None }

public class Object
{
    internal bool destroyed;

    public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

    public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) =>
        GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

    public static T FindFirstObjectByType<T>() => FindObjectsByType<T>(FindObjectsSortMode.None).FirstOrDefault();

    /// <summary>
    /// Destroys at once, where Unity waits until the end of the frame; here the tree gets OnDisable
    /// but never OnDestroy, which Unity sends.
    /// </summary>
    public static void Destroy(GameObject obj)
    {
        var tree = obj.Tree().ToList();
        tree.ForEach(o => o.destroyed = true);
        tree.ForEach(o => o.Sync());
        GameObject.all.RemoveAll(tree.Contains);
    }

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = Instantiate(original, null);
        (copy.transform.position, copy.transform.rotation) = (position, rotation);
        return copy;
    }

    // Copies the whole tree; references into it point into the copy.
    public static GameObject Instantiate(GameObject original, Transform parent)
    {
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        var copy = Copy(original, map);
        (copy.name, copy.activeSelf, copy.transform.parent) = (original.name + "(Clone)", true, parent);
        foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>())
            foreach (FieldInfo field in b.GetType().GetFields(Engine.Members))
                field.SetValue(b, Remap(field.GetValue(b), map));
        return copy;
    }

    private static GameObject Copy(GameObject original, Dictionary<object, object> map)
    {
        var copy = new GameObject(original.name) { activeSelf = original.activeSelf };
        map[original] = copy;
        foreach (MonoBehaviour b in original.components)
        {
            var clone = (MonoBehaviour)(map[b] = b.MemberwiseClone());
            (clone.gameObject, clone.awoken, clone.started, clone.live) = (copy, false, false, false);
            copy.components.Add(clone);
        }
        foreach (Transform child in original.transform.children.ToList())
            Copy(child.gameObject, map).transform.parent = copy.transform;
        return copy;
    }

    private static object Remap(object value, Dictionary<object, object> map)
    {
        if (value is IList list and not Array)
        {
            var copy = (IList)Activator.CreateInstance(value.GetType());
            foreach (object item in list)
                copy.Add(Remap(item, map));
            return copy;
        }
        return value != null && map.TryGetValue(value, out object mapped) ? mapped : value;
    }
}

public class GameObject : Object
{
    internal static readonly List<GameObject> all = [];
    internal readonly List<MonoBehaviour> components = [];
    public string name;
    public Transform transform { get; } = new();
    public bool activeSelf { get; internal set; } = true;
    internal bool activeInHierarchy => activeSelf && !destroyed && (transform.parent?.gameObject.activeInHierarchy ?? true);

    public GameObject(string name)
    {
        this.name = name;
        transform.gameObject = this;
        all.Add(this);
    }

    public void SetActive(bool value)
    {
        activeSelf = value;
        Tree().ToList().ForEach(o => o.Sync());
    }

    /// <summary>
    /// Awake and OnEnable wait for the next Engine.Step, where Unity's AddComponent runs them at
    /// once on an active object.
    /// </summary>
    public T AddComponent<T>() where T : MonoBehaviour, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
        Tree().Where(o => includeInactive || o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

    internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

    internal void Sync() => components.ToList().ForEach(b => b.Sync());
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string name => gameObject.name;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.Identity;
    public Transform parent;

    internal IEnumerable<Transform> children => GameObject.all.Select(o => o.transform).Where(t => t.parent == this);
}

public class Behaviour : Component
{
    internal bool awoken, started, live;

    public bool enabled = true;
    internal bool ShouldRun => enabled && gameObject.activeInHierarchy;

    internal void Sync()
    {
        if (live != (awoken && ShouldRun))
            Send((live = !live) ? "OnEnable" : "OnDisable");
    }

    internal Behaviour Once(ref bool done, string message)
    {
        if (!done && ShouldRun)
        {
            done = true;
            Send(message);
        }
        return this;
    }

    internal void Send(string message) => GetType().GetMethod(message, Engine.Members)?.Invoke(this, null);
}

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(IEnumerator routine) => Engine.Advance(this, routine);
}

public class ScriptableObject : Object { }

public class WaitForSeconds(float seconds)
{
    internal readonly float seconds = seconds;
}

public static class Engine
{
    public const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    private static readonly List<(MonoBehaviour owner, IEnumerator steps, double resumeAt)> routines = [];
    private static double time;

    public static void Step(float deltaTime)
    {
        (Time.deltaTime, time) = (deltaTime, time + deltaTime);
        var behaviours = GameObject.all.SelectMany(o => o.components).ToList();
        behaviours.ForEach(b => b.Once(ref b.awoken, "Awake").Sync());
        behaviours.ForEach(b => b.Once(ref b.started, "Start"));
        behaviours.Where(b => b.ShouldRun).ToList().ForEach(b => b.Send("Update"));
        foreach (var r in routines.Where(r => time > r.resumeAt).ToList())
        {
            routines.Remove(r);
            if (r.owner.gameObject.activeInHierarchy)
                Advance(r.owner, r.steps);
        }
    }

    internal static void Advance(MonoBehaviour owner, IEnumerator steps)
    {
        if (steps.MoveNext())
            routines.Add((owner, steps, time + ((steps.Current as WaitForSeconds)?.seconds ?? 0)));
    }
}

public static class QuaternionExtensions
{
    extension(Quaternion)
    {
        // Degrees; about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) =>
            Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180);
    }
}

public static class Time
{
    public static float deltaTime;
}

public static class Mathf
{
    public static float MoveTowards(float current, float target, float maxDelta) =>
        current + Math.Clamp(target - current, -maxDelta, maxDelta);

    public static float Log10(float f) => MathF.Log10(f);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogWarning(object message) => Log(message);
}

public static class PlayerPrefs
{
    private const string path = "PlayerPrefs.json";

    /// <summary>
    /// Only floats, kept in PlayerPrefs.json in the working directory and read once; Unity also
    /// stores ints and strings.
    /// </summary>
    private static Dictionary<string, float> Prefs =>
        field ??= File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, float>>(File.ReadAllText(path)) : new();

    public static bool HasKey(string key) => Prefs.ContainsKey(key);
    /// <summary>
    /// A missing key throws here, where Unity returns 0.
    /// </summary>
    public static float GetFloat(string key) => Prefs[key];
    public static void SetFloat(string key, float value) => Prefs[key] = value;
    public static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(Prefs));
}
