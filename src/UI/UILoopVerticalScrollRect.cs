using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.ComponentModel;
using System.Threading.Tasks;
using Artemis;
using Artemis.Blackboard;
using Fenratro.Data;
using Fenratro.Data.Graph;
using Fenratro.Battle;
using Fenratro.Resource;
using Fenratro.Utility;
using Fenratro.Features;
using Fenratro.Flow;
using Fenratro.FlowScript;
using Fenratro.Events;
using Fenratro.FSM.Main;
using Fenratro.FSM.Player;
using Fenratro.UI;
using Fenratro.Platform;
using Fenratro.Audio;
using Fenratro.GameInput;
using Fenratro.Flow.Battle;
using Ninject;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Fenratro.UI
{
    public partial class UILoopVerticalScrollRect : UnityEngine.MonoBehaviour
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
