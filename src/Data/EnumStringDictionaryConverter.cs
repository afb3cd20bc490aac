using System.Collections.Generic;
using FileHelpers;
using Fenratro.Data.Converter;

namespace Fenratro.Data
{
    /// <summary>Cell: "Name:text" pairs separated by commas, e.g. "Sword:idle_sword,Spear:idle_spear" → Dictionary&lt;T, string&gt;.</summary>
    public class EnumStringDictionaryConverter<T> : ConverterBase where T : struct, System.Enum
    {
        public override object StringToField(string from)
        {
            var result = new Dictionary<T, string>();
            foreach (var (key, value) in CellFormat.Pairs(from))
                result[CellFormat.Enum<T>(key)] = value;
            return result;
        }
    }
}
