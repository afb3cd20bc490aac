using System.Collections.Generic;
using UnityEngine;
using Fenratro.GameInput;

namespace Fenratro.UI
{
    /// <summary>A modal layer over the screen holding the widgets made on it; closing it destroys them.</summary>
    public class UIOverlay : Fenratro.UI.UIForm
    {
        readonly List<Object> widgets = new List<Object>();

        public T CreateWidget<T>(T prefab) where T : UnityEngine.Object
        {
            T widget;
            if (prefab)
            {
                widget = Object.Instantiate(prefab, transform);
            }
            else
            {
                Logger.LogError($"UIOverlay: no prefab of {typeof(T).Name}, an empty one is made");
                var go = new GameObject(typeof(T).Name);
                go.transform.SetParent(transform);
                widget = typeof(Component).IsAssignableFrom(typeof(T)) ? (T)(Object)go.AddComponent(typeof(T)) : (T)(Object)go;
            }
            widgets.Add(widget is Component c ? c.gameObject : widget);
            return widget;
        }

        public void Init(List<UIInputSelectable> inputs)
        {
            for (int i = 0; i < inputs.Count; i++)
                SetInput(i + 1, inputs[i]);
            EnterState(1);
        }

        public override void Close()
        {
            foreach (var widget in widgets)
                Object.Destroy(widget);
            widgets.Clear();
            base.Close();
        }
    }
}
