/*
 * A side portrait button that holds inspector references to the node and edge layers, a type-name
 * text and a TalentType value.
 */
using Fenratro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// 武功樹側邊頭像
    /// </summary>
    public class WgTalentPerson : WgButton
    {
        /// <summary> 放置TreeNodes的RectTransform </summary>
        [SerializeField]
        public RectTransform nodeLayer;
        /// <summary> 放置TreeEdge的RectTransform </summary>
        [SerializeField]
        public RectTransform edgeLayer;
        [SerializeField]
        private Text TypeName;
        [SerializeField]
        public TalentType type;

    }
}
