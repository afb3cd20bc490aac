using FileHelpers;
using Fenratro.Data.Converter;

namespace Fenratro.Data
{
    /// <summary>Cell: the enum member's name (any case) or its number, e.g. "Option" or "1".</summary>
    public class EnumConverter<T> : ConverterBase where T : struct, System.Enum
    {
        public override object StringToField(string from)
        {
            return CellFormat.Enum<T>(from);
        }
    }
}
