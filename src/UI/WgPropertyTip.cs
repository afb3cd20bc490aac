using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>A panel listing rows of (icon, name, value) in its WgTipCell children; UpdtaeView starts a new list; SetCell shows its row and DisableCell hides the rest.</summary>
    public class WgPropertyTip : UIBlock
    {
        List<WgTipCell> cells = new List<WgTipCell>();
        int used;

        public virtual void UpdtaeView(params object[] data)
        {
            cells = GetComponentsInChildren<WgTipCell>(true).ToList();
            used = 0;
        }

        protected void SetCell(Sprite icon, string name, string value)
        {
            if (used >= cells.Count)
                return;
            WgTipCell cell = cells[used++];
            cell.Show();
            cell.Image = icon;
            cell.Text_1 = name;
            cell.Text_2 = value;
        }

        protected void DisableCell()
        {
            for (int i = used; i < cells.Count; i++)
                cells[i].Hide();
        }
    }
}
