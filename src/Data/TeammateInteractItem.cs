/*
 * Describes when a teammate starts a conversation: the character id, the trigger timing, the area
 * and change state that refine it, the linked NPC talk ids and a flow-graph condition. The row is
 * read as a tab-delimited record. Column order comes from the FieldOrder values, not from the
 * order of declaration, so TriggerType (12) is read between TriggerTime (10) and Area (15). Area,
 * NpcTalkItemId and TriggerCondition are plain fields that raise no change notification.
 */
using FileHelpers;
using Fenratro.Flow;
using Fenratro.Battle;
using System.Collections.Generic;

namespace Fenratro.Data
{
    [DelimitedRecord("\t")]
    public class TeammateInteractItem : Item
    {
        private string characterID;
        [DisplayName("CharacterID")]
        [FileHelpers.FieldOrderAttribute(5)]
        public string CharacterID
        {
            get
            {
                return this.characterID;
            }
            set
            {
                if (global::System.String.Equals(this.characterID, value, global::System.StringComparison.Ordinal))
                    return;
                this.characterID = value;
                this.OnPropertyChanged("CharacterID");
            }
        }
        private InteractTriggerTime triggerTime;
        [FileHelpers.FieldConverterAttribute(typeof(EnumConverter<InteractTriggerTime>))]
        [FileHelpers.FieldOrderAttribute(10)]
        [DisplayName("出現對話時機")]
        public InteractTriggerTime TriggerTime
        {
            get
            {
                return this.triggerTime;
            }
            set
            {
                if (this.triggerTime == value)
                    return;
                this.triggerTime = value;
                this.OnPropertyChanged("TriggerTime");
            }
        }
        /// <summary>
        /// Declared before TriggerType, but because its FieldOrder is 15 it is read after
        /// TriggerType. Both enums are parsed by EnumConverter.
        /// </summary>
        [DisplayName("友好度變化區域 (出現對話時機為友好度時才有用)")]
        [FileHelpers.FieldOrderAttribute(15)]
        [FileHelpers.FieldConverterAttribute(typeof(EnumConverter<Area>))]
        public Area Area;
        private InteractTriggerType triggerType;
        [FileHelpers.FieldConverterAttribute(typeof(EnumConverter<InteractTriggerType>))]
        [DisplayName("變化狀態 (數值變化時用)")]
        [FileHelpers.FieldOrderAttribute(12)]
        public InteractTriggerType TriggerType
        {
            get
            {
                return this.triggerType;
            }
            set
            {
                if (this.triggerType == value)
                    return;
                this.triggerType = value;
                this.OnPropertyChanged("TriggerType");
            }
        }
        /// <summary>
        /// The LinkTo attribute names the hidden NpcTalkItem list below; no file column fills that
        /// list.
        /// </summary>
        [DisplayName("對話編號")]
        [FileHelpers.FieldOrderAttribute(20)]
        [LinkTo("NpcTalkItem")]
        public string NpcTalkItemId;
        [FileHelpers.FieldHiddenAttribute]
        public List<NpcTalkItem> NpcTalkItem;
        /// <summary>
        /// This is the last column (FieldOrder 100), and BaseFlowGraphConverter turns its text into
        /// a BaseFlowGraph.
        /// </summary>
        [DisplayName("發生條件")]
        [FileHelpers.FieldOrderAttribute(100)]
        [FileHelpers.FieldConverterAttribute(typeof(BaseFlowGraphConverter))]
        public BaseFlowGraph TriggerCondition;
    }
}
