using System;
using System.Collections.Generic;
using UnityEngine;
using Fenratro.UI;
using Object = UnityEngine.Object;

namespace Fenratro
{
    /// <summary>
    /// The screens (Game.UI). Open makes a form from its prefab "UI/Form/{Name}.prefab" through Game.Resource (or an
    /// empty one) the first time, then shows it; Get finds an open one. ShowDialog opens a message box; the player's
    /// answer (CurrentDialog.Answer, or its buttons) closes it and calls back.
    /// </summary>
    public class UIManager
    {
        readonly Dictionary<Type, UIForm> forms = new Dictionary<Type, UIForm>();
        readonly List<UIDialog> dialogs = new List<UIDialog>();
        GameObject root;

        /// <summary>The newest dialog still waiting for an answer, or null.</summary>
        public UIDialog CurrentDialog
        {
            get
            {
                dialogs.RemoveAll(d => !d || !d.IsOpen);
                return dialogs.Count > 0 ? dialogs[dialogs.Count - 1] : null;
            }
        }

        /// <param name="onlyConfirm">true: a notice with only a confirm button.</param>
        public UIDialog ShowDialog(string title, string message, Action<bool> onResult, bool onlyConfirm = false)
        {
            var dialog = Create<UIDialog>(false);
            dialog.Open(title, message, onResult, onlyConfirm);
            dialogs.Add(dialog);
            Logger.Log($"[dialog] {title} {message}");
            return dialog;
        }

        public T Open<T>() where T : UIForm
        {
            if (!forms.TryGetValue(typeof(T), out UIForm form) || !form)
                forms[typeof(T)] = form = Create<T>(true);
            form.Show();
            return (T)form;
        }

        public T Get<T>() where T : UIForm
        {
            return forms.TryGetValue(typeof(T), out UIForm form) && form && form.gameObject.activeSelf ? (T)form : null;
        }

        T Create<T>(bool fromPrefab) where T : UIForm
        {
            if (!root)
                root = new GameObject("UI");
            var prefab = fromPrefab ? Game.Resource?.Load<GameObject>($"UI/Form/{typeof(T).Name}.prefab") : null;
            var go = prefab && prefab.GetComponent<T>() ? Object.Instantiate(prefab, root.transform) : new GameObject(typeof(T).Name);
            go.transform.SetParent(root.transform);
            T component = go.GetComponent<T>();
            return component ? component : go.AddComponent<T>();
        }
    }
}
