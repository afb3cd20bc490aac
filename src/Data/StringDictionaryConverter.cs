using System.Collections.Generic;
using FileHelpers;
using Fenratro.Data.Converter;

namespace Fenratro.Data
{
    /// <summary>Cell: "id:count" pairs separated by commas, e.g. "it001:2,it002:1" → Dictionary&lt;string, int&gt;.</summary>
    public class StringDictionaryConverter : ConverterBase
    {
        public override object StringToField(string from)
        {
            var result = new Dictionary<string, int>();
            foreach (var (key, value) in CellFormat.Pairs(from))
                result[key] = CellFormat.Int(value);
            return result;
        }
    }
}
