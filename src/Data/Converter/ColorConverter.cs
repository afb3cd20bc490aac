using System;
using System.Globalization;
using FileHelpers;
using UnityEngine;

namespace Fenratro.Data.Converter
{
    /// <summary>Cell: "#RRGGBB" or "#RRGGBBAA" in hex, e.g. "#FFCC00" → Color.</summary>
    public class ColorConverter : ConverterBase
    {
        public override object StringToField(string from)
        {
            return Parse(from);
        }

        internal static Color Parse(string text)
        {
            string hex = text.Trim().TrimStart('#');
            if (hex.Length != 6 && hex.Length != 8)
                throw new FormatException($"\"{text}\" is not #RRGGBB or #RRGGBBAA");
            float Part(int i) => int.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber) / 255f;
            return new Color(Part(0), Part(1), Part(2), hex.Length == 8 ? Part(3) : 1f);
        }
    }
}
