using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// 數值條 (HP、MP、經驗值)：比例與 "目前/最大" 文字
    /// </summary>
    public class WgFilled : MonoBehaviour
    {
        [SerializeField]
        private Slider filled;
        [SerializeField]
        private Text valueText;

        public void SetValue(float current, float max)
        {
            if (filled != null)
            {
                filled.value = max > 0 ? Mathf.Clamp(current / max, 0, 1) : 0;
            }
            if (valueText != null)
            {
                valueText.text = $"{current}/{max}";
            }
        }
    }
}
