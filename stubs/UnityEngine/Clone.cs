// Stand-in for Unity's serialization as AddComponent and Instantiate use it: serialized fields get values, copies remap references.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine;

internal static class Cloner
{
    private const int MaxDepth = 7;

    // The fields Unity serializes: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type.
    private static IEnumerable<FieldInfo> SerializedFields(Type type)
    {
        for (var t = type; t != typeof(Object) && t != typeof(object); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeFieldAttribute), false)) && IsSerializable(f.FieldType))
                    yield return f;
    }

    private static bool IsSerializable(Type t)
    {
        if (t.IsArray || IsList(t))
            return t.IsArray ? t.GetArrayRank() == 1 && IsSerializable(t.GetElementType()) : IsSerializable(t.GetGenericArguments()[0]);
        if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t))
            return true;
        if (t.IsAbstract || t.IsInterface || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t) || (t.Namespace ?? "").StartsWith("System"))
            return false;
        return (t.Attributes & TypeAttributes.Serializable) != 0 || (t.IsValueType && t.Namespace == "UnityEngine");
    }

    private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

    private static bool IsPlainClass(object v) => !v.GetType().IsValueType && !(v is string || v is IEnumerable || v is Object || v is UnityEventBase);

    // As Unity's serializer leaves them: serialized strings, lists, arrays, events and plain classes are never null.
    internal static void InitFields(object obj, int depth)
    {
        foreach (var f in SerializedFields(obj.GetType()))
        {
            var t = f.FieldType;
            var value = f.GetValue(obj);
            if (value == null && !typeof(Object).IsAssignableFrom(t))
            {
                try
                {
                    f.SetValue(obj, value = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t, true));
                }
                catch (Exception) // no usable constructor: left null
                {
                    continue;
                }
            }
            if (value != null && IsPlainClass(value) && depth < MaxDepth)
                InitFields(value, depth + 1);
        }
    }

    private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
    {
        foreach (var f in SerializedFields(from.GetType()))
            f.SetValue(to, Copy(f.GetValue(from), map, depth));
    }

    private static object Copy(object v, Dictionary<Object, Object> map, int depth)
    {
        if (v == null || v.GetType().IsValueType || v is string)
            return v;
        if (v is Object o)
            return map.TryGetValue(o, out var mapped) ? mapped : o;
        if (v is UnityEventBase)
            return Activator.CreateInstance(v.GetType(), true); // listeners added at run time are not copied
        if (v is Array a)
        {
            var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++)
                r.SetValue(Copy(a.GetValue(i), map, depth), i);
            return r;
        }
        if (v is IList list && IsList(v.GetType()))
        {
            var r = (IList)Activator.CreateInstance(v.GetType());
            foreach (var item in list)
                r.Add(Copy(item, map, depth));
            return r;
        }
        if (depth >= MaxDepth)
            return null;
        var copy = Activator.CreateInstance(v.GetType(), true);
        CopyFields(v, copy, map, depth + 1);
        return copy;
    }

    // Instantiate: copies the hierarchy, its components and their serialized fields, remapping references inside it.
    internal static void Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
    {
        var root = Build(original, map);
        foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
            if (pair.Key is Component)
                CopyFields(pair.Key, pair.Value, map, 0);
        root.name = original.name + "(Clone)";
        if (parent is not null)
            root.transform.SetParent(parent, false);
        else
        {
            root.transform.position = original.transform.position;
            root.transform.rotation = original.transform.rotation;
        }
        if (root.activeInHierarchy)
            Lifecycle.Propagate(root, true);
    }

    private static GameObject Build(GameObject original, Dictionary<Object, Object> map)
    {
        var go = new GameObject(original.name) { tag = original.tag, active = original.active };
        map[original] = go;
        map[original.transform] = go.transform;
        foreach (var c in original.components)
            if (!(c is Transform))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
        foreach (var child in original.transform.children)
        {
            var t = Build(child.gameObject, map).transform;
            t.parentT = go.transform;
            go.transform.children.Add(t);
        }
        return go;
    }
}
