/*
 * Drives the skill tree view for one character. ChangeTree picks a book's graph, subscribes to
 * that book's LearnSkill record and calls Initialize, which gives every node a state (Clicked,
 * CanClick or None) and hands nodes and edges to the view through the public Action callbacks.
 * NodeClick asks for confirmation, then spends points and items, records the node and re-evaluates
 * the other nodes. skillPoint is a local copy of the book's CurrentExp, refreshed by the
 * PropertyChanged handler and lowered by each spending path. CheckNodeCondition holds the
 * learnability rules, and CheckNodeType turns its answer into a state.
 */
using Fenratro.Audio;
using Fenratro.Data;
using Fenratro.Data.Graph;
using Fenratro.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UnityEngine;
namespace Fenratro.UI
{
    /// <summary>
    /// 武功樹控制器
    /// </summary>
    public class WgSkillTreeController : WgTreeController<Data.Graph.SkillNode>
    {
        /// <summary>
        /// Receives the object[] built in Initialize: node, sprite, string[] { NeedExp, bookId },
        /// state, item type, isOrigin.
        /// </summary>
        public Action<object[]> CreateNode;
        /// <summary>
        /// Receives edge id, source position, target position, isOpen and sharesTarget, in that
        /// order.
        /// </summary>
        public Action<object[]> CreateEdge;
        /// <summary>
        /// The int argument is the current skillPoint, so the tip can compare it with the node's
        /// cost.
        /// </summary>
        public Action<RectTransform, SkillNodeItem, Data.Graph.eSkillNodeType, int> ShowSkillTip;
        public Action<RectTransform, string, SkillNodeItem> UpdateTip;
        public Action UpdateTree;
        public Action ClearNode;
        public Action<string> UpdateTitle;
        public Action<int> OnSkillPointChanged;
        public Action<bool> ShowUseNeigongButton;
        public Action<bool, bool> SetUseNiegongButtonState;
        public Action<bool> ShowBookExpertText;
        public Action ShowLearnedEffect;
        public Action<string, List<SkillNodeItem>> PlayAffectedEffect;

        private string bookId;
        /// <summary>
        /// Sum of NeedExp over the pending nodes, built and reset to 0 inside ConfirmClick.
        /// </summary>
        private int usedNodeExp;
        /// <summary>
        /// Cached CurrentExp of the current book; CheckNodeCondition compares costs against this
        /// value, not the record.
        /// </summary>
        private int skillPoint;

        /// <summary>暫存點入的技能，等確認後再一併存到紀錄中</summary>
        private List<SkillNode> tempClickNodes;
        /// <summary>
        /// Record whose PropertyChanged is subscribed, kept so the handler can be removed when the
        /// book changes.
        /// </summary>
        private LearnSkill skillTree;

        /// <summary>
        /// 武功樹控制器
        /// </summary>
        /// <param name="model">角色數據</param>
        public WgSkillTreeController(Character model) : base(model)
        {
            tempClickNodes = new List<SkillNode>();
        }
        /// <summary>
        /// Detaches from the record found by bookId; nothing was attached if no tree was ever
        /// chosen.
        /// </summary>
        ~WgSkillTreeController()
        {
            if (bookId == null) return;
            Model.SkillTree[bookId].PropertyChanged -= LearnSkillPropertyChange;
        }

        /// <summary>
        /// Detaches the handler from the record attached by the last ChangeTree; does nothing
        /// before the first one.
        /// </summary>
        public void Remove()
        {
            if (skillTree == null) return;
            skillTree.PropertyChanged -= LearnSkillPropertyChange;
        }

        public void ChangeTree(SkillTreeItem item)
        {
            UpdateTitle?.Invoke(item?.Name);
            ClearNode?.Invoke();
            // With no item, falls back to the first entry of LearnedSkill and recurses with it; if
            // that lookup fails, only the cleared view and the null title remain.
            if (item == null)
            {
                if (Model.SkillTree.LearnedSkill.HasData())
                {
                    string id = Model.SkillTree.LearnedSkill.First().Key;
                    SkillTreeItem first = Game.Data.Get<SkillTreeItem>(id);
                    if (first != null)
                    {
                        ChangeTree(first);
                    }
                }
                return;
            }
            // The old subscription must go before the new one, or CurrentExp changes in the
            // previous book would repaint this graph.
            if (skillTree != null)
            {
                skillTree.PropertyChanged -= LearnSkillPropertyChange;
            }
            bookId = item.Id;
            Graph = item.SkillTree;
            skillTree = Model.SkillTree[item.Id];
            skillTree.PropertyChanged += LearnSkillPropertyChange;
            UpdateCurrentExp?.Invoke(skillTree.CurrentExp);
            ShowConfirmButton?.Invoke(false);
            // Pending picks belong to the old book and are dropped.
            tempClickNodes.Clear();
            Initialize();
        }

