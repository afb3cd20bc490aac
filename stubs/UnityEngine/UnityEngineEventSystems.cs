// Stand-in for the Unity engine (UnityEngine and its UI, EventSystems, AI and Events parts): a plain host with no rendering.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public interface IDragHandler
    {
    }

    public interface IScrollHandler
    {
    }

    public class PointerEventData
    {
        public Vector2 delta { get; set; }
    }
}
