using Fenratro.Utility;

namespace Fenratro.Data
{
    /// <summary>The data of a talent radar chart: a value per axis and the top of the scale.</summary>
    public interface ITalnetRadar
    {
        int Max { get; }
        EnumDictionary<TalentProperty, int> Values { get; }
    }
}
