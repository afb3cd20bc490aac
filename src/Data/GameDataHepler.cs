using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Ninject;
using Fenratro.Data.Converter;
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
            Converters = { new ShortVector2Converter(), new Vector3JsonConverter() }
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

        private class Vector3JsonConverter : Newtonsoft.Json.JsonConverter<Vector3>
        {
            public override void WriteJson(JsonWriter writer, Vector3 value, JsonSerializer serializer)
            {
                serializer.Serialize(writer, new[] { value.x, value.y, value.z });
            }

            public override Vector3 ReadJson(JsonReader reader, Type objectType, Vector3 existingValue, bool hasExistingValue, JsonSerializer serializer)
            {
                var c = serializer.Deserialize<float[]>(reader);
                return new Vector3(c[0], c[1], c[2]);
            }
        }
    }
}
