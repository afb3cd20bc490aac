using System;
using System.Linq;
using FileHelpers;
using Fenratro.Data.Converter;

namespace Fenratro.Data
{
    /// <summary>Cell: hour ranges "from-to" separated by commas, e.g. "8-12,18-22" → List&lt;(int, int)&gt;.</summary>
    public class TimeRangeListConverter : ConverterBase
    {
        public override object StringToField(string from)
        {
            return CellFormat.List(from).Select(range =>
            {
                var hours = range.Split('-');
                if (hours.Length != 2)
                    throw new FormatException($"\"{range}\" is not from-to");
                return (CellFormat.Int(hours[0]), CellFormat.Int(hours[1]));
            }).ToList();
        }
    }
}
