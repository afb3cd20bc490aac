using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// 分頁列：子物件中的按鈕為分頁，確認即切換
    /// </summary>
    public class UITabs : MonoBehaviour
    {
        protected List<WgButton> Tabs = new List<WgButton>();

        public event Action<int> OnTabChange;

        protected virtual void Awake()
        {
            Tabini();
            for (int i = 0; i < Tabs.Count; i++)
            {
                WgButton tab = Tabs[i];
                int index = i;
                tab.Confrim.DownEvent.AddListener(() => OnConfrimDown(tab, index));
            }
        }

        protected virtual void Tabini()
        {
            _Tabini<WgButton>();
        }

        protected void _Tabini<T>() where T : WgButton
        {
            Tabs = GetComponentsInChildren<T>(true).Cast<WgButton>().ToList();
        }

        protected void OnConfrimDown(WgButton tab, int index)
        {
            if (tab == null || !tab.Interactable)
            {
                return;
            }
            OnTabChange?.Invoke(index);
        }
    }
}
