using System;
using Fenratro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// 稱號選擇：列出擁有的稱號，點選即裝備，關閉時寫回角色
    /// </summary>
    public class UINickname : Fenratro.UI.UIForm
    {
        [SerializeField]
        private UILoopVerticalScrollRect scrollRect;
        [SerializeField]
        private Text titleText;
        [SerializeField]
        private Text nameText;
        [SerializeField]
        private Text descriptionText;
        [SerializeField]
        private WgButton closeButton;

        private NicknameController controller;
        private Character character;

        public Action<string> UpdateNickName;
        public Action CloseOverlay;

        /// <summary>設定時重列此角色的稱號 (null 為主角)</summary>
        public Character Character
        {
            get => character;
            set
            {
                character = value;
                Refresh();
            }
        }

        protected override void Awake()
        {
            base.Awake();
            closeButton?.Confrim.DownEvent.AddListener(Close);
            if (scrollRect != null)
            {
                scrollRect.OnUpdateCell += (cell, index) => controller?.UpdateCell(cell, index);
                scrollRect.OnSelectCell += (cell, index) => controller?.SelectCell(cell, index);
                scrollRect.OnClickCell += index => controller?.CellClick(index);
            }
        }

        private void Refresh()
        {
            int count = 0;
            controller = new NicknameController(character)
            {
                OnUpdateView = total =>
                {
                    count = total;
                    if (scrollRect != null)
                    {
                        scrollRect.totalCount = total;
                        scrollRect.RefillCells();
                    }
                },
                UpdateNameTitle = title => SetText(titleText, title),
                UpdateDetails = ShowDetails,
                UpdateNickName = nickname => UpdateNickName?.Invoke(nickname)
            };
            controller.GetNicknameList();
            if (count > 0)
            {
                controller.SetDefaultSelected();
            }
        }

        private void ShowDetails(NicknameItem item)
        {
            SetText(nameText, item?.Name);
            SetText(descriptionText, item?.Description);
        }

        private static void SetText(Text label, string value)
        {
            if (label != null)
            {
                label.text = value ?? string.Empty;
            }
        }

        public override void Close()
        {
            controller?.Finalize();
            controller = null;
            CloseOverlay?.Invoke();
            base.Close();
        }
    }
}
