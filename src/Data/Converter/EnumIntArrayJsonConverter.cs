using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Fenratro.Utility;

namespace Fenratro.Data.Converter
{
    /// <summary>JSON: an EventBasedEnumArray&lt;T, int&gt; as an int array, one value for each member of T in the order of their numbers.</summary>
    public class EnumIntArrayJsonConverter<T> : Newtonsoft.Json.JsonConverter<EventBasedEnumArray<T, int>> where T : struct, Enum
    {
        public override EventBasedEnumArray<T, int> ReadJson(JsonReader reader, Type objectType, EventBasedEnumArray<T, int> existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // a new array, so that the owner's ValueChanged handlers do not run while the save is read
            var result = new EventBasedEnumArray<T, int>();
            var values = Enum.GetValues<T>();
            var array = JArray.Load(reader);
            for (int i = 0; i < array.Count && i < values.Length; i++)
                result[values[i]] = (int)array[i];
            return result;
        }

        public override void WriteJson(JsonWriter writer, EventBasedEnumArray<T, int> value, JsonSerializer serializer)
        {
            writer.WriteStartArray();
            foreach (var key in Enum.GetValues<T>())
                writer.WriteValue(value[key]);
            writer.WriteEndArray();
        }
    }
}
