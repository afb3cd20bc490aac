using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Fenratro.UI
{
    /// <summary>
    /// A vertical grid of totalCount entries drawn with a page of recycled cells (lineCount per line, pageLines
    /// lines). The cells are the UIScrollCellBase children of content, made from cellPrefab when more are needed.
    /// Each refill asks OnUpdateCell to fill every visible cell; SelectCell/ClickCell/DeselectCell and the drag
    /// calls are the player's pointer or pad input on a cell.
    /// </summary>
    public class UILoopVerticalScrollRect : MonoBehaviour
    {
        [SerializeField] UIScrollCellBase cellPrefab = null;
        [SerializeField] Transform content = null;
        [SerializeField] int lineCount = 5;
        [SerializeField] int pageLines = 4;

        readonly List<UIScrollCellBase> cells = new List<UIScrollCellBase>();
        int firstIndex;

        public event Action<UIScrollCellBase, int> OnUpdateCell;
        public event Action<UIScrollCellBase, int> OnSelectCell;
        public event Action<UIScrollCellBase, int> OnBeginDragCell;
        public event Action<UIScrollCellBase, int> OnDragCell;
        public event Action<UIScrollCellBase, int> OnEndDragCell;
        public event Action OnDeselectCell;
        public event Action<int> OnClickCell;
        public event Action OnCellCountChange;

        public int totalCount { get; set; }
        public int OnePageCount => OneLineCount * Math.Max(1, pageLines);
        public int OneLineCount => Math.Max(1, lineCount);

        /// <summary>The cells now showing entries, in index order.</summary>
        public IReadOnlyList<UIScrollCellBase> Cells => cells.FindAll(c => c.Index >= 0);

        public void OnScroll(PointerEventData eventData)
        {
            int lines = eventData.scrollDelta.y > 0 ? -1 : eventData.scrollDelta.y < 0 ? 1 : 0;
            int last = Math.Max(0, (totalCount - 1) / OneLineCount - Math.Max(1, pageLines) + 1) * OneLineCount;
            int next = Mathf.Clamp(firstIndex + lines * OneLineCount, 0, last);
            if (next != firstIndex)
                RefillCells(next);
        }

        public void RefillCells()
        {
            RefillCells(0);
        }

        void RefillCells(int first)
        {
            firstIndex = first;
            Transform parent = content ? content : transform;
            if (cells.Count == 0)
                cells.AddRange(parent.GetComponentsInChildren<UIScrollCellBase>(true));
            int visible = Math.Min(OnePageCount, Math.Max(0, totalCount - first));
            while (cells.Count < visible && cellPrefab)
                cells.Add(Instantiate(cellPrefab, parent));

            int oldCount = Cells.Count;
            for (int i = 0; i < cells.Count; i++)
            {
                UIScrollCellBase cell = cells[i];
                cell.Owner = this;
                if (i < visible)
                {
                    cell.Index = first + i;
                    cell.gameObject.SetActive(true);
                    OnUpdateCell?.Invoke(cell, cell.Index);
                }
                else if (cell.Index >= 0)
                {
                    cell.Index = -1;
                    cell.ScrollCellReturn();
                    cell.gameObject.SetActive(false);
                }
            }
            if (oldCount != visible)
                OnCellCountChange?.Invoke();
        }

        UIScrollCellBase CellOf(int index)
        {
            return cells.Find(c => c.Index == index && index >= 0);
        }

        public void SelectCell(int index)
        {
            UIScrollCellBase cell = CellOf(index);
            if (cell == null)
                return;
            GetComponentInParent<UIBlock>()?.InputSelectable?.SetCurrent(cell.gameObject);
            OnSelectCell?.Invoke(cell, index);
        }

        public void DeselectCell()
        {
            OnDeselectCell?.Invoke();
        }

        public void ClickCell(int index)
        {
            if (CellOf(index) != null)
                OnClickCell?.Invoke(index);
        }

        public void BeginDragCell(int index)
        {
            RaiseOnCell(OnBeginDragCell, index);
        }

        public void DragCell(int index)
        {
            RaiseOnCell(OnDragCell, index);
        }

        public void EndDragCell(int index)
        {
            RaiseOnCell(OnEndDragCell, index);
        }

        void RaiseOnCell(Action<UIScrollCellBase, int> handler, int index)
        {
            UIScrollCellBase cell = CellOf(index);
            if (cell != null)
                handler?.Invoke(cell, index);
        }
    }
}
