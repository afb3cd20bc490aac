using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>A tooltip made of WgTipCell rows (its children); shown beside target.</summary>
    public class WgTip : UIWidget
    {
        protected List<WgTipCell> cells = new List<WgTipCell>();
        protected RectTransform target;

        protected override void Awake()
        {
            base.Awake();
            cells = GetComponentsInChildren<WgTipCell>(true).ToList();
        }

        public override void Show()
        {
            base.Show();
            if (target)
                transform.position = target.position + new Vector3(target.rect.width / 2, 0, 0);
        }

        protected string StringTable(string key)
        {
            return Game.Data?.GetString(key) ?? string.Empty;
        }
    }
}
