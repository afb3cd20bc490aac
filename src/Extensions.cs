using System.Collections.Generic;
using System.Linq;

namespace Fenratro
{
    public static class Extensions
    {
        public static bool HasData<T>(this IEnumerable<T> source)
        {
            return source != null && source.Any();
        }

        public static bool IsNullOrEmpty(this string s)
        {
            return string.IsNullOrEmpty(s);
        }

        public static bool Between(this float v, (float min, float max) range)
        {
            return v >= range.min && v <= range.max;
        }

        public static bool Between(this int v, int min, int max, bool inclusive = false)
        {
            return inclusive ? v >= min && v <= max : v > min && v < max;
        }
    }
}
