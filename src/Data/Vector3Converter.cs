using System;
using FileHelpers;
using Fenratro.Data.Converter;
using UnityEngine;

namespace Fenratro.Data
{
    /// <summary>Cell: "x,y,z" (invariant numbers, optional parentheses), e.g. "1.5,0,-3" → Vector3.</summary>
    public class Vector3Converter : ConverterBase
    {
        public override object StringToField(string from)
        {
            var v = CellFormat.Floats(from);
            if (v.Length != 3)
                throw new FormatException($"\"{from}\" is not x,y,z");
            return new Vector3(v[0], v[1], v[2]);
        }
    }
}
