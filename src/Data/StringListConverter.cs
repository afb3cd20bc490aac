using System.Linq;
using FileHelpers;
using Fenratro.Data.Converter;

namespace Fenratro.Data
{
    /// <summary>Cell: texts separated by commas, e.g. "ma00000,ma00001" → List&lt;string&gt;.</summary>
    public class StringListConverter : ConverterBase
    {
        public override object StringToField(string from)
        {
            return CellFormat.List(from).ToList();
        }
    }
}
