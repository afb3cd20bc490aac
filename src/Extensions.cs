using System.Collections.Generic;

namespace Fenratro
{
    public static class Extensions
    {
        public static bool HasData<T>(this IEnumerable<T> source) { return default; }
        public static bool IsNullOrEmpty(this string s) { return default; }
        public static bool Between(this float v, (float min, float max) range) { return default; }
        public static bool Between(this int v, int min, int max, bool inclusive = false) { return default; }
    }
}
