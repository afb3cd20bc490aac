using System;
using Newtonsoft.Json;
using UnityEngine;

namespace Fenratro.Data.Converter
{
    /// <summary>JSON: a Color as the string "#RRGGBBAA".</summary>
    public class ShortColorConverter : Newtonsoft.Json.JsonConverter<Color>
    {
        public override Color ReadJson(JsonReader reader, Type objectType, Color existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            return ColorConverter.Parse((string)reader.Value);
        }

        public override void WriteJson(JsonWriter writer, Color value, JsonSerializer serializer)
        {
            int Part(float f) => (int)Math.Round(Math.Clamp(f, 0f, 1f) * 255f);
            writer.WriteValue($"#{Part(value.r):X2}{Part(value.g):X2}{Part(value.b):X2}{Part(value.a):X2}");
        }
    }
}
