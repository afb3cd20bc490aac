/*
 * A skill tree node view that builds on the base state display. It scales to 1.3 on select and
 * back to 1 on deselect, and it pulses a glow image only while the state is CanClick. It sizes
 * itself and its learned marker by testing the icon sprite's name. It can also take explicit input
 * navigation neighbours.
 */
using DG.Tweening;
using Fenratro.Data.Graph;
using Fenratro.GameInput;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// 武功樹節點
    /// </summary>
    public class WgTalentNode : WgTreeNode
    {
        #region 變數
        private float zoomSize = 1.5f;
        private float dur = 0.1f;                       //放大動畫時間
        private Vector2 defSize;     //儲存原始大小
        private Vector2 defClickSize;
        private Vector2 defShinySize;
        private RectTransform iconRect;
        private RectTransform clickRect;
        private RectTransform shinyRect;

        private Sequence sequence;

        [SerializeField]
        private Image shinyImage = null;
        #endregion
        /// <summary>
        /// The scale animations are tied to the select and deselect events, not to the node's learn
        /// state.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            iconRect = iconImage.GetComponent<RectTransform>();
            clickRect = clickedImage.GetComponent<RectTransform>();
            defSize = iconRect.sizeDelta;
            defClickSize = clickRect.sizeDelta;
            DeselectEvent.AddListener(ExitAnimation);
            SelectEvent.AddListener(EnterAnimation);
        }

        public void SetSize(Sprite sprite)
        {
            // Sprites whose name contains "7001" get 64×64, and all others get 112×112.
            if (sprite.name.Contains("7001"))
            {
                GetComponent<RectTransform>().sizeDelta = new Vector2(64, 64);
            }
            else
            {
                GetComponent<RectTransform>().sizeDelta = new Vector2(112f, 112f);
            }
        }

        /// <summary>根據技能不同 換節點特效</summary>
        public void SetClickedImage(Sprite sprite)
        {
            // Uses the same name test as SetSize, so a node that is made small also gets the 79×85
            // learned marker.
            if (sprite.name.Contains("7001"))
            {
                clickedImage.GetComponent<Image>().sprite = Game.Resource.Load<Sprite>("UI/Sprite/TalentTree/Img_TalentNodeLearned2.png");
                clickedImage.GetComponent<RectTransform>().sizeDelta = new Vector2(79, 85);
            }
            else
            {
                clickedImage.GetComponent<Image>().sprite = Game.Resource.Load<Sprite>("UI/Sprite/TalentTree/Img_TalentNode_Learned.png");
                clickedImage.GetComponent<RectTransform>().sizeDelta = new Vector2(112, 112);
            }
        }

        private void EnterAnimation()
        {
            transform.DOScale(1.3f, dur);
        }

        private void ExitAnimation()
        {
            transform.DOScale(1, dur);
        }


        //核心方法 傳入無參 將Navigation推回node
        public void SetNavigation(List<InputNavigation> navigations)
        {
            InputNavigation node = GetComponent<InputNavigation>();
            if (navigations == null)
            {
                node.m_Mode = InputNavigation.Mode.Automatic;
                return;
            }
            // A non-null list needs at least four entries, read as up, down, left and right; a
            // shorter list throws on the indexer.
            node.m_Mode = InputNavigation.Mode.Explicit;
            node.m_SelectOnUp = navigations[0];
            node.m_SelectOnDown = navigations[1];
            node.m_SelectOnLeft = navigations[2];
            node.m_SelectOnRight = navigations[3];
        }

        public override void ChangeImage(eSkillNodeType eType)
        {
            // The base method sets the tint and the learned marker first, then the glow is
            // switched on or off.
            base.ChangeImage(eType);

            if (eType == eSkillNodeType.CanClick)
            {
                StartShining();
            }
            else
            {
                StopShining();
            }
        }

        private void StartShining()
        {
            if (shinyImage == null)
            {
                return;
            }
            shinyImage.gameObject.SetActive(true);
            // Built once and reused by Play, so repeated CanClick calls do not stack tweens.
            if (sequence == null)
            {
                sequence = DOTween.Sequence();
                var tween = shinyImage.DOFade(1f, 2f);
                // Fades alpha to 1 over 2 seconds and back, looping forever (-1).
                sequence.Append(tween).SetLoops(-1, LoopType.Yoyo);
            }
            sequence.Play();
        }

        private void StopShining()
        {
            if (shinyImage == null)
            {
                return;
            }
            if (sequence != null)
            {
                // Killed and nulled so the next StartShining builds a fresh sequence.
                sequence.Kill();
                sequence = null;
            }
            shinyImage.gameObject.SetActive(false);
        }

    }
}
