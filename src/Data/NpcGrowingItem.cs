/*
 * Describes, as one tab-delimited record, how an NPC levels up: an experience percentage, a
 * manual-learn setting, a level cap, and the properties gained at each level. Each setter raises
 * OnPropertyChanged only when the new value differs from the stored one, so assigning the same
 * value is silent.
 */
namespace Fenratro.Data
{
    [FileHelpers.DelimitedRecordAttribute("\t")]
    public class NpcGrowingItem : Item
    {
        private int expPercentage;
        private int manualLearnTalent;
        private int maxLevel;
        private Fenratro.Utility.EnumArray<CharacterProperty, int> property;

        /// <summary>
        /// 升級消耗的經驗值比例
        /// </summary>
        [DisplayName("經驗值比例 %")]
        [FileHelpers.FieldOrder(5)]
        public int ExpPercentage
        {
            get => expPercentage;
            set
            {
                if (expPercentage == value) { return; }
                expPercentage = value;
                OnPropertyChanged(nameof(ExpPercentage));
            }
        }

        /// <summary>
        /// This is a plain int with no range check, so any number read from the column is stored as
        /// it is.
        /// </summary>
        [DisplayName("手動學感悟 (0會自動學,1會留給手動學)")]
        [FileHelpers.FieldOrder(10)]
        public int ManualLearnTalent
        {
            get => manualLearnTalent;
            set
            {
                if (manualLearnTalent == value) { return; }
                manualLearnTalent = value;
                OnPropertyChanged(nameof(ManualLearnTalent));
            }
        }

        /// <summary>
        /// 升級上限
        /// </summary>
        [DisplayName("等級上限")]
        [FileHelpers.FieldOrder(15)]
        public int MaxLevel
        {
            get => maxLevel;
            set
            {
                if (maxLevel == value) { return; }
                maxLevel = value;
                OnPropertyChanged(nameof(MaxLevel));
            }
        }

        [DisplayName("每升一級時增加的能力")]
        [FileHelpers.FieldOrder(20)]
        [FileHelpers.FieldConverter(typeof(EnumIntArrayConverter<CharacterProperty>))]
        public Fenratro.Utility.EnumArray<CharacterProperty, int> Property 
        {
            get => property;
            set
            {
                // Property is compared with ==, so an EnumArray edited in place raises no
                // notification. Only an assignment that == treats as different is reported.
                if (property == value) { return; }
                property = value;
                OnPropertyChanged(nameof(Property));
            }
        }
    }
}
