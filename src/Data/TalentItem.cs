/*
 * Defines a talent record: name, description, icon, effect values keyed by TalentProperty,
 * character stat bonuses, learning conditions stored as JSON, a linked buff id, and the id of the
 * talent this one opens. After a row is parsed, OnAfterItemParse first links each talent-type
 * learning condition to its TalentItem through the data provider, then loads the icon sprite.
 * Conditions are linked before the icon step, so a talent without an icon still gets its
 * conditions resolved, because only the icon step returns early. The dictionaries start empty and
 * non-null, and replacing them with the same instance raises no notification.
 */
using FileHelpers;
using Fenratro.Flow;
using Fenratro.Resource;
using UnityEngine;
using Newtonsoft.Json;

namespace Fenratro.Data
{
    public class TalentItem : Item, IAfterItemParse
    {

        private string name;
        [FileHelpers.FieldOrderAttribute(5)]
        [DisplayName("名稱")]
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                if (global::System.String.Equals(this.name, value, global::System.StringComparison.Ordinal))
                    return;
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }
        private string desc;
        [DisplayName("描述")]
        [FileHelpers.FieldOrderAttribute(10)]
        public string Desc
        {
            get
            {
                return this.desc;
            }
            set
            {
                if (global::System.String.Equals(this.desc, value, global::System.StringComparison.Ordinal))
                    return;
                this.desc = value;
                this.OnPropertyChanged("Desc");
            }
        }
        private string iconName;
        [FileHelpers.FieldOrderAttribute(15)]
        [DisplayName("圖片名稱")]
        public string IconName
        {
            get
            {
                return this.iconName;
            }
            set
            {
                if (global::System.String.Equals(this.iconName, value, global::System.StringComparison.Ordinal))
                    return;
                this.iconName = value;
                this.OnPropertyChanged("IconName");
            }
        }
        /// <summary>
        /// Starts as an empty dictionary so that code reading it before parsing, or after parsing
        /// an empty cell, sees no entries. Changing entries inside the dictionary raises no
        /// notification; only assigning a new instance does.
        /// </summary>
        private System.Collections.Generic.Dictionary<TalentProperty, int> values = new System.Collections.Generic.Dictionary<TalentProperty, int>();
        [DisplayName("感悟特效")]
        [FileHelpers.FieldOrderAttribute(20)]
        [FileHelpers.FieldConverterAttribute(typeof(EnumIntDictionaryConverter<TalentProperty>))]
        public System.Collections.Generic.Dictionary<TalentProperty, int> Values
        {
            get
            {
                return this.values;
            }
            set
            {
                if (global::System.Object.ReferenceEquals(this.values, value))
                    return;
                this.values = value;
                this.OnPropertyChanged("Values");
            }
        }
        /// <summary>
        /// The cell is JSON that the converter turns into a list of Condition. OnAfterItemParse
        /// accepts the list being null or empty and simply skips resolution in that case.
        /// </summary>
        [FileHelpers.FieldOrderAttribute(25)]
        [Fenratro.Flow.Comment("人物數值(武功 數值)擁有的天賦點(天賦,0,天賦點ID)")]
        [DisplayName("學習條件")]
        [FileHelpers.FieldConverterAttribute(typeof(JsonConverter<System.Collections.Generic.List<Condition>>))]
        public System.Collections.Generic.List<Condition> LearningCondition;
        private System.Collections.Generic.Dictionary<CharacterProperty, int> propertyValues = new System.Collections.Generic.Dictionary<CharacterProperty, int>();
        [DisplayName("人物屬性")]
        [FileHelpers.FieldOrderAttribute(30)]
        [FileHelpers.FieldConverterAttribute(typeof(EnumIntDictionaryConverter<CharacterProperty>))]
        public System.Collections.Generic.Dictionary<CharacterProperty, int> PropertyValues
        {
            get
            {
                return this.propertyValues;
            }
            set
            {
                if (global::System.Object.ReferenceEquals(this.propertyValues, value))
                    return;
                this.propertyValues = value;
                this.OnPropertyChanged("PropertyValues");
            }
        }
        /// <summary>
        /// This plain string id carries LinkTo("Buffer") and points at the hidden Buffer list
        /// below, which no file column fills.
        /// </summary>
        [LinkTo("Buffer")]
        [DisplayName("Buff Id")]
        [FileHelpers.FieldOrderAttribute(80)]
        public string BufferId;
        /// <summary>
        /// Kept as a raw id string, and this class never resolves it.
        /// </summary>
        [DisplayName("學了這點會開啟哪一點")]
        [FileHelpers.FieldOrderAttribute(100)]
        public string OpenNextId;
        private UnityEngine.Sprite icon;
        [Fenratro.Flow.Filter]
        [FileHelpers.FieldHiddenAttribute]
        public UnityEngine.Sprite Icon
        {
            get
            {
                return icon;
            }
            private set
            {
                if (global::System.Object.ReferenceEquals(icon, value))
                    return;
                icon = value;
                this.OnPropertyChanged("Icon");
            }
        }
        [Fenratro.Flow.Filter]
        [FileHelpers.FieldHiddenAttribute]
        public System.Collections.Generic.List<BufferItem> Buffer;
        /// <summary>
        /// The data provider is used here only to look up other talents, and the resource provider
        /// only to load the icon.
        /// </summary>
        public void OnAfterItemParse(IResourceProvider res, IDataProvider data)
        {
            if (LearningCondition != null && LearningCondition.Count > 0)
            {
                foreach (var item in LearningCondition)
                {
                    // Only Talent-type conditions are resolved. Value2 is used as the TalentItem
                    // id, and the result of the lookup goes straight to SetItem.
                    if (item.Type == ConditionType.Talent)
                    {
                        var talent = data.Get<TalentItem>(item.Value2);
                        item.SetItem(talent);
                    }

                }
            }

            // An empty IconName returns early, so Icon stays null; the private setter means
            // nothing else in this class assigns it.
            if (IconName.IsNullOrEmpty())
                return;

            // The sprite path is GameConfig.TalentIconPath formatted with IconName.
            Icon = res.Load<Sprite>(string.Format(GameConfig.TalentIconPath, IconName));
        }
    }
}