        private void LearnSkillPropertyChange(object sender, PropertyChangedEventArgs e)
        {
            var learnSkill = sender as LearnSkill;
            if (e.PropertyName == nameof(LearnSkill.CurrentExp))
            {
                UpdateCurrentExp?.Invoke(learnSkill.CurrentExp);
                // skillPoint must be updated before the loop because CheckNodeCondition reads it;
                // for example, with CurrentExp 30 a node costing 50 becomes None.
                skillPoint = learnSkill.CurrentExp;
                foreach (var node in Graph.Vertices)
                {
                    // Learned nodes keep their state; only the others are re-evaluated.
                    if (node.CurrentState == eSkillNodeType.Clicked)
                    {
                        continue;
                    }

                    node.CurrentState = CheckNodeCondition(node) ? eSkillNodeType.CanClick : eSkillNodeType.None;
                    NodeClicked?.Invoke(node.Id, node.CurrentState);
                }
            }
        }

        public void SetData(Character data, SkillTreeItem item)
        {
            Model = data;
            ChangeTree(item);
        }

        public override void Initialize()
        {
            // Nothing is drawn when no graph is set or the character has learned no book at all.
            if (Graph == null)
            {
                return;
            }
            if (Model.SkillTree.LearnedSkill.Count == 0)
            {
                return;
            }
            //是否有學
            LearnSkill nowSkill = Model.SkillTree[bookId];

            // 逐一設置節點狀態
            //是否點過堪
            Graph.Vertices.ForEach(node => node.CurrentState = nowSkill.ClickedNodes.Contains(node.Id) ?
                                                                eSkillNodeType.Clicked : eSkillNodeType.None);

            //初始化時設置秘笈累積技能點
            skillPoint = Model.SkillTree[bookId].CurrentExp;

            foreach (var node in Graph.Vertices)
            {
                // Falls back to the default node sprite when the item has no icon.
                Sprite sp = node.Item.Icon ?? Game.Resource.Load<Sprite>("UI/Sprite/SkillTree/Node/SkillNode01.png");

                if (!nowSkill.ClickedNodes.Contains(node.Id))
                {
                    node.CurrentState = CheckNodeType(node);
                }

                // True when the node has no incoming edges; if GetInEdges returns null, the lifted
                // comparison is false.
                bool isOrigin = GetInEdges(node)?.Count <= 0;
                object[] values = new object[] {
                                                node,
                                                sp,
                                                new string [] { node.Item.NeedExp.ToString(),bookId },
                                                node.CurrentState,
                                                node.Item.Type,
                                                isOrigin, };
                CreateNode?.Invoke(values);
            }
            // 處理已解鎖的邊
            foreach (var item in Graph.Edges)
            {
                // An edge shows as open only when both of its ends are learned.
                bool isOpen = item.Target.CurrentState == eSkillNodeType.Clicked
                         && item.Source.CurrentState == eSkillNodeType.Clicked;
                // Set when another edge ends at the same target, e.g. A→C and B→C both get true.
                bool sharesTarget = Graph.Edges.Where(edge => edge.Id != item.Id && edge.Target.Id == item.Target.Id).Count() > 0;
                object[] values = new object[] { item.Id, item.Source.Postion, item.Target.Postion, isOpen, sharesTarget };
                CreateEdge?.Invoke(values);
            }
        }

        public void OnSelectNode(RectTransform transform, SkillNode node, eSkillNodeType eType)
        {
            SkillNodeItem nodeItem = node.Item.GetNodeAfterLua(Model);

            // The passed eType is ignored and recomputed from the record, so the tip always
            // reflects the current rules.
            eType = skillTree.ClickedNodes.Exists(id => id == node.Id)
                    ? eSkillNodeType.Clicked : CheckNodeType(node);

            ShowSkillTip?.Invoke(transform, nodeItem, eType, skillPoint);
        }

