/*
 * Displays one equipment slot. SetEquip shows an item's name and icon, plus the name and progress
 * of an optional skill node, and RemoveEquip returns the slot to its empty look. The icon
 * accessors let a drag move the icon to another image. The public equipType field is what
 * WgCharacterOverview uses to map each widget to its slot.
 */
using Fenratro.Data;
using Fenratro.Flow;
using Fenratro.Logging;
using System.ComponentModel;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// 裝備組件
    /// </summary>
    public class WgEquip : WgButton
    {
        #region 基礎資訊

        [DisplayName("裝備類型")]
        public EquipType equipType;

        [DisplayName("裝備名稱")]
        [SerializeField]
        private Text NameText;

        [SerializeField]
        [DisplayName("裝備圖示")]
        private Image IconImage;

        [SerializeField]
        [DisplayName("裝備背景")]
        private Image IconBG;

        #endregion 基礎資訊

        #region 操巷技能

        [DisplayName("套路/技能名稱")]
        [SerializeField]
        private Text RoutineText;

        [DisplayName("套路/技能經驗值")]
        [SerializeField]
        private WgFilled RoutineExpFilled;

        #endregion 操巷技能

        /// <summary>
        /// 是否被選取
        /// </summary>
        public bool isItemSelected;

        /// <summary>
        /// The item currently shown; SetEquip sets it and RemoveEquip clears it.
        /// </summary>
        private InventoryEx _equip;

        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// This empty override replaces the base OnDestroy, so the base class's destroy steps are
        /// not run for this widget.
        /// </summary>
        protected override void OnDestroy()
        {
        }

        /// <summary>
        /// 設置裝備
        /// </summary>
        /// <param name="equip">裝備</param>
        /// <param name="node">操巷</param>
        public void SetEquip(InventoryEx equip, ILearningSkillNode node = null)
        {
            // Stored even when equip.Item is null, in which case nothing on the slot is redrawn.
            this._equip = equip;

            if (equip.Item != null)
            {
                // 設置裝備名稱
                if (NameText != null)
                {
                    NameText.text = equip.Item.Name;
                    // The name is written, but its text object is hidden, so the slot shows only
                    // the icon.
                    NameText.gameObject.SetActive(false);
                }

                // 設置裝備圖片
                if (IconImage != null)
                {
                    var sp = equip.Item.Icon;
                    // Exactly one of icon and background is enabled: the icon when the item has a
                    // sprite, and the background otherwise.
                    if (sp != null)
                    {
                        IconImage.sprite = sp;
                        IconImage.enabled = true;
                        IconBG.enabled = false;
                    }
                    else
                    {
                        IconImage.enabled = false;
                        IconBG.enabled = true;
                    }
                }

                // 設置套路/技能名稱
                // 設置套路/技能經驗
                if (node != null)
                {
                    if (RoutineText != null)
                    {
                        RoutineText.text = node.Name;
                    }
                    if (RoutineExpFilled != null)
                    {
                        RoutineExpFilled.gameObject.SetActive(true);
                        RoutineExpFilled.SetValue(node.CurrentExp, node.MaxExp);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the same skill name and progress as SetEquip without touching the item display; a
        /// null node leaves the previous text and bar in place.
        /// </summary>
        public void SetBookLearningSkillNode(ILearningSkillNode node)
        {
            if (node != null)
            {
                if (RoutineText != null)
                {
                    RoutineText.text = node.Name;
                }
                if (RoutineExpFilled != null)
                {
                    RoutineExpFilled.gameObject.SetActive(true);
                    RoutineExpFilled.SetValue(node.CurrentExp, node.MaxExp);
                }
            }
        }

        /// <summary>
        /// 移除裝備
        /// </summary>
        public void RemoveEquip()
        {
            _equip = null;

            if (NameText != null)
            {
                // An empty Book slot shows the "NoBook" string-table entry, and other slots show
                // an empty name.
                if (equipType == EquipType.Book)
                {
                    NameText.text = Game.Data.Get<StringTableItem>("NoBook")?.StringValue;
                }
                else
                {
                    NameText.text = "";
                }
            }

            if (IconImage != null)
            {
                IconImage.enabled = false;
                IconBG.enabled = true;
            }

            // Only Book slots clear the skill name and hide the progress bar.
            if (equipType == EquipType.Book)
            {
                if (RoutineText != null)
                {
                    RoutineText.text = "";
                }
                if (RoutineExpFilled != null)
                {
                    RoutineExpFilled.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Returns the current sprite even while the icon is disabled, which lets a drag take it
        /// while the slot hides it.
        /// </summary>
        public Sprite GetIconImage()
        {
            return IconImage.sprite;
        }

        public void ShowBGImage(bool active)
        {
            IconBG.enabled = active;
        }

        public void ShowItemImage(bool active)
        {
            IconImage.enabled = active;
        }
    }
}
