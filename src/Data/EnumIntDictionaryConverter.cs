using System.Collections.Generic;
using FileHelpers;
using Fenratro.Data.Converter;

namespace Fenratro.Data
{
    /// <summary>Cell: "Name:value" pairs separated by commas, e.g. "Attack:5,Hit:2" → Dictionary&lt;T, int&gt;.</summary>
    public class EnumIntDictionaryConverter<T> : ConverterBase where T : struct, System.Enum
    {
        public override object StringToField(string from)
        {
            var result = new Dictionary<T, int>();
            foreach (var (key, value) in CellFormat.Pairs(from))
                result[CellFormat.Enum<T>(key)] = CellFormat.Int(value);
            return result;
        }
    }
}
