using System;
using Fenratro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// 感悟雷達圖：每項感悟屬性 (依 TalentProperty 順序) 一軸，長度為數值/上限
    /// </summary>
    public class WgTalentRadar : MonoBehaviour
    {
        [SerializeField]
        private Slider[] axes;
        [SerializeField]
        private Text[] values;

        public void SetData(TalentData data)
        {
            int i = 0;
            foreach (TalentProperty property in Enum.GetValues(typeof(TalentProperty)))
            {
                int value = data?.Values[property] ?? 0;
                if (axes != null && i < axes.Length && axes[i] != null)
                {
                    axes[i].value = data != null && data.Max > 0 ? Mathf.Clamp((float)value / data.Max, 0, 1) : 0;
                }
                if (values != null && i < values.Length && values[i] != null)
                {
                    values[i].text = value.ToString();
                }
                i++;
            }
        }
    }
}
