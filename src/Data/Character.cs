using System;
using System.Collections.Generic;
using FileHelpers;
using Fenratro.Data.Converter;
using Fenratro.Flow;
using Fenratro.FSM;
using Fenratro.Gallery;
using Fenratro.Graphic;
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.Data
{
    [DelimitedRecord("\t"), ParallelRead]
    public class NpcTalkItem : Item
    {
        public enum eTalkItemType
        {
            /// <summary>一般對話</summary>
            Dialog,
            /// <summary>選項</summary>
            Option,//按鈕
            /// <summary>秘聞</summary>
            Rumor,
        }

        public enum eImageDirectionType
        {
            /// <summary>左邊</summary>
            Left,
            /// <summary>右邊</summary>
            Right,
            /// <summary>不需要立繪</summary>
            NoPainted,
            /// <summary>旁邊</summary>
            Aside,
            /// <summary>中間</summary>
            Center,
        }

        private string _TalkID;
        [FieldOrder(30), DisplayName("TalkID")]
        public string TalkID
        {
            get => _TalkID;
            set
            {
                if (String.Equals(_TalkID, value)) return;
                _TalkID = value;
                OnPropertyChanged("TalkID");
            }
        }

        [FieldConverter(typeof(EnumConverter<eTalkItemType>))]
        [FieldOrder(5), DisplayName("對話型態")]
        public eTalkItemType TalkItemType;

        [DisplayName("下一個對話"), FieldOrder(20), LinkTo("NextDialog")]
        public string NextTalkID;

        [FieldHidden, Filter]
        public NpcTalkItem NextDialog;
        
        [DisplayName("失敗對話"), FieldOrder(25), LinkTo("NextFalseDialog")]
        public string NextFalseTalkID;

        [FieldHidden, Filter]
        public NpcTalkItem NextFalseDialog;

        private string _Message;
        [FieldOrder(50), DisplayName("訊息")]
        public string Message
        {
            get => _Message;
            set
            {
                if (String.Equals(_Message, value)) return;
                _Message = value;
                OnPropertyChanged("Message");
            }
        }
        
        private List<string> _Animations = new List<string>();
        [FieldOrder(70), DisplayName("播放動畫"), FieldConverter(typeof(StringListConverter))]
        public List<string> Animations
        {
            get => _Animations;
            set
            {
                if (_Animations == value) return;
                _Animations = value;
                OnPropertyChanged("Animations");
            }
        }
        
        [FieldConverter(typeof(EnumConverter<eImageDirectionType>))]
        [FieldOrder(40), DisplayName("立繪方向")]
        public eImageDirectionType ImageDirectionType;

        private string _talkName;
        [FieldHidden]
        public string TalkName
        {
            get => _talkName;
            set
            {
                if (String.Equals(_talkName, value)) return;
                _talkName = value;
                OnPropertyChanged("TalkName");
            }
        }

        [LinkTo("ButtonList"), Filter , FieldOrder(60)]
        public string ButtonID;
        [DisplayName("按鈕資料"), FieldHidden]
        public List<NpcTalkItem> ButtonList;

        [DisplayName("條件"), FieldConverter(typeof(BaseFlowGraphConverter)), FieldOrder(1000)]
        public BaseFlowGraph Condition;

        [DisplayName("動作"), FieldConverter(typeof(BaseFlowGraphConverter)), FieldOrder(1010)]
        public BaseFlowGraph Action;

        /// <summary>顯示</summary>
        public override string ToString()
        {
            return string.Format("對話編號 : {0}, {1}", Id, Message);
        }

        public NpcTalkItem Copy()
        {
            var copy = (NpcTalkItem) this.MemberwiseClone();
            copy.Condition = Condition;
            copy.Action = Action;
            return copy;
        }

        public List<NpcTalkItem> GetAllTalkItem()
        {
            var result = new List<NpcTalkItem>();
            var stack = new Stack<NpcTalkItem>();
            stack.Push(this);

            while (stack.Count > 0)
            {
                var item = stack.Pop();
                result.Add(item);
                if (item.NextDialog != null && !result.Contains(item.NextDialog))
                {
                    stack.Push(item.NextDialog);
                }

                if (item.NextFalseDialog != null && !result.Contains(item.NextFalseDialog))
                {
                    stack.Push(item.NextFalseDialog);
                }

                if (item.ButtonList != null)
                {
                    foreach (var button in item.ButtonList)
                    {
                        if (!result.Contains(button))
                        {
                            stack.Push(button);
                        }
                    }
                }
            }

            return result;
        }
    }
    
    [DelimitedRecord("\t")]
    public class NpcVoiceItem : Item
    {
        private string _npcName;
        [FieldOrder(5), DisplayName("NPC姓名")]
        public string NpcName
        {
            get => _npcName;
            set
            {
                if (String.Equals(_npcName, value)) return;
                _npcName = value;
                OnPropertyChanged("NpcName");
            }
        }

        private List<string> _normal;
        [FieldOrder(10), DisplayName("一般對話語音檔"), FieldConverter(typeof(StringListConverter))]
        public List<string> Normal
        {
            get => _normal;
            set
            {
                if (_normal == value) return;
                _normal = value;
                OnPropertyChanged("Normal");
            }
        }

        private List<string> _portrait;
        [FieldOrder(20), DisplayName("戰鬥點擊頭像語音"), FieldConverter(typeof(StringListConverter))]
        public List<string> Portrait
        {
            get => _portrait;
            set
            {
                if (_portrait == value) return;
                _portrait = value;
                OnPropertyChanged("Portrait");
            }
        }
        
        private List<string> _skillLong;
        [FieldOrder(30), DisplayName("戰鬥語音(長)"), FieldConverter(typeof(StringListConverter))]
        public List<string> SkillLong
        {
            get => _skillLong;
            set
            {
                if (_skillLong == value) return;
                _skillLong = value;
                OnPropertyChanged("SkillLong");
            }
        }
        
        private List<string> _skillShort;
        [FieldOrder(40), DisplayName("戰鬥語音(短)"), FieldConverter(typeof(StringListConverter))]
        public List<string> SkillShort
        {
            get => _skillShort;
            set
            {
                if (_skillShort == value) return;
                _skillShort = value;
                OnPropertyChanged("SkillShort");
            }
        }
        
        private List<string> _dead;
        [FieldOrder(50), DisplayName("戰鬥語音(死亡)"), FieldConverter(typeof(StringListConverter))]
        public List<string> Dead
        {
            get => _dead;
            set
            {
                if (_dead == value) return;
                _dead = value;
                OnPropertyChanged("Dead");
            }
        }
    }

    [DelimitedRecord("\t")]
    public class PartColorItem : Item
    {
        private PartColor _bodyColor;
        [FieldOrder(10), DisplayName("衣服顏色"), FieldConverter(typeof(JsonConverter<PartColor>))]
        public PartColor BodyColor
        {
            get => _bodyColor;
            set
            {
                if (_bodyColor == value) return;
                _bodyColor = value;
                OnPropertyChanged("BodyColor");
            }
        }
        
        private PartColor _footColor;
        [FieldOrder(20), DisplayName("褲子顏色"), FieldConverter(typeof(JsonConverter<PartColor>))]
        public PartColor FootColor
        {
            get => _footColor;
            set
            {
                if (_footColor == value) return;
                _footColor = value;
                OnPropertyChanged("FootColor");
            }
        }
        
        private PartColor _feetColor;
        [FieldOrder(30), DisplayName("鞋子顏色"), FieldConverter(typeof(JsonConverter<PartColor>))]
        public PartColor FeetColor
        {
            get => _feetColor;
            set
            {
                if (_feetColor == value) return;
                _feetColor = value;
                OnPropertyChanged("FeetColor");
            }
        }

        private Color _hairColor;
        [DisplayName("頭髮顏色"), FieldOrder(40), FieldConverter(typeof(ColorConverter))]
        public Color HairColor
        {
            get => _hairColor;
            set
            {
                if (_hairColor == value) return;
                _hairColor = value;
                OnPropertyChanged("HairColor");
            }
        }

        [FieldOrder(50), DisplayName("膚色")]
        public float SkinColor;
    }
}

namespace Fenratro.Data
{
    public partial class Character : Fenratro.Data.ICharacter
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string SurName { get; set; }
        public string Description { get; set; }
        public int Level { get; set; }
        public int Exp { get; set; }
        public int MaxExp { get; set; }
        public int MaxWeight { get; set; }
        public Sprite HeadSprite { get; set; }
        public NicknameItem Nickname { get; set; }
        public SkillNodeItem CurrentNeiGong { get; set; }
        public string CurrentNeiGongID { get; set; }
        public ILearningSkillNode LearningSkillNode { get; set; }
        public EventBasedEnumArray<CharacterProperty, Property> Data { get; set; }
        public EventBasedDictionary<EquipType, InventoryEx> Equip { get; set; }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public Inventory Inventory { get; set; }
        public CharacterSkillTree SkillTree { get; set; }
        public TalentData TalentData { get; set; }
        public void AddProperty(CharacterProperty type, int value, bool arg) { }
        public void PropertiesAdd(Dictionary<CharacterProperty, int> values, bool arg) { }
        public void EquipNickName(string id) { }
        public (int min, int max) GetExpDistrubuteRange() { return default; }
        public void AddExp(int exp, bool a, bool b) { }
    }
}
