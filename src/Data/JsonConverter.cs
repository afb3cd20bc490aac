using FileHelpers;
using Newtonsoft.Json;

namespace Fenratro.Data
{
    /// <summary>Cell: the JSON text of a T, e.g. {"Opacity":0.5} or [{"Type":1,"Value1":"5"}].</summary>
    public class JsonConverter<T> : ConverterBase
    {
        public override object StringToField(string from)
        {
            return JsonConvert.DeserializeObject<T>(from);
        }
    }
}
