using System;
using UnityEngine.EventSystems;

namespace Fenratro.UI
{
    public class UILoopVerticalScrollRect : UnityEngine.MonoBehaviour
    {
        public event Action<UIScrollCellBase, int> OnUpdateCell;
        public event Action<UIScrollCellBase, int> OnSelectCell;
        public event Action<UIScrollCellBase, int> OnBeginDragCell;
        public event Action<UIScrollCellBase, int> OnDragCell;
        public event Action<UIScrollCellBase, int> OnEndDragCell;
        public event Action OnDeselectCell;
        public event Action<int> OnClickCell;
        public event Action OnCellCountChange;
        public int totalCount { get; set; }
        public int OnePageCount { get; }
        public int OneLineCount { get; }
        public void OnScroll(PointerEventData eventData) { }
        public void RefillCells() { }
    }
}
