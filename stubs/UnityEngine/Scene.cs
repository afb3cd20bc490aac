// Stand-in for UnityEngine's scene objects (Object, GameObject, Component, Transform, behaviours): a plain hierarchy, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Object
{
    private string objectName;
    internal bool destroyed;

    public string name
    {
        get => this is Component c && c.gameObject is not null ? c.gameObject.name : objectName;
        set { if (this is Component c && c.gameObject is not null) c.gameObject.name = value; else objectName = value; }
    }

    public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

    // Under a parent the copy keeps its local place; without one it takes the original's world place.
    public static T Instantiate<T>(T original, Transform parent) where T : Object
    {
        if (!original)
            throw new ArgumentException("The Object you want to instantiate is null.");
        if (original is GameObject || original is Component)
        {
            var map = new Dictionary<Object, Object>();
            Cloner.Clone(original as GameObject ?? ((Component)(Object)original).gameObject, parent, map);
            return (T)map[original];
        }
        var copy = (T)original.MemberwiseClone();
        copy.name = original.name + "(Clone)";
        return copy;
    }

    public static void Destroy(Object obj)
    {
        if (obj is GameObject go && go)
            Lifecycle.DestroyGameObject(go);
        else if (obj is Component c && c && !(c is Transform))
            Lifecycle.DestroyComponent(c);
        else if (obj is not null && !(obj is Component))
            obj.destroyed = true;
    }

    public static void DontDestroyOnLoad(Object target) { }

    // As in Unity, a destroyed object compares equal to null.
    public static implicit operator bool(Object o) => o is not null && !o.destroyed;
    public static bool operator ==(Object a, Object b) => a is null || b is null ? !(a is null ? (bool)b : (bool)a) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
}

public sealed class SerializeFieldAttribute : Attribute
{
}

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool active = true;

    // Every transform is a RectTransform here, so UI code finds one on any object.
    public GameObject(string name = "New Game Object")
    {
        this.name = name;
        Attach(new RectTransform());
        EngineLoop.Register(this);
    }

    public Transform transform { get; private set; }
    public string tag { get; set; } = "Untagged";
    public bool activeSelf => active;
    public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        if (active == value || destroyed)
            return;
        bool before = activeInHierarchy;
        active = value;
        if (before != activeInHierarchy)
            Lifecycle.Propagate(this, !before);
    }

    internal void Attach(Component c)
    {
        c.gameObject = this;
        components.Add(c);
        if (c is Transform t)
            transform = t;
    }

    // Awake, then OnEnable when the object is active, as Unity does.
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        if (typeof(Transform).IsAssignableFrom(type))
            return transform;
        var c = (Component)Activator.CreateInstance(type, true);
        Attach(c);
        Cloner.InitFields(c, 0);
        if (activeInHierarchy)
            Lifecycle.Wake(c);
        return c;
    }

    public T GetComponent<T>()
    {
        foreach (var c in components)
            if (c is T t && !c.destroyed)
                return t;
        return default;
    }

    public T GetComponentInChildren<T>(bool includeInactive = false)
    {
        var all = GetComponentsInChildren<T>(includeInactive);
        return all.Length > 0 ? all[0] : default;
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var list = new List<T>();
        Collect(this, includeInactive, list);
        return list.ToArray();
    }

    private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
    {
        if (!includeInactive && !go.activeInHierarchy)
            return;
        foreach (var c in go.components)
            if (c is T t && !c.destroyed)
                list.Add(t);
        foreach (var child in go.transform.children.ToArray())
            Collect(child.gameObject, includeInactive, list);
    }

    public T GetComponentInParent<T>()
    {
        for (var t = transform; t is not null; t = t.parentT)
            if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T c)
                return c;
        return default;
    }

    public static GameObject FindGameObjectWithTag(string tag) => Array.Find(EngineLoop.Objects(), go => go.tag == tag && go.activeInHierarchy);
}

public class Component : Object
{
    internal bool awoken, live, started;

    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
}

public class Behaviour : Component
{
    [SerializeField] private bool m_Enabled = true;

    public bool enabled
    {
        get => m_Enabled;
        set
        {
            m_Enabled = value;
            if (awoken && gameObject.activeInHierarchy)
                Lifecycle.SetLive(this, value);
        }
    }
}

public class MonoBehaviour : Behaviour
{
    // Runs to the first yield at once, then on EngineLoop ticks.
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (!gameObject.activeInHierarchy)
        {
            Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
            return null;
        }
        var co = new Coroutine(this, routine ?? throw new ArgumentNullException(nameof(routine)));
        EngineLoop.Add(co);
        co.Advance();
        return co;
    }

    public void StopCoroutine(Coroutine routine)
    {
        if (routine != null)
            routine.done = true;
    }
}

public class Transform : Component, IEnumerable
{
    internal Transform parentT;
    internal readonly List<Transform> children = new List<Transform>();
    [SerializeField] private Vector3 m_LocalPosition;
    [SerializeField] private Quaternion m_LocalRotation = Quaternion.identity;
    [SerializeField] private Vector3 m_LocalScale = Vector3.one;

    internal Transform() { }

    public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
    public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
    private Vector3 lossyScale => parentT is null ? m_LocalScale : Vector3.Scale(parentT.lossyScale, m_LocalScale);

    public Vector3 position
    {
        get => parentT is null ? m_LocalPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, m_LocalPosition);
        set => m_LocalPosition = parentT is null ? value : Vector3.Scale(Quaternion.Inverse(parentT.rotation) * (value - parentT.position), Inverse(parentT.lossyScale));
    }

    public Quaternion rotation
    {
        get => parentT is null ? m_LocalRotation : parentT.rotation * m_LocalRotation;
        set => m_LocalRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
    }

    public Vector3 forward => rotation * Vector3.forward;

    private static Vector3 Inverse(Vector3 s) => new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);

    public Transform parent { get => parentT; set => SetParent(value, true); }
    public Transform GetChild(int index) => children[index];
    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

    public void SetParent(Transform parent, bool worldPositionStays = true)
    {
        for (var p = parent; p is not null; p = p.parentT)
            if (ReferenceEquals(p, this))
                throw new InvalidOperationException("Cannot make a transform a child of itself.");
        bool before = gameObject.activeInHierarchy;
        Vector3 pos = position, scale = lossyScale;
        Quaternion rot = rotation;
        parentT?.children.Remove(this);
        parentT = parent;
        parent?.children.Add(this);
        if (worldPositionStays)
        {
            position = pos;
            rotation = rot;
            m_LocalScale = parent is null ? scale : Vector3.Scale(scale, Inverse(parent.lossyScale));
        }
        if (before != gameObject.activeInHierarchy)
            Lifecycle.Propagate(gameObject, !before);
    }

    // A child by name, or by a path such as "a/b"; inactive children too.
    public Transform Find(string n)
    {
        var t = this;
        foreach (var part in n.Split('/'))
            if ((t = t.children.Find(c => c.name == part)) is null)
                return null;
        return t;
    }

    public void SetAsFirstSibling()
    {
        parentT?.children.Remove(this);
        parentT?.children.Insert(0, this);
    }

    public void Rotate(Vector3 axis, float angle) => m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
    public void Translate(float x, float y, float z) => position = position + rotation * new Vector3(x, y, z);
}

public sealed class RectTransform : Transform
{
    [SerializeField] private Vector2 m_SizeDelta;

    public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
    public Rect rect => new Rect(-m_SizeDelta.x / 2, -m_SizeDelta.y / 2, m_SizeDelta.x, m_SizeDelta.y);
}
