/*
 * Inventory category tabs that add a per-tab new-item marker, let single tabs be enabled or
 * disabled, pick the first enabled tab as the default and show the current category name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WgInventoryTabs : UITabs
    {
        [SerializeField] Text inventoryTypeName;    //道具類型文字

        List<Text> newIcons = new List<Text>();

        /// <summary>
        /// Caches the first Text under each tab in tab order, so newIcons[i] belongs to Tabs[i];
        /// the marker shown or hidden is that text's parent object.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            for (int i = 0; i < Tabs.Count; i++)
            {
                var newText = Tabs[i].GetComponentInChildren<Text>();
                newIcons.Add(newText);
            }
        }

        //--
        //當分頁有新事件時
        //--
        public void SetNewIconState(int index, int count)
        {
            // The count is not displayed: any positive value shows the marker with empty text,
            // zero or less hides it.
            if (count > 0)
            {
                newIcons[index].text = string.Empty;
                newIcons[index].transform.parent.gameObject.SetActive(true);
            }
            else
            {
                newIcons[index].transform.parent.gameObject.SetActive(false);
            }
        }

        public void SetTabState(int index, bool interactable)
        {
            Tabs[index].Interactable = interactable;
        }

        /// <summary>
        /// Selects the first interactable tab and reports whether one exists, e.g. tabs [off, on,
        /// on] confirm index 1 and return true; with all off, i ends at Tabs.Count and it returns
        /// false.
        /// </summary>
        public bool SetDefaultSeletedTab()
        {
            int i = 0;
            foreach (var tab in Tabs)
            {
                if (tab.Interactable)
                {
                    OnConfrimDown(tab, i);
                    break;
                }
                i++;
            }
            return i < Tabs.Count;
        }

        public void SetTypeName(string typeName)
        {
            if (inventoryTypeName != null)
            {
                inventoryTypeName.text = typeName;
            }
        }
    }
}
