/*
 * Shows a character's moral and madness values on two sliders with labelled ends. The min-end
 * highlight lights for negative values, the max-end highlight for positive values, and neither
 * lights at zero.
 */
using Fenratro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// 顯示人物性格
    /// </summary>
    public class WgCharacterPersonality : UIWidget
    {
        [SerializeField]
        private Text titleText;
        [SerializeField]
        private Text moralMinText;
        [SerializeField]
        private Image moralMinHighlight;
        [SerializeField]
        private Text moralMaxText;
        [SerializeField]
        private Image moralMaxHighlight;
        [SerializeField]
        private Slider moralSider;
        [SerializeField]
        private Text madnessMinText;
        [SerializeField]
        private Image madnessMinHighlight;
        [SerializeField]
        private Text madnessMaxText;
        [SerializeField]
        private Image madnessMaxHighlight;
        [SerializeField]
        private Slider madnessSlide;

        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Fills the title and the four end labels in the order given; WgCharacterOverview passes
        /// five string-table entries for them.
        /// </summary>
        public void SetText(string title,string moralMin,string moralMax,string madnessMin,string madnessMax)
        {
            titleText.text = title;
            moralMinText.text = moralMin;
            moralMaxText.text = moralMax;
            madnessMinText.text = madnessMin;
            madnessMaxText.text = madnessMax;
        }

        /// <summary>
        /// For example, moralValue -3 puts the slider at -3 and shows only the min highlight, while
        /// 0 hides both. A Unity Slider clamps the value to its own range.
        /// </summary>
        public void SetMoral(int moralValue)
        {
            moralSider.value = moralValue;
            moralMinHighlight.gameObject.SetActive(moralValue < 0);
            moralMaxHighlight.gameObject.SetActive(moralValue > 0);
        }

        public void SetMadness(int madnessValue)
        {
            madnessSlide.value = madnessValue;
            madnessMinHighlight.gameObject.SetActive(madnessValue < 0);
            madnessMaxHighlight.gameObject.SetActive(madnessValue > 0);
        }
    }
}
