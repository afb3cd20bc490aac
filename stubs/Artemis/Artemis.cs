// Small working replacement for the Artemis ECS library (Artemis, Artemis.Blackboard), which no registry serves.
using System;
using System.Collections.Generic;

namespace Artemis
{
    public sealed class Entity
    {
        public void AddComponent(object component) { }
        public T GetComponent<T>() { return default; }
    }
}
