using System.Collections.Generic;
using Fenratro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// 人物傷勢 (外傷、內傷、中毒)：有值才顯示圖示與數值
    /// </summary>
    public class WgCharacterBuffer : MonoBehaviour
    {
        [SerializeField]
        private CharacterProperty[] properties = { CharacterProperty.Wounded, CharacterProperty.Injured, CharacterProperty.Poisoned };
        [SerializeField]
        private GameObject[] icons;
        [SerializeField]
        private Text[] values;

        public void UpdtaeView(params object[] data)
        {
            var buffers = data?.Length > 0 ? data[0] as Dictionary<CharacterProperty, int> : null;
            for (int i = 0; i < properties.Length; i++)
            {
                int value = 0;
                buffers?.TryGetValue(properties[i], out value);
                if (icons != null && i < icons.Length && icons[i] != null)
                {
                    icons[i].SetActive(value > 0);
                }
                if (values != null && i < values.Length && values[i] != null)
                {
                    values[i].text = value > 0 ? value.ToString() : string.Empty;
                }
            }
        }
    }
}
