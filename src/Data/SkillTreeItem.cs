/*
 * Skill tree item that loads its node graph from the resource path "SkillTree/" plus SkillTreeId.
 * The graph is built once play mode parsing finishes, or on first use of FirstSkill or SkillTree
 * when nothing is cached yet. Loading files the nodes by type into _skills, sets this item as each
 * node's parent and picks the root node. Changing SkillTreeId drops the cached graph and empties
 * the lists, so the next access rebuilds them.
 */
using System;
using System.Collections.Generic;
using Fenratro.Data.Converter;
using Fenratro.Data.Graph;
using Fenratro.Resource;
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.Data
{
    public class SkillTreeItem : InventoryItem, ISkillTree, IBaseData
    {
        [FileHelpers.FieldOrder(70)]
        public int MaxExp
        {
            get => _MaxExp;
            set
            {
                if (_MaxExp == value)
                    return;
                _MaxExp = value;
                OnPropertyChanged(nameof(MaxExp));
            }
        }
        /// <summary>
        /// 天賦需要最大值
        /// </summary>
        int _MaxExp;

        [FileHelpers.FieldOrder(80)]
        public string SkillTreeId
        {
            get => _SkillTreeId;
            set
            {
                if (string.Equals(_SkillTreeId, value))
                    return;
                _SkillTreeId = value;
                // Clears the cache so that FirstSkill and SkillTree rebuild for the new id. The
                // lists are cleared instead of replaced, so the dictionary keeps its keys.
                _tree = null;
                _firstSkill = null;
                foreach (var list in _skills.Values)
                    list.Clear();
                OnPropertyChanged(nameof(FirstSkill));
                OnPropertyChanged(nameof(SkillTree));
                OnPropertyChanged(nameof(SkillTreeId));
            }
        }
        /// <summary>
        /// 天賦樹編號
        /// </summary>
        string _SkillTreeId;

        [FileHelpers.FieldOrder(90)]
        public HurtType AttackType
        {
            get => _AttackType;
            set
            {
                if (_AttackType == value)
                    return;
                _AttackType = value;
                OnPropertyChanged(nameof(AttackType));
            }
        }
        HurtType _AttackType;

        /// <summary>
        /// Nodes grouped by type; holds only the four keys added in the constructor, and the
        /// indexer reads them directly.
        /// </summary>
        [FileHelpers.FieldHidden]
        private Dictionary<SkillNodeType, List<SkillNodeItem>> _skills;

        [FileHelpers.FieldOrder(150)
        , FileHelpers.FieldConverter(typeof(StringListConverter))]
        public List<string> CharacterOnlyList
        {
            get => _CharacterOnlyList;
            set
            {
                if (_CharacterOnlyList == value)
                    return;
                _CharacterOnlyList = value;
                OnPropertyChanged(nameof(CharacterOnlyList));
            }
        }

        List<string> _CharacterOnlyList;

        [FileHelpers.FieldHidden]
        public List<SkillNodeItem> this[SkillNodeType index] => _skills[index];

        [FileHelpers.FieldHidden]
        private SkillNodeItem _firstSkill;

        [FileHelpers.FieldHidden]
        public SkillNodeItem FirstSkill
        {
            get
            {
                // A load that returned null leaves _tree null, so every later access tries to load
                // again.
                if (_tree == null)
                    CreateSkillTree(Game.Data);
                return _firstSkill;
            }
        }

        [FileHelpers.FieldHidden]
        GameBidirectionalTree<SkillNode> _tree;

        [FileHelpers.FieldHidden]
        public GameBidirectionalTree<SkillNode> SkillTree
        {
            get
            {
                if (_tree == null)
                    CreateSkillTree(Game.Data);
                return _tree;
            }
        }

        /// <summary>
        /// Yields nothing when no tree could be loaded.
        /// </summary>
        public IEnumerable<SkillNodeItem> GetNodes()
        {
            var tree = SkillTree;
            if (tree == null)
                yield break;
            foreach (var item in tree.Vertices)
                yield return item.Item;
        }

        private void CreateSkillTree(IDataProvider data)
        {
            var settings = new SkillTreeSerializerSettings(data);

            _tree = GameBidirectionalTree<SkillNode>.Load("SkillTree/" + SkillTreeId, settings);
            if (_tree != null)
                foreach (SkillNode node in _tree.Vertices)
                {
                    // A vertex with no incoming edge is the root; if several exist, the last one
                    // visited wins.
                    if (_tree.InDegree(node) == 0)
                        _firstSkill = node.Item;

                    if (node.Item != null)
                    {
                        node.Item.Parent = this;
                        // The check by Id keeps a node from being listed twice when the lists were
                        // not cleared before a rebuild.
                        if(_skills[node.Item.Type].FindIndex(s=>s.Id.Equals(node.Item.Id))==-1)
                            _skills[node.Item.Type].Add(node.Item);
                    }
                }
        }

        public override void OnAfterItemParse(IResourceProvider res, IDataProvider data)
        {
            // Outside play mode no tree is built here, which leaves it to the lazy getters.
            if (!Application.isPlaying)
                return;
            base.OnAfterItemParse(res, data);
            CreateSkillTree(data);
        }

        public SkillTreeItem()
        {
            _skills = new Dictionary<SkillNodeType, List<SkillNodeItem>>
            {
                { SkillNodeType.Active, new List<SkillNodeItem>()},
                { SkillNodeType.Passive, new List<SkillNodeItem>()},
                { SkillNodeType.Operative, new List<SkillNodeItem>()},
                {SkillNodeType.PropertyAdd,new List<SkillNodeItem>()}
            };
        }
    }
}
