/*
 * Defines one NPC as a tab-delimited record. It covers the name, default animation, head image,
 * start position and facing, appearance times, talk and voice links, schedule, movement strategy,
 * gender, areas, status, appearance and property links, partners, favourite levels and two flow
 * graphs. FieldOrder numbers fix the column order, with the two flow graphs last at 1000 and 1010.
 * Each LinkTo on an id field names a hidden field for the linked object, such as TalkID and
 * TalkItem. Two values are derived rather than stored: AnimatorControllerPath follows Gender, and
 * HeadImage is loaded on first read and cached until ImageBigHeadId changes.
 */
using Fenratro.Flow;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.Data
{
    /// <summary>
    /// Derives from Item, which supplies the Id printed by ToString and the OnPropertyChanged that
    /// every setter calls.
    /// </summary>
    [FileHelpers.DelimitedRecordAttribute("\t")]
    public class NpcItem : Item
    {
        private string name;
        /// <summary>
        /// Starts with a default animation name, which is kept until a value is assigned.
        /// </summary>
        private string defaultAnimation = "ml_standA00";
        private string imageBigHead;
        private Vector3 position;
        private float rotation;
        private bool isTurn;
        private bool isShowImage;
        private string defScheduleId;
        private string effectFileName;
        private NpcStatus currentStatus;
        private List<string> patrners;
        /// <summary>
        /// Starts as an empty EnumArray, so FavoriteLevel is not null before its column is read.
        /// </summary>
        private Utility.EnumArray<InventoryType, int> favoriteLevel = new Utility.EnumArray<InventoryType, int>();
        /// <summary>
        /// Flag is hidden from the file reader, so this empty dictionary is what it holds until
        /// code assigns another.
        /// </summary>
        private Dictionary<string, int> flag = new Dictionary<string, int>();

        [DisplayName("名稱")]
        [FileHelpers.FieldOrder(5)]
        public string Name
        {
            get { return name; }
            set
            {
                if (string.Equals(name, value, StringComparison.CurrentCulture)) { return; }
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        [FileHelpers.FieldOrder(10)]
        [DisplayName("預設動畫")]
        public string DefaultAnimation
        {
            get => defaultAnimation;
            set
            {
                if (string.Equals(defaultAnimation, value, StringComparison.CurrentCulture)) { return; }
                defaultAnimation = value;
                OnPropertyChanged(nameof(DefaultAnimation));
            }
        }

        [DisplayName("人物大頭圖")]
        [FileHelpers.FieldOrder(15)]
        public string ImageBigHeadId
        {
            get => imageBigHead;
            set
            {
                if (string.Equals(imageBigHead, value, StringComparison.CurrentCulture)) { return; }
                imageBigHead = value;
                // The cached sprite is cleared before notifying, so a listener that reads
                // HeadImage on the HeadImage notification already gets the sprite for the new id.
                headImage = null;
                OnPropertyChanged(nameof(HeadImage));
                OnPropertyChanged(nameof(ImageBigHeadId));
            }
        }

        [FileHelpers.FieldConverter(typeof(Vector3Converter))]
        [DisplayName("初始位置")]
        [FileHelpers.FieldOrder(20)]
        public Vector3 Position
        {
            get => position;
            set
            {
                // Unity's Vector3 == treats vectors within a tiny tolerance as equal, so a very
                // small move raises no notification.
                if (position == value) { return; }
                position = value;
                OnPropertyChanged(nameof(Position));
            }
        }

        [DisplayName("初始面向")]
        [FileHelpers.FieldOrder(25)]
        public float Rotation
        {
            get => rotation;
            set
            {
                // Floats are compared exactly, so any change in facing, however small, notifies.
                if (rotation == value) { return; }
                rotation = value;
                OnPropertyChanged(nameof(Rotation));
            }
        }

        /// <summary>
        /// A public field of (int, int) pairs filled by TimeRangeListConverter. As a field, it
        /// raises no change notification.
        /// </summary>
        [FileHelpers.FieldConverter(typeof(TimeRangeListConverter))]
        [DisplayName("出現時間")]
        [FileHelpers.FieldOrder(30)]
        public List<(int, int)> AppearTimes;

        /// <summary>
        /// 轉向設定
        /// 對話中會轉向對話方
        /// </summary>
        [FileHelpers.FieldConverter(typeof(IgnoreCastBoolConverter))]
        [FileHelpers.FieldOrder(35)]
        [DisplayName("對話要不要轉向")]
        public bool IsTurn
        {
            get => isTurn;
            set
            {
                if (isTurn == value) { return; }
                isTurn = value;
                OnPropertyChanged(nameof(IsTurn));
            }
        }

        [FileHelpers.FieldConverter(typeof(IgnoreCastBoolConverter))]
        [DisplayName("對話要不要出頭像")]
        [FileHelpers.FieldOrder(38)]
        public bool IsShowImage
        {
            get => isShowImage;
            set
            {
                if (isShowImage == value) { return; }
                isShowImage = value;
                OnPropertyChanged(nameof(IsShowImage));
            }
        }

        /// <summary>
        /// Public id fields like this one do not notify when set; only the properties call
        /// OnPropertyChanged.
        /// </summary>
        [DisplayName("對話編號")]
        [FileHelpers.FieldOrder(40)]
        [LinkTo(nameof(TalkItem))]
        public string TalkID;

        [FileHelpers.FieldHidden]
        [Filter]
        public NpcTalkItem TalkItem;

        [DisplayName("VoiceItem編號")]
        [FileHelpers.FieldOrder(45)]
        [LinkTo(nameof(VoiceItem))]
        public string VoiceItemID;

        [FileHelpers.FieldHidden]
        [Filter]
        public NpcVoiceItem VoiceItem;

        [DisplayName("預設行程")]
        [FileHelpers.FieldOrder(50)]
        public string DefScheduleId
        {
            get => defScheduleId;
            set
            {
                if (string.Equals(defScheduleId, value, StringComparison.CurrentCulture)) { return; }
                defScheduleId = value;
                OnPropertyChanged(nameof(DefScheduleId));
            }
        }

        /// <summary>
        /// NPC移動策略
        /// </summary>
        [DisplayName("行走策略")]
        [FileHelpers.FieldOrder(55)]
        [LinkTo(nameof(MoveItem))]
        public string MoveStrategyId;

        [FileHelpers.FieldHidden]
        [Filter]
        public MoveTypeItem MoveItem;

        [FileHelpers.FieldOrder(60)]
        [DisplayName("特效名稱")]
        public string EffectFileName
        {
            get => effectFileName;
            set
            {
                if (string.Equals(effectFileName, value, StringComparison.CurrentCulture)) { return; }
                effectFileName = value;
                OnPropertyChanged(nameof(EffectFileName));
            }
        }


        [DisplayName("性別")]
        [FileHelpers.FieldConverter(typeof(EnumConverter<Gender>))]
        [FileHelpers.FieldOrder(70)]
        public Gender Gender;

        [FileHelpers.FieldConverter(typeof(EnumListConverter<Area>))]
        [DisplayName("區域")]
        [FileHelpers.FieldOrder(75)]
        public List<Area> Area;

        [FileHelpers.FieldOrder(78)]
        [FileHelpers.FieldConverter(typeof(EnumConverter<NpcStatus>))]
        [DisplayName("互動狀態")]
        public NpcStatus CurrentStatus
        {
            get => currentStatus;
            set
            {
                if (currentStatus == value) { return; }
                currentStatus = value;
                OnPropertyChanged(nameof(CurrentStatus));
            }
        }

        [LinkTo(nameof(Appearance))]
        [DisplayName("外觀編號")]
        [FileHelpers.FieldOrder(80)]
        public string AppearanceId;

        [FileHelpers.FieldHidden]
        [Filter]
        public AppearanceItem Appearance = AppearanceItem.Default;

        [DisplayName("屬性編號")]
        [FileHelpers.FieldOrder(90)]
        [LinkTo(nameof(CharacterItem))]
        public string CharacterId;

        [Filter]
        [FileHelpers.FieldHidden]
        public CharacterPropertyItem CharacterItem;

        [FileHelpers.FieldOrder(95)]
        [DisplayName("作息")]
        [LinkTo(nameof(BehaviourNodes))]
        public string BehaviourID;

        /// <summary>
        /// 互動夥伴，設定這個之後，他消失的時候所有夥伴都會消失
        /// </summary>
        [DisplayName("互動夥伴(一個消失其他也消失)")]
        [FileHelpers.FieldConverter(typeof(StringListConverter))]
        [FileHelpers.FieldOrder(100)]
        public List<string> Patrners
        {
            get => patrners;
            set
            {
                // This is a reference comparison: assigning a new list notifies even if it holds
                // the same names, and editing the current list does not.
                if (patrners == value) { return; }
                patrners = value;
                OnPropertyChanged(nameof(Patrners));
            }
        }

        [DisplayName("喜愛程度")]
        [FileHelpers.FieldConverter(typeof(EnumIntArrayConverter<InventoryType>))]
        [FileHelpers.FieldOrder(110)]
        public Utility.EnumArray<InventoryType, int> FavoriteLevel 
        {
            get => favoriteLevel;
            set
            {
                if (favoriteLevel == value) { return; }
                favoriteLevel = value;
                OnPropertyChanged(nameof(FavoriteLevel));
            }
        }

        [Filter]
        [FileHelpers.FieldHidden]
        public Dictionary<string, int> Flag
        {
            get => flag;
            set
            {
                if (flag == value) { return; }
                flag = value;
                OnPropertyChanged(nameof(Flag));
            }
        }

        [FileHelpers.FieldConverter(typeof(BaseFlowGraphConverter))]
        [DisplayName("出現條件")]
        [FileHelpers.FieldOrder(1000)]
        public BaseFlowGraph AppearCondition;

        /// <summary>
        /// Computed from Gender on every read, never stored, and not part of the file.
        /// </summary>
        [FileHelpers.FieldHidden]
        public string AnimatorControllerPath
        {
            get
            {
                // Female and Child get their own controller paths; Male and any other Gender value
                // fall back to the male path.
                switch (Gender)
                {
                    case Gender.Female:
                        return GameConfig.NpcFemaleAnimatorPath;
                    case Gender.Child:
                        return GameConfig.NpcChildAnimatorPath;
                    default:
                        return GameConfig.NpcMaleAnimatorPath;
                }
            }
        }

        /// <summary>
        /// 行動圖
        /// </summary>
        [FileHelpers.FieldConverter(typeof(BaseFlowGraphConverter))]
        [DisplayName("行為")]
        [FileHelpers.FieldOrder(1010)]
        public BaseFlowGraph Behaviour;

        [Filter]
        [DisplayName("作息點")]
        [FileHelpers.FieldHidden]
        public List<BehaviourItem> BehaviourNodes;

        [FileHelpers.FieldHidden]
        [Filter]
        Sprite headImage;
        [FileHelpers.FieldHidden]
        [Filter]
        public Sprite HeadImage
        { 
            get
            {
                // The sprite is looked up only while the cache is empty, and the ImageBigHeadId
                // setter is what empties it.
                if (headImage == null)
                {
                    if (!string.IsNullOrEmpty(ImageBigHeadId))
                    {
                        // The path is GameConfig.HeadImagePath formatted with the id, so an id of
                        // "7" fills the placeholder with "7".
                        headImage = Game.Resource.Load<Sprite>(string.Format(GameConfig.HeadImagePath, ImageBigHeadId));
                    }
                    if (headImage == null)
                    {
                        // When no id is set or the load finds nothing, a blank Sprite is stored in
                        // place of the missing image.
                        headImage = new Sprite();
                    }
                }
                return headImage;
            }
        } 


        public override string ToString()
        {
            // Joins Id, Name, DefaultAnimation, Position and Gender with commas. The last
            // separator has no space after it, so Position and Gender print as "...,(x, y,
            // z),Male".
            return string.Format("{0}, {1}, {2}, {3},{4}", Id, Name, DefaultAnimation, Position, Gender);
        }
    }
}
