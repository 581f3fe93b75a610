// Stand-in for the Unity engine: scene objects, components and transforms.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    internal static List<GameObject> scene = new(), doomed = new();
    internal bool destroyed;

    public static implicit operator bool(Object o) => o != null;
    public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    /// <summary>
    /// Takes only a GameObject here, unlike Unity, which can also destroy a single component.
    /// </summary>
    public static void Destroy(GameObject obj) => doomed.Add(obj);

    internal static void DestroyNow(GameObject obj)
    {
        if (obj.destroyed) return;
        // Sends OnDisable but never OnDestroy, which Unity also calls.
        obj.Notify("OnDisable");
        foreach (var g in obj.Tree())
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            scene.Remove(g);
        }
    }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        var map = new Dictionary<Object, Object>();
        var root = Clone((original as GameObject)?.transform ?? (original as Component).transform, map);
        foreach (var copy in map.Values)
            for (var type = copy.GetType(); type != typeof(object); type = type.BaseType)
                foreach (var field in type.GetFields(Members | BindingFlags.DeclaredOnly))
                    if (field.GetValue(copy) is Object o && map.TryGetValue(o, out var inCopy)) field.SetValue(copy, inCopy);
        root.localPosition = position;
        root.localRotation = rotation;
        // The copy is always activated, even from an inactive template, unlike Unity, which keeps
        // the original's active state.
        root.gameObject.activeSelf = false;
        root.gameObject.SetActive(true);
        return (T)map[original];
    }

    static Transform Clone(Transform t, Dictionary<Object, Object> map)
    {
        var g = (GameObject)(map[t.gameObject] = (Object)t.gameObject.MemberwiseClone());
        scene.Add(g);
        g.components = t.gameObject.components.Select(c => (Component)(map[c] = (Object)c.MemberwiseClone())).ToList();
        t.gameObject.Children().ForEach(child => Clone(child.transform, map));
        return (Transform)map[t];
    }

    public static T[] FindObjectsOfType<T>() where T : Object => scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
}

public class GameObject : Object
{
    internal List<Component> components = new();
    public Transform transform;
    public bool activeSelf { get; internal set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);

    public GameObject()
    {
        scene.Add(this);
        transform = AddComponent<Transform>();
    }

    public T AddComponent<T>() where T : Component, new()
    {
        // No Awake or OnEnable is called here, unlike Unity, which calls them at once on an active
        // object.
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SetActive(bool value)
    {
        if (activeSelf == value) return;
        if (!value) Notify("OnDisable");
        activeSelf = value;
        if (value) Notify("OnEnable");
    }

    internal List<GameObject> Children() => scene.Where(g => g.transform.parent == transform).ToList();

    internal List<GameObject> Tree() => Children().SelectMany(c => c.Tree()).Prepend(this).ToList();

    internal void Notify(string message) => Tree().Where(g => g.activeInHierarchy).ToList().ForEach(g => g.Send(message));

    internal void Send(string message, params object[] args) => components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Call(message, args));
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    /// <summary>
    /// Ignores any enabled flag, unlike Unity, which also requires the behaviour to be enabled.
    /// </summary>
    public bool isActiveAndEnabled => gameObject.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    internal void Call(string message, params object[] args) => GetType().GetMethod(message, Members)?.Invoke(this, args);
}

public class Transform : Component
{
    public Vector3 localPosition, localScale = new(1, 1, 1);
    public Quaternion localRotation = Quaternion.identity;
    public Transform parent;

    // Set only on objects without a parent.
    public Vector3 position
    {
        get => parent ? parent.position + parent.rotation * localPosition : localPosition;
        set => localPosition = value;
    }

    public Quaternion rotation
    {
        get => parent ? parent.rotation * localRotation : localRotation;
        set => localRotation = value;
    }

    public Vector3 forward => rotation * new Vector3(0, 0, 1);
}
