using System.Linq;
using FileHelpers;
using Fenratro.Data.Converter;

namespace Fenratro.Data
{
    /// <summary>Cell: enum names or numbers separated by commas, e.g. "Town,Forest" → List&lt;T&gt;.</summary>
    public class EnumListConverter<T> : ConverterBase where T : struct, System.Enum
    {
        public override object StringToField(string from)
        {
            return CellFormat.List(from).Select(CellFormat.Enum<T>).ToList();
        }
    }
}
