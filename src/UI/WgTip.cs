using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.UI
{
    public class WgTip : UnityEngine.MonoBehaviour
    {
        protected virtual void Awake() { }
        public virtual void Hide() { }
        protected void Show() { }
        protected string StringTable(string key) { return default; }
        protected List<WgTipCell> cells;
        protected RectTransform target;
    }
}
