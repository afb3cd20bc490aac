using System;
using System.Collections.Generic;

namespace Fenratro.Utility
{
    public class EnumDictionary<TEnum, TValue> : Dictionary<TEnum, TValue> where TEnum : struct, Enum
    {
        /// <param name="fill">true: every value of the enum starts with a default entry</param>
        public EnumDictionary(bool fill)
        {
            if (fill)
            {
                foreach (TEnum key in Enum.GetValues<TEnum>())
                    this[key] = default;
            }
        }
    }
}
