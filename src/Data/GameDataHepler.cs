using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Ninject;
using UnityEngine;

namespace Fenratro.Data
{
    /// <summary>
    /// 存檔格式: "TitleSave" 標記, 標頭長度 (4 bytes, little-endian), 標頭 TitleSave (UTF-8 JSON), 遊戲資料 GameData (UTF-8 JSON)
    /// </summary>
    public static class GameDataHepler
    {
        private static readonly byte[] Marker = Encoding.ASCII.GetBytes(GameData.HeaderMarker);

        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            // GameData's constructor fills its lists and dictionaries: a save replaces them instead of adding to them
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Converters = { new VectorConverter() }
        };

        public static TitleSave GetTitleSave(byte[] buffer)
        {
            return JsonConvert.DeserializeObject<TitleSave>(Encoding.UTF8.GetString(buffer, Marker.Length + 4, HeaderLength(buffer)), Settings);
        }

        public static GameData LoadFile(byte[] buffer, IKernel kernel)
        {
            int start = Marker.Length + 4 + HeaderLength(buffer);
            return JsonConvert.DeserializeObject<GameData>(Encoding.UTF8.GetString(buffer, start, buffer.Length - start), Settings);
        }

        public static Task<GameData> LoadFileAsync(byte[] buffer, IKernel kernel)
        {
            return Task.Run(() => LoadFile(buffer, kernel));
        }

        public static byte[] SaveFile(GameData data, IKernel kernel)
        {
            var header = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new TitleSave(data), Settings));
            var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data, Settings));
            using (var stream = new MemoryStream())
            {
                stream.Write(Marker, 0, Marker.Length);
                stream.Write(BitConverter.GetBytes(header.Length), 0, 4);
                stream.Write(header, 0, header.Length);
                stream.Write(body, 0, body.Length);
                return stream.ToArray();
            }
        }

        public static Task<byte[]> SaveFileAsync(GameData data, IKernel kernel)
        {
            return Task.Run(() => SaveFile(data, kernel));
        }

        private static int HeaderLength(byte[] buffer)
        {
            if (buffer == null || buffer.Length < Marker.Length + 4 || !buffer.AsSpan(0, Marker.Length).SequenceEqual(Marker))
            {
                throw new InvalidDataException("Not a save file");
            }
            int length = BitConverter.ToInt32(buffer, Marker.Length);
            if (length < 0 || Marker.Length + 4 + length > buffer.Length)
            {
                throw new InvalidDataException("Broken save file");
            }
            return length;
        }

        private class VectorConverter : Newtonsoft.Json.JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(Vector2) || objectType == typeof(Vector3);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var v = value is Vector2 v2 ? new Vector3(v2.x, v2.y, 0) : (Vector3) value;
                serializer.Serialize(writer, value is Vector2 ? new[] { v.x, v.y } : new[] { v.x, v.y, v.z });
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var c = serializer.Deserialize<float[]>(reader);
                return objectType == typeof(Vector2) ? (object) new Vector2(c[0], c[1]) : new Vector3(c[0], c[1], c[2]);
            }
        }
    }
}
