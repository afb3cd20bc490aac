using FileHelpers;

namespace Fenratro.Data
{
    /// <summary>A character's starting record (屬性編號): names, level, experience and stats.</summary>
    [DelimitedRecord("\t")]
    public class CharacterPropertyItem : Item
    {
        string surName;
        string name;
        string description;
        int level;
        int maxExp;
        int maxWeight;
        Fenratro.Utility.EnumArray<CharacterProperty, int> property;

        [FieldOrder(5), DisplayName("姓")]
        public string SurName
        {
            get => surName;
            set { if (surName == value) return; surName = value; OnPropertyChanged(nameof(SurName)); }
        }

        [FieldOrder(10), DisplayName("名")]
        public string Name
        {
            get => name;
            set { if (name == value) return; name = value; OnPropertyChanged(nameof(Name)); }
        }

        [FieldOrder(15), DisplayName("描述")]
        public string Description
        {
            get => description;
            set { if (description == value) return; description = value; OnPropertyChanged(nameof(Description)); }
        }

        [FieldOrder(20), DisplayName("等級")]
        public int Level
        {
            get => level;
            set { if (level == value) return; level = value; OnPropertyChanged(nameof(Level)); }
        }

        [FieldOrder(25), DisplayName("升級經驗")]
        public int MaxExp
        {
            get => maxExp;
            set { if (maxExp == value) return; maxExp = value; OnPropertyChanged(nameof(MaxExp)); }
        }

        [FieldOrder(30), DisplayName("負重上限")]
        public int MaxWeight
        {
            get => maxWeight;
            set { if (maxWeight == value) return; maxWeight = value; OnPropertyChanged(nameof(MaxWeight)); }
        }

        [FieldOrder(35), DisplayName("屬性")]
        [FieldConverter(typeof(EnumIntArrayConverter<CharacterProperty>))]
        public Fenratro.Utility.EnumArray<CharacterProperty, int> Property
        {
            get => property;
            set { if (property == value) return; property = value; OnPropertyChanged(nameof(Property)); }
        }
    }
}
