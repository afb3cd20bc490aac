using System;
using System.Collections.Generic;
using Fenratro.Data;
using Fenratro.Data.Graph;

namespace Fenratro.UI
{
    public class WgTreeController<T> : Controller<Fenratro.Data.Character> where T : BaseNode
    {
        protected virtual bool CheckNodeCondition(T node) { return default; }
        protected virtual eSkillNodeType CheckNodeType(T node) { return default; }
        public virtual void Initialize() { }
        public virtual void NodeClick(T node) { }
        public WgTreeController(Character model) : base(model) { }
        protected GameBidirectionalTree<T> Graph { get; set; }
        public Action<string, eSkillNodeType> NodeClicked;
        public Action<int> UpdateCurrentExp;
        public Action<bool> ShowConfirmButton;
        protected List<TreeEdge<T>> GetInEdges(T node) { return default; }
        protected List<TreeEdge<T>> GetOutEdges(T node) { return default; }
        protected void AdjacentUpdata(T node) { }
    }
}
