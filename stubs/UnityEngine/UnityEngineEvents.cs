// Stand-in for the Unity engine (UnityEngine and its UI, EventSystems, AI and Events parts): a plain host with no rendering.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        public void AddListener(Action a) { }
        public void RemoveListener(Action a) { }
    }
}
