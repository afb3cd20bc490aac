using FileHelpers;
using Fenratro.Utility;

namespace Fenratro.Data.Converter
{
    /// <summary>Cell: "Name:value" pairs separated by commas, e.g. "Attack:5,Defence:-2" → EnumArray&lt;T, int&gt;.</summary>
    public class EnumIntArrayConverter<T> : ConverterBase where T : struct, System.Enum
    {
        public override object StringToField(string from)
        {
            var result = new EnumArray<T, int>();
            foreach (var (key, value) in CellFormat.Pairs(from))
                result[CellFormat.Enum<T>(key)] = CellFormat.Int(value);
            return result;
        }
    }
}
