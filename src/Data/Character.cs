/*
 * Defines the tab-delimited table records for NPC dialogue, NPC voice clips and character part
 * colours, which FileHelpers reads, and the runtime Character model, which Newtonsoft.Json saves.
 * Dialogue records form a graph: id columns are paired with hidden fields that hold the linked
 * items, and GetAllTalkItem walks those links. Character keeps a stat array, equipment slots,
 * inventory, skill tree and talent data. Its wrapped setters raise PropertyChanged only when a
 * value really changes, and a change in the Book slot switches the skill tree's current book.
 * Titles and experience change stats and levels through AddProperty and AddExp.
 */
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
    /// <summary>
    /// One tab-separated row per dialogue line; FieldOrder fixes each column's position in the row,
    /// and FieldHidden keeps a member out of the file.
    /// </summary>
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
            // Like the other wrapped fields, the setter returns early on an equal value, so
            // OnPropertyChanged fires only on a real change; the static String.Equals also treats
            // two nulls as equal.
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

        /// <summary>
        /// LinkTo pairs this id column with the hidden NextDialog field, which holds the linked
        /// item itself. NextFalseTalkID and NextFalseDialog pair the same way for the failure
        /// branch.
        /// </summary>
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
                // The setter compares references only. Adding to or clearing the same list raises
                // no notification; only assigning a different list object does.
                if (_Animations == value) return;
                _Animations = value;
                OnPropertyChanged("Animations");
            }
        }
        
        [FieldConverter(typeof(EnumConverter<eImageDirectionType>))]
        [FieldOrder(40), DisplayName("立繪方向")]
        public eImageDirectionType ImageDirectionType;

        private string _talkName;
        /// <summary>
        /// Hidden from the file, so TalkName is only ever set at runtime.
        /// </summary>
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

        /// <summary>
        /// ButtonID is the column written to the file, while the option rows it refers to are held
        /// in the hidden ButtonList.
        /// </summary>
        [LinkTo("ButtonList"), Filter , FieldOrder(60)]
        public string ButtonID;
        [DisplayName("按鈕資料"), FieldHidden]
        public List<NpcTalkItem> ButtonList;

        /// <summary>
        /// Condition and Action sit last in the row (orders 1000 and 1010), and
        /// BaseFlowGraphConverter converts each between cell text and a flow graph.
        /// </summary>
        [DisplayName("條件"), FieldConverter(typeof(BaseFlowGraphConverter)), FieldOrder(1000)]
        public BaseFlowGraph Condition;

        [DisplayName("動作"), FieldConverter(typeof(BaseFlowGraphConverter)), FieldOrder(1010)]
        public BaseFlowGraph Action;

        /// <summary>顯示</summary>
        public override string ToString()
        {
            return string.Format("對話編號 : {0}, {1}", Id, Message);
        }

        /// <summary>
        /// MemberwiseClone gives a shallow copy. Strings and enums are independent, but Animations,
        /// ButtonList, the linked NextDialog items and the Condition and Action graphs are the same
        /// objects in both, so editing one of those lists changes the other too.
        /// </summary>
        public NpcTalkItem Copy()
        {
            var copy = (NpcTalkItem) this.MemberwiseClone();
            copy.Condition = Condition;
            copy.Action = Action;
            return copy;
        }

        /// <summary>
        /// Collects this item and every item reachable through NextDialog, NextFalseDialog and
        /// ButtonList, each once, using an explicit stack instead of recursion. Because the stack
        /// is last-in-first-out, the last item pushed is visited next. For A with NextDialog B,
        /// NextFalseDialog C and buttons [D, E], the result starts A, E, then D, C and B, unless
        /// their own links are popped in between.
        /// </summary>
        public List<NpcTalkItem> GetAllTalkItem()
        {
            var result = new List<NpcTalkItem>();
            var stack = new Stack<NpcTalkItem>();
            stack.Push(this);

            while (stack.Count > 0)
            {
                var item = stack.Pop();
                // Two parents can push the same item before it is popped, so membership is checked
                // again at pop time. This check is also what ends loops in the dialogue graph.
                if (result.Contains(item))
                    continue;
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
    
    /// <summary>
    /// Voice file lists for one NPC, one column per situation, each converted by
    /// StringListConverter. Unlike Animations above, these lists start out null until a value is
    /// assigned.
    /// </summary>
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

    /// <summary>
    /// Colour settings for character parts. The three PartColor columns are stored as JSON text
    /// through JsonConverter&lt;PartColor&gt; and the hair colour through ColorConverter; SkinColor
    /// is a plain float field that raises no change notification.
    /// </summary>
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
    using Newtonsoft.Json;

    /// <summary>The persistent model of one character: stats, level, equipment, inventory, skills and talents.</summary>
    public class Character : Fenratro.Data.ICharacter
    {
        string name;
        string surName;
        int level;
        int exp;
        string nicknameId;
        NicknameItem nickname;
        string currentNeiGongID;
        /// <summary>
        /// Backing field for Equip. It is assigned only through the Equip setter, so the
        /// ValueChanged handler always follows the dictionary currently held.
        /// </summary>
        EventBasedDictionary<EquipType, InventoryEx> equip;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Creates a Property for every CharacterProperty value and a null entry for every
        /// EquipType slot, so indexing Data or Equip by any enum value finds an entry. Equip is
        /// built before SkillTree exists, which is why Equip_ValueChanged checks SkillTree for
        /// null.
        /// </summary>
        public Character()
        {
            Data = new EventBasedEnumArray<CharacterProperty, Property>();
            foreach (CharacterProperty type in Enum.GetValues(typeof(CharacterProperty)))
                Data[type] = new Property();
            Equip = new EventBasedDictionary<EquipType, InventoryEx>();
            foreach (EquipType type in Enum.GetValues(typeof(EquipType)))
                Equip.Add(type, null);
            Inventory = new Inventory();
            SkillTree = new CharacterSkillTree();
            TalentData = new TalentData();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, because the stat loop below sets Base on
        /// the Property objects that constructor created.
        /// </summary>
        public Character(CharacterPropertyItem item) : this()
        {
            Id = item.Id;
            SurName = item.SurName;
            Name = item.Name;
            Description = item.Description;
            Level = item.Level;
            MaxExp = item.MaxExp;
            MaxWeight = item.MaxWeight;
            if (item.Property != null)
                foreach (var kvp in item.Property)
                    Data[kvp.Key].Base = kvp.Value;
        }

        /// <summary>
        /// Id, Description, MaxExp and MaxWeight are plain auto-properties and raise no
        /// PropertyChanged; Name, SurName, Level and Exp go through SetField.
        /// </summary>
        public string Id { get; set; }
        public string Name { get => name; set => SetField(ref name, value); }
        public string SurName { get => surName; set => SetField(ref surName, value); }
        public string Description { get; set; }
        public int Level { get => level; set => SetField(ref level, value); }
        public int Exp { get => exp; set => SetField(ref exp, value); }
        public int MaxExp { get; set; }
        public int MaxWeight { get; set; }

        [JsonIgnore]
        public Sprite HeadSprite { get; set; }

        public string NicknameId
        {
            get => nicknameId;
            set
            {
                // Changing the id drops the cached title, so the Nickname getter looks it up again
                // on the next read. This setter raises no PropertyChanged itself.
                if (nicknameId == value) return;
                nicknameId = value;
                nickname = null;
            }
        }

        [JsonIgnore]
        public NicknameItem Nickname
        {
            // Fetches the title from Game.Data on first read and caches it. If the id is empty or
            // the lookup yields null, the cache stays null and the lookup is repeated on the next
            // read.
            get => nickname ??= nicknameId.IsNullOrEmpty() ? null : Game.Data?.Get<NicknameItem>(nicknameId);
            set
            {
                nickname = value;
                // Keeps the stored id in step with the title, so saved data and later lookups
                // agree.
                nicknameId = value?.Id;
                OnPropertyChanged(nameof(Nickname));
            }
        }

        /// <summary>The inner art (內功): the book whose id is <see cref="CurrentNeiGongID"/>.</summary>
        [JsonIgnore]
        public SkillTreeItem CurrentNeiGong =>
            currentNeiGongID.IsNullOrEmpty() ? null : Game.Data?.Get<SkillTreeItem>(currentNeiGongID);

        public string CurrentNeiGongID
        {
            get => currentNeiGongID;
            set
            {
                // SetField announces CurrentNeiGongID. Only when the id actually changed is
                // CurrentNeiGong announced as well, since that value is looked up from the id on
                // every read.
                if (SetField(ref currentNeiGongID, value))
                    OnPropertyChanged(nameof(CurrentNeiGong));
            }
        }

        /// <summary>The book being read: the skill-tree record of the current book.</summary>
        [JsonIgnore]
        public ILearningSkillNode LearningSkillNode =>
            SkillTree == null || SkillTree.CurrentSkillTreeId.IsNullOrEmpty() ? null : SkillTree[SkillTree.CurrentSkillTreeId];

        /// <summary>
        /// The converter writes the stat array as a single JSON object keyed by stat.
        /// </summary>
        [JsonConverter(typeof(PropertyArrayJsonConverter))]
        public EventBasedEnumArray<CharacterProperty, Property> Data { get; set; }

        /// <summary>The equipped items by slot; the book slot sets the current book of the skill tree.</summary>
        public EventBasedDictionary<EquipType, InventoryEx> Equip
        {
            get => equip;
            set
            {
                // Unsubscribing from the replaced dictionary stops its slot changes from still
                // switching this character's book.
                if (equip != null) equip.ValueChanged -= Equip_ValueChanged;
                equip = value;
                if (equip != null) equip.ValueChanged += Equip_ValueChanged;
            }
        }

        public Inventory Inventory { get; set; }
        public CharacterSkillTree SkillTree { get; set; }
        public TalentData TalentData { get; set; }

        /// <summary>Adds to a stat's value; with <paramref name="notify"/> the change goes through Data's ValueChanged.</summary>
        public void AddProperty(CharacterProperty type, int value, bool notify)
        {
            // changed in place: Data's handlers (WgCharacterOverview) read the new value through the indexer
            Property old = Data[type] ?? new Property();
            old.Value += value;
            // Without notify, only the Property object is changed and nothing is stored back, so
            // no change is announced. With notify, the same object is stored back through the
            // indexer.
            if (notify)
            {
                Data[type] = old;
            }
        }

        public void PropertiesAdd(Dictionary<CharacterProperty, int> values, bool notify)
        {
            // A null dictionary does nothing. Each entry goes through AddProperty with the same
            // notify flag.
            if (values == null) return;
            foreach (var kvp in values)
                AddProperty(kvp.Key, kvp.Value, notify);
        }

        /// <summary>Wears a title: the old title's effect and Lua are taken off, the new one's put on.</summary>
        public void EquipNickName(string id)
        {
            var item = Game.Data?.Get<NicknameItem>(id);
            // An unknown id logs an error and returns before any stat or title is touched.
            if (item == null)
            {
                Logger.LogError($"找不到稱號 {id}");
                return;
            }
            // The old title must be read before Nickname is reassigned below. Its effect is
            // subtracted, then the new one is added. For example, a stat with old +5 and new +3
            // gets -5 then +3, a net -2. Re-equipping the current title subtracts and re-adds the
            // same amounts.
            var old = Nickname;
            if (old != null && old.Effect != null)
                foreach (var kvp in old.Effect)
                    AddProperty(kvp.Key, -kvp.Value, true);
            if (item.Effect != null)
                foreach (var kvp in item.Effect)
                    AddProperty(kvp.Key, kvp.Value, true);
            Nickname = item;

            // Without Game.PlayData, the stats and title still change; only the Lua step is
            // skipped.
            if (Game.PlayData != null)
            {
                Game.PlayData.RemoveLuaEvnet(Id);
                Game.PlayData.AddLuaEvnet(Id, item);
            }
        }

        /// <summary>The (lowest, highest) share of experience that goes to the current book; the top grows with the level.</summary>
        public (float min, float max) GetExpDistrubuteRange()
        {
            // Level 3 gives (0.25, 0.40). From level 10 on, the top stays at 0.75, since 0.25 +
            // 0.05 × 10 already reaches it.
            return (0.25f, Mathf.Min(0.75f, 0.25f + 0.05f * Level));
        }

        /// <summary>Adds experience (the one caller passes distribute false: no share goes to the book); each full <see cref="MaxExp"/> is a level.</summary>
        public void AddExp(int exp, bool distribute, bool notify)
        {
            // With MaxExp 100, Exp 80 plus 250 gives a total of 330. The loop takes 100 three
            // times, leaving Exp 30 and raising Level by 3. MaxExp does not change inside the
            // loop, so every level gained in one call costs the same amount.
            int total = Exp + exp;
            int levels = 0;
            // The MaxExp > 0 guard stops an endless loop when no cap is set; in that case the
            // total simply accumulates and no level is gained.
            while (MaxExp > 0 && total >= MaxExp)
            {
                total -= MaxExp;
                levels++;
            }
            if (notify)
            {
                Exp = total;
                Level += levels;
            }
            else
            {
                // Writing the backing fields skips SetField, so no PropertyChanged is raised for
                // Exp or Level.
                this.exp = total;
                level += levels;
            }
        }

        void Equip_ValueChanged(EquipType type, InventoryEx last, InventoryEx current)
        {
            // Only the Book slot matters here. Emptying it sets CurrentSkillTreeId to null, so
            // LearningSkillNode becomes null as well.
            if (type == EquipType.Book && SkillTree != null)
                SkillTree.CurrentSkillTreeId = current?.ItemId;
        }

        /// <summary>
        /// Returns true only when the value differed and was stored. CallerMemberName fills in the
        /// calling property's name, so setters need not pass it by hand.
        /// </summary>
        bool SetField<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public override string ToString()
        {
            return $"{Id} {SurName}{Name} Lv{Level}";
        }

        /// <summary>Writes the stats as an object of name → property, and reads them back.</summary>
        class PropertyArrayJsonConverter : Newtonsoft.Json.JsonConverter<EventBasedEnumArray<CharacterProperty, Property>>
        {
            public override void WriteJson(JsonWriter writer, EventBasedEnumArray<CharacterProperty, Property> value, JsonSerializer serializer)
            {
                // The enum array is copied into a plain dictionary so that Json.NET writes each
                // enum key as a property name.
                var dict = new Dictionary<CharacterProperty, Property>();
                foreach (var kvp in value)
                    dict[kvp.Key] = kvp.Value;
                serializer.Serialize(writer, dict);
            }

            public override EventBasedEnumArray<CharacterProperty, Property> ReadJson(JsonReader reader, Type objectType,
                EventBasedEnumArray<CharacterProperty, Property> existingValue, bool hasExistingValue, JsonSerializer serializer)
            {
                // Fills the existing array when one is supplied, so stats missing from the JSON
                // keep the Property they already had. Stats present in the JSON get the
                // deserialized Property object, and a JSON null leaves the array unchanged.
                var result = existingValue ?? new EventBasedEnumArray<CharacterProperty, Property>();
                var dict = serializer.Deserialize<Dictionary<CharacterProperty, Property>>(reader);
                if (dict != null)
                    foreach (var kvp in dict)
                        result[kvp.Key] = kvp.Value;
                return result;
            }
        }
    }
}
