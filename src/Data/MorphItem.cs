using FileHelpers;

namespace Fenratro.Data
{
    /// <summary>A face morph: the blend shape and its weight.</summary>
    [DelimitedRecord("\t")]
    public class MorphItem : Fenratro.Data.Item
    {
        string shape;
        float weight;

        [FieldOrder(5), DisplayName("形變名稱")]
        public string Shape
        {
            get => shape;
            set { if (shape == value) return; shape = value; OnPropertyChanged(nameof(Shape)); }
        }

        [FieldOrder(10), DisplayName("權重")]
        public float Weight
        {
            get => weight;
            set { if (weight == value) return; weight = value; OnPropertyChanged(nameof(Weight)); }
        }
    }
}
