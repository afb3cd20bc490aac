using System.Linq;
using Fenratro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// 人物身上的食物效果：名稱、效果與剩餘次數，沒有則隱藏
    /// </summary>
    public class WgCharacterNormal : MonoBehaviour
    {
        [SerializeField]
        private GameObject content;
        [SerializeField]
        private Text nameText;
        [SerializeField]
        private Text effectText;
        [SerializeField]
        private Text countText;

        public void SetCharacterId(string id)
        {
            var buffers = Game.PlayData?.NormalBuffers;
            NormalBufferItem item = null;
            int count = 0;
            if (id != null && buffers != null && buffers.ContainsKey(id))
            {
                (string itemId, int triggerCount, bool _) = buffers[id];
                item = Game.Data.Get<NormalBufferItem>(itemId);
                count = triggerCount;
            }
            bool show = item != null && count > 0;
            content.SetActive(show);
            if (!show)
            {
                return;
            }
            int value = item.Property?.Values.FirstOrDefault(v => v != 0) ?? 0;
            nameText.text = item.Name;
            effectText.text = string.Format(item.Description ?? string.Empty, Mathf.Abs(value));
            countText.text = count.ToString();
        }
    }
}
