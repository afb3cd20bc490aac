using System;
using System.Collections.Generic;

namespace Fenratro.Utility
{
    public static class UtilityExtensions
    {
        public static int CountIf<T>(this IEnumerable<T> source, Func<T, bool> predicate) { return default; }
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action) { }
        public static T Random<T>(this IList<T> list) { return default; }
        public static void CopyMemberTo(this object src, object dst) { }
        public static bool HasAttribute<T>(this Type type) where T : Attribute { return default; }
    }
}
