using System;
using System.Collections.Generic;
using System.Linq;
using Fenratro.Data;
using Fenratro.Data.Graph;
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// 樹狀界面控制器：節點狀態與節點、邊的界面
    /// </summary>
    public class WgTreeController<T> : Controller<Fenratro.Data.Character> where T : BaseNode
    {
        public Action<string, eSkillNodeType> NodeClicked;
        public Action<int> UpdateCurrentExp;
        public Action<bool> ShowConfirmButton;
        public Action<RectTransform, T, eSkillNodeType> NodeSelected;

        private readonly Dictionary<string, WgTreeNode> nodeWidgets = new Dictionary<string, WgTreeNode>();
        private readonly Dictionary<string, (TreeEdge<T> edge, WgTreeEdge widget)> edgeWidgets = new Dictionary<string, (TreeEdge<T>, WgTreeEdge)>();

        public WgTreeController(Character model) : base(model)
        {
            // 綁定的節點界面跟著每次狀態變化
            NodeClicked = ShowNodeState;
        }

        public GameBidirectionalTree<T> Graph { get; set; }

        public virtual void Initialize()
        {
            if (Graph == null)
            {
                return;
            }
            foreach (var node in Graph.Vertices)
            {
                if (node.CurrentState != eSkillNodeType.Clicked)
                {
                    node.CurrentState = CheckNodeType(node);
                }
                NodeClicked?.Invoke(node.Id, node.CurrentState);
            }
        }

        public virtual void NodeClick(T node)
        {
            if (!CheckNodeCondition(node))
            {
                return;
            }
            node.CurrentState = eSkillNodeType.Clicked;
            AdjacentUpdata(node);
            NodeClicked?.Invoke(node.Id, node.CurrentState);
        }

        /// <summary>前置節點都已學會</summary>
        protected virtual bool CheckNodeCondition(T node)
        {
            return node.CurrentState != eSkillNodeType.Clicked
                   && GetInEdges(node).All(edge => edge.Source.CurrentState == eSkillNodeType.Clicked);
        }

        protected virtual eSkillNodeType CheckNodeType(T node)
        {
            return CheckNodeCondition(node) ? eSkillNodeType.CanClick : eSkillNodeType.None;
        }

        protected List<TreeEdge<T>> GetInEdges(T node)
        {
            return Graph?.InEdges(node)?.ToList() ?? new List<TreeEdge<T>>();
        }

        protected List<TreeEdge<T>> GetOutEdges(T node)
        {
            return Graph?.OutEdges(node)?.ToList() ?? new List<TreeEdge<T>>();
        }

        /// <summary>節點學會後更新其後的節點</summary>
        protected void AdjacentUpdata(T node)
        {
            foreach (var edge in GetOutEdges(node))
            {
                if (edge.Target.CurrentState != eSkillNodeType.Clicked)
                {
                    edge.Target.CurrentState = CheckNodeType(edge.Target);
                    NodeClicked?.Invoke(edge.Target.Id, edge.Target.CurrentState);
                }
            }
        }

        /// <summary>節點的界面：顯示狀態，確認即點選，選取即通知 NodeSelected</summary>
        public void SetNodeWidget(T node, WgTreeNode widget)
        {
            nodeWidgets[node.Id] = widget;
            widget.ChangeImage(node.CurrentState);
            widget.Confrim.DownEvent.AddListener(() => NodeClick(node));
            widget.SelectEvent.AddListener(() => NodeSelected?.Invoke(widget.transform as RectTransform, node, node.CurrentState));
        }

        /// <summary>邊的界面：兩端都學會時打開</summary>
        public void SetEdgeWidget(string edgeId, WgTreeEdge widget)
        {
            TreeEdge<T> edge = Graph?.Edges.FirstOrDefault(e => e.Id == edgeId);
            if (edge == null)
            {
                Logger.LogError($"找不到邊 {edgeId}");
                return;
            }
            edgeWidgets[edgeId] = (edge, widget);
            widget.ChangeOpen(IsOpen(edge));
        }

        public void ClearWidgets()
        {
            nodeWidgets.Clear();
            edgeWidgets.Clear();
        }

        public void ShowNodeState(string id, eSkillNodeType state)
        {
            if (id != null && nodeWidgets.TryGetValue(id, out WgTreeNode widget) && widget != null)
            {
                widget.ChangeImage(state);
            }
            foreach (var (edge, edgeWidget) in edgeWidgets.Values)
            {
                if (edgeWidget != null && (edge.Source?.Id == id || edge.Target?.Id == id))
                {
                    edgeWidget.ChangeOpen(IsOpen(edge));
                }
            }
        }

        private static bool IsOpen(TreeEdge<T> edge)
        {
            return edge.Source?.CurrentState == eSkillNodeType.Clicked && edge.Target?.CurrentState == eSkillNodeType.Clicked;
        }
    }
}
