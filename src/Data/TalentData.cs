/*
 * Tracks which talent-tree nodes a character has learned and the talent values those nodes grant.
 * Learned node ids are kept in ClickedNodes, whose first digit marks the tree's TalentType. Trees
 * are loaded from Talent/<type>_TalentTree on every query, and IsTreeNodeAllLearned compares the
 * count of learned ids for a type with the tree's vertex count. AutoLearnNode searches one tree
 * breadth-first from its start node and learns one node per call. It applies that node's talent
 * values and stat bonuses, and also the linked node when the learned node opens another tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenratro.Data.Converter;
using Fenratro.Data.Graph;
using Fenratro.Utility;
using Newtonsoft.Json;
using Random = UnityEngine.Random;

namespace Fenratro.Data
{
    public class TalentData : ITalnetRadar
    {
        public List<string> ClickedNodes { get; set; } = new List<string>();

        /// <summary>
        /// Invoked with the id of each newly learned node, including a linked node from another
        /// tree; it is not saved.
        /// </summary>
        [JsonIgnore] public System.Action<string> TalentLearned;

        public int NewPoint { get; set; }

        [JsonIgnore]
        public int Max { get; private set; } = 140;

        /// <summary>
        /// Not written to JSON, unlike ClickedNodes and NewPoint.
        /// </summary>
        [JsonIgnore] public EnumDictionary<TalentProperty, int> Values { get; private set; }

        public TalentData()
        {
            Values = new EnumDictionary<TalentProperty, int>(true);
        }

        public void AddValue(TalentProperty item, int value)
        {
            // Only the upper side is clamped: a value of 130 plus 25 ends at 140.
            Values[item] += value;
            if (Values[item] > Max)
            {
                Values[item] = Max;
            }
        }

        public void AddValues(Dictionary<TalentProperty, int> values)
        {
            values.ForEach(item => { AddValue(item.Key, item.Value); });
        }

        public bool IsTreeNodeAllLearned(TalentType type)
        {
            var path = "Talent/" + type + "_TalentTree";
            var settings = new TalentTreeSerializerSettings(Game.Data);
            // The tree is loaded fresh on each call, and the result is true only when the counts
            // are exactly equal.
            var tree = GameBidirectionalTree<TalentNode>.Load(path, settings);
            var treeCount = tree.Vertices.Count();
            return GetNodeCount(type) == treeCount;
        }

        public int GetNodeCount(TalentType type)
        {
            if (!ClickedNodes.HasData()) return 0;
            // A node counts for a type when the first character of its id equals the type's
            // numeric value. With type value 2, "2031" counts and "3012" does not.
            return ClickedNodes.CountIf(id => id.Substring(0, 1).Equals(((int) type).ToString()));
        }

        /// <summary>
        /// 根據角色自動學感悟
        /// </summary>
        /// <param name="character">角色</param>
        /// <param name="type">感悟類型</param>
        public void AutoLearnNode(Character character, TalentType type)
        {
            var path = "Talent/" + type + "_TalentTree";
            var settings = new TalentTreeSerializerSettings(Game.Data);
            var Graph = GameBidirectionalTree<TalentNode>.Load(path, settings);
            //基礎版本
            Func<TalentNode, bool> tryLearn = talentNode =>
            {
                // A node already in ClickedNodes is not learned again; returning false lets the
                // search move on to its neighbours.
                if (ClickedNodes.Exists(id => id == talentNode.Item.Id)) return false;

                talentNode.CurrentState = eSkillNodeType.Clicked;
                ClickedNodes.Add(talentNode.Item.Id);
                if (talentNode.Item.Values.HasData())
                {
                    AddValues(talentNode.Item.Values);
                }

                if (talentNode.Item.PropertyValues.HasData())
                {
                    character.PropertiesAdd(talentNode.Item.PropertyValues, true);
                }

                TalentLearned?.Invoke(talentNode.Item.Id);
                // NewPoint drops by one for each node learned here; a linked node from another
                // tree costs nothing.
                NewPoint--;
                //是否連接到另外一個樹
                if (!talentNode.Item.OpenNextId.IsNullOrEmpty())
                {
                    // The first digit of OpenNextId names the tree that holds the linked node.
                    // That tree is loaded, and the matching node is recorded and applied, but its
                    // CurrentState is not set.
                    var typeNext = (TalentType) int.Parse(talentNode.Item.OpenNextId.Substring(0, 1));
                    var pathNext = "Talent/" + typeNext + "_TalentTree";
                    var settingsNext = new TalentTreeSerializerSettings(Game.Data);
                    var talentNodeNext = GameBidirectionalTree<TalentNode>
                        .Load(pathNext, settingsNext)
                        .Vertices.Where(n => n.Item.Id == talentNode.Item.OpenNextId)
                        .FirstOrDefault();
                    if (talentNodeNext != null && !ClickedNodes.Contains(talentNodeNext.Item.Id))
                    {
                        ClickedNodes.Add(talentNodeNext.Item.Id);
                        if (talentNodeNext.Item.Values.HasData())
                        {
                            AddValues(talentNodeNext.Item.Values);
                        }

                        if (talentNodeNext.Item.PropertyValues.HasData())
                        {
                            character.PropertiesAdd(talentNodeNext.Item.PropertyValues, true);
                        }

                        TalentLearned?.Invoke(talentNodeNext.Item.Id);
                    }
                }

                return true;
            };
            //取得所有子節點(可以連接的)
            Func<TalentNode, List<TalentNode>> childF = source =>
            {
                var edges = Graph.OutEdges(source).ToList();
                // Returns null rather than an empty list when there are no edges, which is why the
                // search checks the result for null.
                if (edges.HasData() == false) return null;
                var result = new List<TalentNode>();
                foreach (var edge in edges)
                {
                    result.Add(edge.Target);
                }

                return result;
            };
            //取得所有父節點
            Func<TalentNode, List<TalentNode>> parentF = target =>
            {
                var edges = Graph.InEdges(target).ToList();
                if (edges.HasData() == false) return null;
                var result = new List<TalentNode>();
                foreach (var edge in edges)
                {
                    result.Add(edge.Source);
                }

                return result;
            };
            //找到起點
            var start = Graph.Vertices.Where(node => node.IsStart).FirstOrDefault();
            // Without a node marked IsStart, nothing is learned; the logged error names the
            // character and the tree type.
            if (start == null)
            {
                Logger.LogError(character.Id + "的" + type + "感悟樹找不到起點");
                return;
            }

            // Ids of nodes already dequeued. A neighbour is queued only if its id is not here, so
            // the search does not return to visited nodes, though one node can be queued twice
            // before its first turn.
            var records = new List<string>();
            //起點
            var Queue = new Queue<TalentNode>();
            Queue.Enqueue(start);
            var learned = false;
            // Searches breadth-first over both outgoing and incoming edges. The first node
            // tryLearn accepts ends the call, so one node is learned per call. An empty queue
            // means every reachable node was already learned.
            while (learned == false)
            {
                if (Queue.Count <= 0)
                {
                    Logger.LogError(character.Id + "找不到下一個感悟點了");
                    return;
                }

                var item = Queue.Dequeue();
                records.Add(item.Item.Id);

                if (tryLearn(item))
                {
                    learned = true;
                    return;
                }

                var children = childF(item);
                if (children != null)
                    foreach (var child in children)
                    {
                        if (!records.Exists(id => id == child.Item.Id))
                        {
                            Queue.Enqueue(child);
                        }
                    }

                var parents = parentF(item);
                if (parents != null)
                    foreach (var p in parents)
                    {
                        if (!records.Exists(id => id == p.Item.Id))
                        {
                            Queue.Enqueue(p);
                        }
                    }
            }
        }
    }
}
