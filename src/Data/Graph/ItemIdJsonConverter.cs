using System;
using Newtonsoft.Json;

namespace Fenratro.Data.Graph
{
    /// <summary>Writes a data row as its id and reads it back from the loaded tables.</summary>
    public class ItemIdJsonConverter<TItem> : Newtonsoft.Json.JsonConverter<TItem> where TItem : Item
    {
        readonly IDataProvider data;

        public ItemIdJsonConverter(IDataProvider data)
        {
            this.data = data;
        }

        public override void WriteJson(JsonWriter writer, TItem value, JsonSerializer serializer)
        {
            writer.WriteValue(value?.Id);
        }

        public override TItem ReadJson(JsonReader reader, Type objectType, TItem existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            string id = reader.Value as string;
            if (string.IsNullOrEmpty(id)) return null;
            TItem item = data?.Get<TItem>(id);
            if (item == null)
                Logger.LogError($"找不到 ID = {id} 的 {typeof(TItem).Name}");
            return item;
        }
    }
}
