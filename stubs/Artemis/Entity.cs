// Small working replacement for the Artemis ECS entity (Artemis), which no registry serves: components held by type.
using System;
using System.Collections.Generic;

namespace Artemis;

public sealed class Entity
{
    private readonly Dictionary<Type, object> components = new Dictionary<Type, object>();

    public void AddComponent(object component) { components[component.GetType()] = component; }

    public T GetComponent<T>()
    {
        if (components.TryGetValue(typeof(T), out var c))
            return (T)c;
        foreach (var value in components.Values)
            if (value is T t)
                return t;
        return default;
    }
}
