/*
 * Fills a character portrait tile with a name, head sprite, HP and MP bars and an AP figure. When
 * the tile is marked as clicked, it plays a scale-up animation on a highlight image.
 */
using DG.Tweening;
using Fenratro.Utility.Components;

using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// 人物頭像組件
    /// </summary>
    internal class WgCharacterTag : UIWidget
    {
        [SerializeField]
        private Image clickedImage;
        [SerializeField]
        private Text NameText;
        [SerializeField]
        private Image HeadImage;
        [SerializeField]
        private Image NewPointHintImage;
        [SerializeField]
        private WgFilled HpFilled;
        [SerializeField]
        private WgFilled MpFilled;
        [SerializeField]
        private Text ApText;

        private Sequence sequence;

        public void SetData(Data.ICharacter data)
        {
            if (NameText != null)
            {
                NameText.text = (data.SurName + data.Name);
            }
            if (HeadImage != null)
            {
                // With no head sprite the image is disabled, so a sprite from an earlier character
                // is not shown.
                if (data.HeadSprite != null)
                {
                    HeadImage.sprite = data.HeadSprite;
                    HeadImage.enabled = true;
                }
                else
                {
                    HeadImage.enabled = false;
                }
            }
            if (HpFilled != null)
            {
                HpFilled.SetValue(data.Data[Data.CharacterProperty.HP].Value, data.Data[Data.CharacterProperty.MaxHP].Value);
            }
            if (MpFilled != null)
            {
                MpFilled.SetValue(data.Data[Data.CharacterProperty.MP].Value, data.Data[Data.CharacterProperty.MaxMP].Value);
            }

            if (ApText != null)
            {
                // The AP figure is not read from the character's data. It is computed by the
                // "fm_ap_recover" formula with Level as input and then rounded, so a result of 7.4
                // shows as 7.
                var formula = Game.Data.Get<Data.FormulaItem>("fm_ap_recover");
                var maxAp = formula.Evaluate(("Level", data.Level));

                ApText.text = Mathf.RoundToInt(maxAp).ToString();
            }
        }

        /// <summary>
        /// 顯示點選關注提示
        /// </summary>
        public void ShowClickedImage(bool show)
        {
            // A running animation is completed first, and its OnComplete clears sequence before
            // the new one is created. The highlight then grows from half size to full size over
            // 0.5 seconds.
            if (show)
            {
                if (sequence != null)
                {
                    sequence.Complete();
                }

                clickedImage.transform.localScale = Vector3.one * 0.5f;
                clickedImage.gameObject.SetActive(true);

                // SetAutoKill frees the sequence when it finishes, and OnComplete drops the
                // reference so a later call does not try to complete a finished sequence.
                sequence = DOTween.Sequence().SetAutoKill().OnComplete(() => { sequence = null; });
                Tweener scaleTween = clickedImage.transform.DOScale(1.0f, 0.5f);
                sequence.Append(scaleTween);
                sequence.Play();
            }
            else
            {
                // Hiding does not stop an animation that is still running.
                clickedImage.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 顯示新技能或品性提示
        /// </summary>
        /// <param name="show"></param>
        public void ShowNewPointHint(bool show)
        {
            NewPointHintImage.gameObject.SetActive(show);
        }
    }
}
