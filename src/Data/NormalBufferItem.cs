using System.Collections.Generic;
using FileHelpers;

namespace Fenratro.Data
{
    /// <summary>A food buffer: every <see cref="TriggerTime"/> hours for <see cref="TotalTime"/> hours it adds <see cref="Property"/>.</summary>
    [DelimitedRecord("\t")]
    public class NormalBufferItem : Fenratro.Data.Item
    {
        string name;
        string description;
        int totalTime;
        int triggerTime;
        Dictionary<CharacterProperty, int> property;

        [FieldOrder(5), DisplayName("名稱")]
        public string Name
        {
            get => name;
            set { if (name == value) return; name = value; OnPropertyChanged(nameof(Name)); }
        }

        [FieldOrder(10), DisplayName("描述")]
        public string Description
        {
            get => description;
            set { if (description == value) return; description = value; OnPropertyChanged(nameof(Description)); }
        }

        [FieldOrder(15), DisplayName("總時間(小時)")]
        public int TotalTime
        {
            get => totalTime;
            set { if (totalTime == value) return; totalTime = value; OnPropertyChanged(nameof(TotalTime)); }
        }

        [FieldOrder(20), DisplayName("觸發間隔(小時)")]
        public int TriggerTime
        {
            get => triggerTime;
            set { if (triggerTime == value) return; triggerTime = value; OnPropertyChanged(nameof(TriggerTime)); }
        }

        [FieldOrder(25), DisplayName("每次增加的屬性")]
        [FieldConverter(typeof(EnumIntDictionaryConverter<CharacterProperty>))]
        public Dictionary<CharacterProperty, int> Property
        {
            get => property;
            set { if (property == value) return; property = value; OnPropertyChanged(nameof(Property)); }
        }
    }
}
