/*
 * The abstract base for tree node buttons, showing a node's state. None tints the icon with
 * defColor, a dark grey, and other states leave it white; the learned marker is active only for
 * Clicked.
 */
using Fenratro.Data.Graph;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// 武功樹節點界面
    /// </summary>
    public abstract class WgTreeNode : WgButton
    {
        [SerializeField]
        protected Color defColor = new Color(0.275f, 0.275f, 0.275f, 1);

        [SerializeField]
        protected Image iconImage = null;
        [SerializeField]
        protected GameObject clickedImage = null;

        public void SetIcon(Sprite sprite)
        {
            if (sprite != null)
            {
                // Uses overrideSprite for the icon; a null sprite only logs and leaves the current
                // icon unchanged.
                iconImage.overrideSprite = sprite;
            }
            else
            {
                Logger.Log(name + "SetIcon Error");
            }
        }

        /// <summary>交給武功樹界面調整現實狀態</summary>
        public virtual void ChangeImage(eSkillNodeType eType)
        {
            iconImage.color = eType == eSkillNodeType.None ? defColor : Color.white;

            clickedImage.SetActive(eType.Equals(eSkillNodeType.Clicked));
        }
        /// <summary>交給武功樹界面調整現實狀態</summary>
        public virtual void SetSelectImageColor(eSkillNodeType eType)
        {
        }
    }
}
