using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Fenratro.Data.Converter
{
    /// <summary>The shared pieces of the cell formats: lists are comma-separated, pairs are "key:value".</summary>
    internal static class CellFormat
    {
        public static IEnumerable<string> List(string text)
        {
            return text.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0);
        }

        public static IEnumerable<(string key, string value)> Pairs(string text)
        {
            foreach (var pair in List(text))
            {
                int colon = pair.IndexOf(':');
                if (colon < 0)
                    throw new FormatException($"\"{pair}\" is not key:value");
                yield return (pair.Substring(0, colon).Trim(), pair.Substring(colon + 1).Trim());
            }
        }

        public static T Enum<T>(string text) where T : struct, System.Enum
        {
            return (T)System.Enum.Parse(typeof(T), text.Trim(), true);
        }

        public static int Int(string text)
        {
            return int.Parse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public static float[] Floats(string text)
        {
            return List(text.Trim().TrimStart('(').TrimEnd(')'))
                .Select(s => float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray();
        }
    }
}