        public override void NodeClick(SkillNode node)
        {
            // Only learnable nodes open the dialog; all state changes happen in the confirm
            // callback.
            if (CheckNodeCondition(node))
            {
                string message = Game.Data.Get<StringTableItem>("UISkillNodeClickDialog")?.StringValue;
                message = string.Format(message, node.Item.Name, node.Item.NeedExp);
                Action<bool> close = (confirm) =>
                {
                    if (confirm)
                    {
                        node.CurrentState = eSkillNodeType.Clicked;
                        // The local copy is lowered here, and the record is lowered separately on
                        // the CurrentExp line below.
                        skillPoint -= node.Item.NeedExp;
                        //扣除道具
                        List<Condition> itemConditions = node?.Item?.LearningCondition?.FindAll(c => c.Type == ConditionType.InventoryItem);
                        if (itemConditions != null && itemConditions.Count > 0)
                        {
                            foreach (var condition in itemConditions)
                            {
                                // A failed parse or 0 both remove one item: Value2 "3" removes 3,
                                // and "" removes 1.
                                int.TryParse(condition.Value2, out int itemCount);
                                _ = new Flow.InventoryAction()
                                {
                                    inventoryId = condition.Value1,
                                    count = itemCount == 0 ? 1 : itemCount,
                                    state = Flow.SetFlagAction.Method.Sub
                                }.GetValue();
                            }
                        }

                        UpdateCurrentExp?.Invoke(skillPoint);
                        Model.SkillTree[bookId].CurrentExp -= node.Item.NeedExp;
                        AdjacentUpdata(node);
                        NodeClicked?.Invoke(node.Id, node.CurrentState);
                        Model.SkillTree.LearnSkill(bookId, node.Item.Id);
                        //如果學武功則功夫按鈕亮起
                        if (node.Item.Type == SkillNodeType.Operative)
                        {
                            SetUseNiegongButtonState?.Invoke(true, true);
                        }

                        //更新大師資質
                        int nodeCount = node.Item.Parent.GetNodes().Count();
                        int clickedNodeCount = Model.SkillTree[bookId].ClickedNodes.Count();
                        Model.SkillTree[bookId].IsExpert = nodeCount == clickedNodeCount;
                        
                        ShowBookExpertText?.Invoke(Model.SkillTree[bookId].IsExpert);
                        ShowLearnedEffect?.Invoke();


                        //立即反應升等
                        OnSkillPointChanged?.Invoke(Model.SkillTree.CheckActiveNode(bookId));
                        // The other nodes are re-evaluated because this node is now Clicked and
                        // the points are lower.
                        UpdateLearningCondition();

                        SoundEffect soundEffect = new SoundEffect("LearnSkill");
                        soundEffect.PlayOnce();

                        // Only passive nodes that list affected skills trigger the extra effect.
                        if (node.Item.Type == SkillNodeType.Passive &&
                             node.Item.affectedSkill != null && node.Item.affectedSkill.Count > 0)
                        {
                            PlayAffectedEffect?.Invoke(node.Item.Id, node.Item.affectedSkill);
                        }
                    }
                };
                var box = Game.UI.ShowDialog(string.Empty, message, close, false);
                // The confirm button gets the muted sound; the callback plays the LearnSkill sound
                // itself.
                box.buttonConfirm.ConfrimSoundEffect = new SoundEffect(GameConfig.MuteSoundID);
            }
        }

        /// <summary>
        /// Re-runs CheckNodeType on every unlearned node and reports each new state to the view.
        /// </summary>
        private void UpdateLearningCondition()
        {
            if (Graph == null)
            {
                return;
            }

            foreach (var item in Graph.Vertices)
            {
                if (item.CurrentState != eSkillNodeType.Clicked)
                {
                    item.CurrentState = CheckNodeType(item);
                    NodeClicked?.Invoke(item.Item.Id, item.CurrentState);
                }
            }
        }

        public void ConfirmClick()
        {
            // Commits the pending nodes as one batch: costs 20 and 30 subtract 50 from CurrentExp
            // in a single step.
            if (tempClickNodes.Count <= 0)
            {
                Logger.Log("沒學任何技能");
                return;
            }

            foreach (var item in tempClickNodes)
            {
                Model.SkillTree.LearnSkill(bookId, item.Item.Id);
                usedNodeExp += item.Item.NeedExp;
                Logger.Log("學會技能" + item.Item.Id + ". " + item.Item.Name);
            }

            Model.SkillTree[bookId].CurrentExp -= usedNodeExp;
            Logger.Log("扣除技能點數" + usedNodeExp + "點");

            tempClickNodes.Clear();
            // Reset so the next batch does not add to an old total.
            usedNodeExp = 0;
            ShowConfirmButton?.Invoke(false);

            //立即反應升等
            OnSkillPointChanged?.Invoke(Model.SkillTree.CheckActiveNode(bookId));
        }

