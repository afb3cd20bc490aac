// Stand-in for the Unity engine (UnityEngine and its UI, EventSystems, AI and Events parts): a plain host with no rendering.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : UnityEngine.MonoBehaviour
    {
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get; set; }
        public Color color { get; set; }
    }

    public class Slider : UnityEngine.MonoBehaviour
    {
        public float value { get; set; }
    }

    public class Text : UnityEngine.MonoBehaviour
    {
        public string text { get; set; }
        public Color color { get; set; }
    }

    public class VerticalLayoutGroup : UnityEngine.Behaviour
    {
    }
}
