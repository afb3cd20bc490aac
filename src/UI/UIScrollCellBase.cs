using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>A recycled cell of a UILoopVerticalScrollRect, showing the entry at Index.</summary>
    public class UIScrollCellBase : UnityEngine.MonoBehaviour
    {
        [UnityEngine.SerializeField] protected Text text;

        public int Index { get; internal set; } = -1;

        internal UILoopVerticalScrollRect Owner { get; set; }

        /// <summary>The cell goes back to the pool: it shows nothing.</summary>
        public virtual void ScrollCellReturn()
        {
            if (text != null)
                text.text = string.Empty;
        }

        /// <summary>Shows one value (what it is depends on the cell; null or anything unknown is an empty cell).</summary>
        public virtual void SetCellView(object param) { }

        /// <summary>Shows several values: the cell receives them as one object[].</summary>
        public void SetCellView(params object[] args)
        {
            SetCellView((object)args);
        }

        /// <summary>Makes this cell the selection of its scroll rect.</summary>
        public void Select()
        {
            Owner?.SelectCell(Index);
        }
    }
}