        protected override bool CheckNodeCondition(SkillNode node)
        {
            //檢查GetInEdges的SOURCE是否被學習過
            bool result = true;
            // CheckCondition runs on each condition first so IsOK is current before All reads it.
            if (node.Item.LearningCondition != null)
            {
                foreach (var item in node.Item.LearningCondition)
                {
                    item.CheckCondition(Model);
                }
                result = node.Item.LearningCondition.All(cond => cond.IsOK);
            }

            // Structural checks return false at once; a failed learning condition only shows in
            // the final result.
            foreach (var item in GetInEdges(node))
            {
                if (item.Source.CurrentState != eSkillNodeType.Clicked)
                {
                    return false;
                }
            }

            //出現過 || 已選中
            if (Model.SkillTree[bookId].ClickedNodes.Contains(node.Item.Id))
            {
                return false;
            }

            //暫存也有
            if (tempClickNodes.Exists(x => x.Item.Id == node.Item.Id))
            {
                return false;
            }
            //點數
            if (skillPoint < node.Item.NeedExp)
            {
                return false;
            }
            return result;
        }

        protected override eSkillNodeType CheckNodeType(SkillNode node)
        {
            // CanClick exactly when CheckNodeCondition passes, otherwise None.
            if (!CheckNodeCondition(node))
            {
                return eSkillNodeType.None;
            }
            return eSkillNodeType.CanClick;
        }

        /// <summary>
        /// Sets this book as the active neigong only if its data exists, its FirstSkill node is
        /// learned and it isn't already active.
        /// </summary>
        public void UseNeigongClick()
        {
            SkillTreeItem skillItem = Game.Data.Get<SkillTreeItem>(bookId);
            if (skillItem == null)
            {
                return;
            }
            if (!skillTree.ClickedNodes.Exists(id => id == skillItem.FirstSkill.Id))
            {
                return;
            }
            if (Model.CurrentNeiGongID == bookId)
            {
                return;
            }

            Model.CurrentNeiGongID = bookId;

            SetUseNiegongButtonState?.Invoke(false, true);
            //刷新樹
            UpdateTree?.Invoke();
        }

        /// <summary>
        /// Turns all remaining points into character exp through AddExp; with zero or fewer points
        /// it only shows a notice, with no callback.
        /// </summary>
        public void TransferExp()
        {
            string message = string.Empty;
            Action<bool> close = null;
            bool cancel = false;

            if (skillPoint <= 0)
            {
                message = Game.Data.GetString("UISkillTransferNoExp");
                cancel = true;
            }
            else
            {
                //有點數
                message = Game.Data.GetString("UISkillTransferExp");
                message = string.Format(message, skillPoint);
                cancel = false;
                close = (confirm) =>
                {
                    if (confirm)
                    {
                        // Captured before skillPoint is zeroed, so AddExp gets the full amount.
                        int exp = skillPoint;

                        //AddExp
                        Model.AddExp(exp,false,true);
                        skillPoint = 0;
                        UpdateCurrentExp?.Invoke(skillPoint);
                        // The record is set to the zeroed value so that it and the cached copy
                        // agree.
                        Model.SkillTree[bookId].CurrentExp = skillPoint;

                        //更新技能點數顯示
                        OnSkillPointChanged?.Invoke(Model.SkillTree.CheckActiveNode(bookId));

                        UpdateLearningCondition();
                    }
                };
            }
            Game.UI.ShowDialog(string.Empty, message, close, cancel);
        }


        /// <summary>
        /// Only runs while points remain; it re-evaluates unlearned children of pending nodes and
        /// of the record's clicked nodes.
        /// </summary>
        private void ShowCanClick()
        {
            if (skillPoint > 0)
            {
                foreach (var item in tempClickNodes)
                {
                    foreach (var e in GetOutEdges(item))
                    {
                        if (e.Target.CurrentState != eSkillNodeType.Clicked)
                        {
                            e.Target.CurrentState = CheckNodeType(e.Target);
                            NodeClicked?.Invoke(e.Target.Item.Id, e.Target.CurrentState);
                        }
                    }
                }
                //部分功法可以自動學習
                foreach (var nodeId in Model.SkillTree[bookId].ClickedNodes)
                {
                    // Record ids are matched against Item.Id, and ids with no vertex in this graph
                    // are skipped.
                    SkillNode node = Graph.Vertices.Where(x => x.Item.Id == nodeId).FirstOrDefault();
                    if (node != null)
                    {
                        foreach (var e in GetOutEdges(node))
                        {
                            if (e.Target.CurrentState != eSkillNodeType.Clicked)
                            {
                                e.Target.CurrentState = CheckNodeType(e.Target);
                                NodeClicked?.Invoke(e.Target.Item.Id, e.Target.CurrentState);
                            }
                        }
                    }
                }
            }
        }
    }
}
