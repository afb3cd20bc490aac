/*
 * Holds one skill's settings read from a data table, with a change notification on each property
 * write, and links them to other game data after parsing. OnAfterItemParse keeps the data provider
 * and turns stored ids into objects: learning-condition targets, the attack formula, the script
 * text and the icon sprite. AddBuffer needs that kept provider. RemoveBuffer and ChangeSelector
 * edit a node in place. Clone copies the node with its own buffer list. GetNodeAfterLua clones the
 * node, wraps the clone in a battle buffer on a temporary unit and raises BeginBattle. Whatever
 * that event does to the node it was handed lands on the clone, not the original.
 */
using Artemis;
using Fenratro.Battle;
using Fenratro.Resource;
using Fenratro.Utility;
using MoonSharp.Interpreter;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fenratro.Data
{
    /// <summary>
    /// MoonSharpUserData lets MoonSharp Lua scripts reach this type's public members.
    /// </summary>
    [MoonSharpUserData]
    public class SkillNodeItem : Item, ISkillNode, IBaseData, IAfterItemParse, ILuaScript, ICloneable
    {
        private string _name;
        [FileHelpers.FieldOrder(10)]
        [Flow.Segment("共通")]
        [DisplayName("名稱")]
        public string Name
        {
            get { return _name; }
            set
            {
                // An equal value returns early, so OnPropertyChanged fires only on a real change.
                // Every property setter below uses the same guard.
                if (string.Equals(_name, value))
                    return;
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        private string _description;
        [DisplayName("描述")]
        [FileHelpers.FieldOrder(11)]
        public string Description
        {
            get { return _description; }
            set
            {
                if (string.Equals(_description, value))
                    return;
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Starts at 1, while the other numeric settings start at zero.
        /// </summary>
        private int _needExp = 1;
        [DisplayName("所需經驗")]
        [FileHelpers.FieldOrder(12)]
        public int NeedExp
        {
            get { return _needExp; }
            set
            {
                if (_needExp == value)
                    return;
                _needExp = value;
                OnPropertyChanged("NeedExp");
            }
        }

        private string _iconName;
        [FileHelpers.FieldOrder(13)]
        [DisplayName("圖片名稱")]
        public string IconName
        {
            get { return _iconName; }
            set
            {
                if (string.Equals(_iconName, value))
                    return;
                _iconName = value;
                OnPropertyChanged("IconName");
            }
        }

        /// <summary>
        /// Read as JSON through the converter. Null and empty lists are both treated as "no
        /// conditions" by OnAfterItemParse and GetLearn.
        /// </summary>
        [Flow.Comment(@"人物數值 (武功 數值)
擁有的天賦點 (天賦, 0, 天賦點ID)")]
        [FileHelpers.FieldConverter(typeof(JsonConverter<List<Condition>>))]
        [FileHelpers.FieldOrder(14)]
        [DisplayName("學習條件")]
        public List<Condition> LearningCondition;

        private SkillNodeType _type;
        [DisplayName("技能類型")]
        [FileHelpers.FieldOrder(15)]
        public SkillNodeType Type
        {
            get { return _type; }
            set
            {
                if (_type == value)
                    return;
                _type = value;
                OnPropertyChanged("Type");
            }
        }

        /// <summary>
        /// The converter reads the column as a dictionary keyed by CharacterProperty with int
        /// values.
        /// </summary>
        [FileHelpers.FieldConverter(typeof(EnumIntDictionaryConverter<CharacterProperty>))]
        [FileHelpers.FieldOrder(16)]
        [DisplayName("升級時所要加的數值")]
        public Dictionary<CharacterProperty, int> PropertyAddValue;

        private float _pushDistance;
        [DisplayName("擊退距離")]
        [FileHelpers.FieldOrder(20)]
        [Flow.Segment("主動技")]
        public float PushDistance
        {
            get { return _pushDistance; }
            set
            {
                if (_pushDistance == value)
                    return;
                _pushDistance = value;
                OnPropertyChanged("PushDistance");
            }
        }

        private string _animationName;
        [FileHelpers.FieldOrder(21)]
        [DisplayName("動畫名稱")]
        public string AnimationName
        {
            get { return _animationName; }
            set
            {
                if (string.Equals(_animationName, value))
                    return;
                _animationName = value;
                OnPropertyChanged("AnimationName");
            }
        }

        private int _actionPointCost;
        [DisplayName("消耗 AP")]
        [FileHelpers.FieldOrder(22)]
        public int ActionPointCost
        {
            get { return _actionPointCost; }
            set
            {
                if (_actionPointCost == value)
                    return;
                _actionPointCost = value;
                OnPropertyChanged("ActionPointCost");
            }
        }

        private int _manaCost;
        [DisplayName("消耗內力")]
        [FileHelpers.FieldOrder(23)]
        public int ManaCost
        {
            get { return _manaCost; }
            set
            {
                if (_manaCost == value)
                    return;
                _manaCost = value;
                OnPropertyChanged("ManaCost");
            }
        }

        /// <summary>
        /// Initial value is Affected.Enemy rather than the enum's default.
        /// </summary>
        private Affected _affectedType = 
            Affected.Enemy;
        [FileHelpers.FieldOrder(24)]
        [DisplayName("影響單位")]
        public Affected AffectedType
        {
            get { return _affectedType; }
            set
            {
                if (_affectedType == value)
                    return;
                _affectedType = value;
                OnPropertyChanged("AffectedType");
            }
        }

        private UnitSelector _selector;
        [FileHelpers.FieldOrder(25)]
        [DisplayName("傷害範圍")]
        [FileHelpers.FieldConverter(typeof(SelectorConverter))]
        public UnitSelector Selector
        {
            get { return _selector; }
            set
            {
                if (_selector == value)
                    return;
                _selector = value;
                // Range is computed from Selector.Range, so a new selector also reports Range as
                // changed.
                OnPropertyChanged("Range");
                OnPropertyChanged("Selector");
            }
        }

        /// <summary>
        /// Only this id is stored in the table. OnAfterItemParse resolves it into AttackFormula.
        /// </summary>
        private string _attackFormulaId;
        [FileHelpers.FieldOrder(26)]
        [DisplayName("傷害公式 ID")]
        public string AttackFormulaId
        {
            get { return _attackFormulaId; }
            set
            {
                if (string.Equals(_attackFormulaId, value))
                    return;
                _attackFormulaId = value;
                OnPropertyChanged("AttackFormulaId");
            }
        }

        private FormulaItem _attackFormula;
        [FileHelpers.FieldHidden]
        [Flow.Filter]
        public FormulaItem AttackFormula
        {
            get { return _attackFormula; }
            set
            {
                if (_attackFormula == value)
                    return;
                _attackFormula = value;
                OnPropertyChanged("AttackFormula");
            }
        }

        private AggroType _aggroTarget;
        [FileHelpers.FieldOrder(27)]
        [DisplayName("仇恨作用目標")]
        public AggroType AggroTarget
        {
            get { return _aggroTarget; }
            set
            {
                if (_aggroTarget == value)
                    return;
                _aggroTarget = value;
                OnPropertyChanged("AggroTarget");
            }
        }

        private int _aggroValue;
        [DisplayName("仇恨值")]
        [FileHelpers.FieldOrder(28)]
        public int AggroValue
        {
            get { return _aggroValue; }
            set
            {
                if (_aggroValue == value)
                    return;
                _aggroValue = value;
                OnPropertyChanged("AggroValue");
            }
        }

        /// <summary>
        /// The LinkTo name matches the hidden buffer field below.
        /// </summary>
        [FileHelpers.FieldOrder(29)]
        [DisplayName("狀態效果")]
        [LinkTo("buffer")]
        public string AttackBufferId;

        /// <summary>
        /// The field and the Buffer property share one list. AddBuffer, RemoveBuffer and Clone
        /// write the field directly, so those changes raise no "Buffer" notification.
        /// </summary>
        [Flow.Filter]
        [FileHelpers.FieldHidden]
        public List<BufferItem> buffer;

        [Flow.Filter]
        [FileHelpers.FieldHidden]
        public List<BufferItem> Buffer
        {
            get { return buffer; }
            set
            {
                if (buffer == value)
                    return;
                buffer = value;
                OnPropertyChanged("Buffer");
            }
        }

        private bool _isCounter;
        [DisplayName("是反擊")]
        [FileHelpers.FieldConverter(typeof(IgnoreCastBoolConverter))]
        [FileHelpers.FieldOrder(30)]
        public bool IsCounter
        {
            get { return _isCounter; }
            set
            {
                if (_isCounter == value)
                    return;
                _isCounter = value;
                OnPropertyChanged("IsCounter");
            }
        }

        private int _basicAttack;
        [FileHelpers.FieldOrder(31)]
        [DisplayName("基礎傷害")]
        public int BasicAttack
        {
            get { return _basicAttack; }
            set
            {
                if (_basicAttack == value)
                    return;
                _basicAttack = value;
                OnPropertyChanged("BasicAttack");
            }
        }

        private HurtType _hurtType;
        [DisplayName("傷害類型")]
        [FileHelpers.FieldOrder(35)]
        public HurtType HurtType
        {
            get { return _hurtType; }
            set
            {
                if (_hurtType == value)
                    return;
                _hurtType = value;
                OnPropertyChanged("HurtType");
            }
        }

        /// <summary>
        /// Picks which script OnAfterItemParse loads. Empty means the script named by Id, "0" means
        /// none, and any other value is used as the script id.
        /// </summary>
        [FileHelpers.FieldOrder(40)]
        [DisplayName("強化檔案")]
        public string luaFileId;

        private string _luaCode;
        [Flow.Filter]
        [FileHelpers.FieldHidden]
        public string LuaCode
        {
            get { return _luaCode; }
            // The protected setter is used by OnAfterItemParse with the loaded text and by Clone.
            protected set
            {
                if (string.Equals(_luaCode, value))
                    return;
                _luaCode = value;
                OnPropertyChanged("LuaCode");
            }
        }

        [Flow.Filter]
        [FileHelpers.FieldHidden]
        private Dictionary<string, object> eventValue;

        private List<string> _luaArgs = new List<string>();
        [Flow.Filter]
        [FileHelpers.FieldHidden]
        public List<string> LuaArgs
        {
            get { return _luaArgs; }
            private set
            {
                if (_luaArgs == value)
                    return;
                _luaArgs = value;
                OnPropertyChanged("LuaArgs");
            }
        }

        [Flow.Filter]
        [FileHelpers.FieldHidden]
        public float Range
        {
            // Reads through Selector, so Selector must be set before Range is read.
            get { return Selector.Range; }
        }

        public T GetEventValue<T>(string propName)
        {
            return default(T);
        }

        /// <summary>
        /// The LinkTo name matches the affectedSkill list below.
        /// </summary>
        [FileHelpers.FieldOrder(50)]
        [DisplayName("影響招式(被動技才要填)")]
        [LinkTo("affectedSkill")]
        public string AffectedSkill;

        [Flow.Filter]
        [FileHelpers.FieldHidden]
        public List<SkillNodeItem> affectedSkill;

        private SkillTreeItem _parent;
        [FileHelpers.FieldHidden]
        [Flow.Filter]
        [DisplayName("隸屬於哪本書")]
        public SkillTreeItem Parent
        {
            get { return _parent; }
            set
            {
                if (_parent == value)
                    return;
                _parent = value;
                OnPropertyChanged("Parent");
            }
        }

        private Sprite _icon;
        [FileHelpers.FieldHidden]
        [Flow.Filter]
        public Sprite Icon
        {
            get { return _icon; }
            private set
            {
                if (ReferenceEquals(_icon, value))
                    return;
                _icon = value;
                OnPropertyChanged("Icon");
            }
        }

        /// <summary>
        /// Set by OnAfterItemParse and copied by Clone. AddBuffer looks buffers up through it.
        /// </summary>
        [FileHelpers.FieldHidden]
        [Flow.Filter]
        protected IDataProvider data;
        [Flow.Filter]
        [FileHelpers.FieldHidden]
        public BufferOrder Order
        {
            // Always BufferOrder.Zero.
            get { return BufferOrder.Zero; }
        }

        public void OnAfterItemParse(IResourceProvider res, IDataProvider data)
        {
            // Kept so that later AddBuffer calls can resolve buffer ids.
            this.data = data;

            if (LearningCondition != null && LearningCondition.Count > 0)
            {
                foreach (var c in LearningCondition)
                {
                    // Talent conditions look up their item by Value2, inventory conditions by
                    // Value1. Conditions of any other type are left without an item.
                    if (c.Type == ConditionType.Talent)
                    {
                        var talent = data.Get<TalentItem>(c.Value2);
                        c.SetItem(talent);
                    }
                    if (c.Type == ConditionType.InventoryItem)
                    {
                        var item = data.Get<InventoryItem>(c.Value1);
                        c.SetItem(item);
                    }
                }
            }

            // With an empty id, AttackFormula is left as it was.
            if (!AttackFormulaId.IsNullOrEmpty())
            {
                AttackFormula = data.Get<FormulaItem>(AttackFormulaId);
            }

            // Example with Id "A1": an empty luaFileId loads SkillScriptPath + "A1.txt", and "B2"
            // loads "B2.txt". With "0", scriptId stays empty, nothing is loaded and LuaCode keeps
            // its value.
            var scriptId = string.Empty;
            if (luaFileId.IsNullOrEmpty()) {
                scriptId = Id;
            }
            else if (!luaFileId.Equals("0")) {
                scriptId = luaFileId;
            }
            if (!scriptId.IsNullOrEmpty())
            {
                LuaCode = res.LoadString(GameConfig.SkillScriptPath + scriptId + ".txt");
            }
            // IconName is inserted into the SkillIconPath format string to build the sprite path.
            if (!IconName.IsNullOrEmpty())
            {
                Icon = res.Load<Sprite>(string.Format(GameConfig.SkillIconPath, IconName));
            }           
        }

        /// <summary>
        /// CopyMemberTo fills the clone first. Icon, Id, LuaCode and data are then set by hand, as
        /// they have restricted setters or are protected.
        /// </summary>
        public object Clone()
        {
            SkillNodeItem clone = new SkillNodeItem();
            this.CopyMemberTo(clone);
            clone.Icon = this.Icon;
            clone.Id = this.Id;
            clone.LuaCode = this.LuaCode;
            // The clone gets a new list holding the same BufferItem objects, so adding or removing
            // buffers on the clone leaves this node's list unchanged. With no buffer data this
            // step is skipped.
            if (buffer.HasData())
            {
                clone.buffer = new List<BufferItem>(this.buffer);
            }
            clone.data = this.data;
            return clone;
        }

        /// <summary>
        /// Returns a new list every time, never null. It is empty when there are no conditions or
        /// none of the given type.
        /// </summary>
        public List<Condition> GetLearn(ConditionType type)
        {
            var result = new List<Condition>();
            if (LearningCondition != null && LearningCondition.Count > 0)
            {
                foreach (var item in LearningCondition.Where(condition => condition.Type.Equals(type)).ToList())
                {
                    result.Add(item);
                }
            }
            return result;
        }

        public bool HasBuffer()
        {
            return Buffer != null && Buffer.Count > 0;
        }

        /// <summary>
        /// Returns Name as is, so it may be null when no name was set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// An empty id is logged and ignored. Otherwise the id is resolved through data, which must
        /// already be set by OnAfterItemParse or Clone. An id that resolves to null is skipped, as
        /// is one whose Id is already in the list. Example: with a list holding "X", AddBuffer("X")
        /// changes nothing and AddBuffer("Y") appends Y.
        /// </summary>
        public void AddBuffer(string id)
        {
            if (id.IsNullOrEmpty())
            {
                Logger.Log($"{GetType().Name}Lua  {luaFileId}  空BUFF?");
                return;
            }
            // Makes a new list when the current one has no data, so the lookup and append below
            // have a list to work on.
            if (!buffer.HasData())
            {
                buffer = new List<BufferItem>();
            }
            // 避免重複
            var newBuffer = data.Get<BufferItem>(id);
            if (newBuffer != null && buffer.FindIndex(b => b.Id.Equals(newBuffer.Id)) == -1)
            {
                buffer.Add(newBuffer);
            }
        }

        /// <summary>
        /// Removes only the first buffer whose Id equals buffId. An unknown id or an empty list
        /// does nothing, and an empty buffId is only logged.
        /// </summary>
        public void RemoveBuffer(string buffId)
        {
            if (buffId.IsNullOrEmpty())
            {
                Logger.Log($"SkillNodeItem({Id}) Lua  {luaFileId} 空 BUFF ??");
            }
            else if (buffer.HasData())
            {
                int index = buffer.FindIndex(buff => buff.Id == buffId);
                if (index >= 0)
                {
                    buffer.RemoveAt(index);
                    Logger.Log($"移除 BuffId = {buffId}");
                }
            }
        }

        /// <summary>
        /// Replaces Selector with a new selector chosen by class name or short alias, for example
        /// "circle" or "CircleSelector". An unrecognised name leaves Selector unchanged. The
        /// meaning of the numbers depends on the kind. For single, air and blink, range and radius
        /// become Range and MinRange. For circle-shaped kinds they become MinRadius and MaxRadius,
        /// and for rect and charge they become MinLength and MaxLength. degree becomes Degree for
        /// segment but Width for rect and charge. Example: ChangeSelector("circle", 1, 3) gives a
        /// CircleSelector with MinRadius 1 and MaxRadius 3.
        /// </summary>
        public void ChangeSelector(string selector, float range, float radius = 0f, float direction = 0f, float degree = 0f)
        {
            switch (selector)
            {
                case "UnitSelector":
                case "single":
                    // Each case assigns through the Selector property, so both "Range" and
                    // "Selector" notifications fire.
                    Selector = new UnitSelector()
                    {
                        Range = range,
                        MinRange = radius
                    };
                    break;
                case "UnitAirSelector":
                case "air":
                    Selector = new UnitAirSelector()
                    {
                        Range = range,
                        MinRange = radius
                    };
                    break;
                case "CircleSelector":
                case "circle":
                    Selector = new CircleSelector()
                    {
                        MinRadius = range,
                        MaxRadius = radius
                    };
                    break;
                case "SegmentSelector":
                case "segment":
                    Selector = new SegmentSelector()
                    {
                        MinRadius = range,
                        MaxRadius = radius,
                        Direction = direction,
                        Degree = degree
                    };
                    break;
                case "RectangleSelector":
                case "rect":
                    Selector = new RectangleSelector()
                    {
                        MinLength = range,
                        MaxLength = radius,
                        Direction = direction,
                        Width = degree
                    };
                    break;
                // A move selector takes only range; radius, direction and degree are ignored.
                case "MoveSelector":
                case "move":
                    Selector = new MoveSelector()
                    {
                        Range = range
                    };
                    break;
                case "ChargeSelector":
                case "charge":
                    Selector = new ChargeSelector()
                    {
                        MinLength = range,
                        MaxLength = radius,
                        Direction = direction,
                        Width = degree
                    };
                    break;
                case "MovableCircleSelector":
                case "moveCircle":
                    Selector = new MovableCircleSelector()
                    {
                        MinRadius = range,
                        MaxRadius = radius
                    };
                    break;
                case "BlinkSelector":
                case "blink":
                    Selector = new BlinkSelector()
                    {
                        Range = range,
                        MinRange = radius
                    };
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns a clone every time, even when there is no script. The original node is never
        /// handed to the battle objects.
        /// </summary>
        public SkillNodeItem GetNodeAfterLua(Character model)
        {
            var skillNode = Clone() as SkillNodeItem;
            // Without script text there is nothing to run, and the clone is returned as copied.
            if (!skillNode.LuaCode.IsNullOrEmpty())
            {
                // A temporary unit built from the character, with the character's Inventory
                // assigned, hosts the event.
                var tempUnit = new BattleUnit(model)
                {
                    Inventory = model.Inventory
                };
                // This local wraps the clone, not this node, so whatever the event does to its
                // node affects only the returned copy.
                BattleBuffer buffer = new BattleBuffer(skillNode);
                tempUnit.Buffer.Add(buffer);
                // BeginBattle is raised on the temporary unit, which now holds the buffer wrapping
                // the clone, so that buffer is part of the event's dispatch.
                tempUnit.OnEvent(BattleEventType.BeginBattle);
            }
            return skillNode;
        }
    }
}
