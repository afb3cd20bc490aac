using System;
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// A message box that the player answers with its confirm button (true) or cancel button (false, absent when
    /// only a confirm is offered); the answer closes it and goes to the callback.
    /// </summary>
    public class UIDialog : UIForm
    {
        public UIDialogButton buttonConfirm;
        public UIDialogButton buttonCancel;

        Action<bool> onResult;

        public string Title { get; private set; }

        public string Message { get; private set; }

        public bool IsOpen { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            buttonConfirm = buttonConfirm ? buttonConfirm : MakeButton("Confirm");
            buttonCancel = buttonCancel ? buttonCancel : MakeButton("Cancel");
            buttonConfirm.Confrim.DownEvent.AddListener(() => Answer(true));
            buttonCancel.Confrim.DownEvent.AddListener(() => Answer(false));
        }

        UIDialogButton MakeButton(string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(transform);
            return go.AddComponent<UIDialogButton>();
        }

        public void Open(string title, string message, Action<bool> onResult, bool onlyConfirm)
        {
            Title = title;
            Message = message;
            this.onResult = onResult;
            IsOpen = true;
            buttonCancel.gameObject.SetActive(!onlyConfirm);
            Show();
        }

        public void Answer(bool confirm)
        {
            if (!IsOpen)
                return;
            (confirm ? buttonConfirm : buttonCancel).ConfrimSoundEffect?.PlayOnce();
            Action<bool> callback = onResult;
            Close();
            callback?.Invoke(confirm);
        }

        public override void Close()
        {
            IsOpen = false;
            onResult = null;
            base.Close();
            Destroy(gameObject);
        }
    }
}
