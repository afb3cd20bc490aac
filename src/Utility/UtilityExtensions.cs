using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Fenratro.Utility
{
    public static class UtilityExtensions
    {
        public static int CountIf<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return source == null ? 0 : source.Count(predicate);
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
                action(item);
        }

        public static T Random<T>(this IList<T> list)
        {
            return list.Count == 0 ? default : list[UnityEngine.Random.Range(0, list.Count)];
        }

        /// <summary>Copies the public fields and the public read/write properties of src onto dst.</summary>
        public static void CopyMemberTo(this object src, object dst)
        {
            Type type = src.GetType();
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!field.IsInitOnly && field.DeclaringType.IsInstanceOfType(dst))
                    field.SetValue(dst, field.GetValue(src));
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length == 0 && property.GetGetMethod() != null && property.GetSetMethod() != null
                    && property.DeclaringType.IsInstanceOfType(dst))
                    property.SetValue(dst, property.GetValue(src));
            }
        }

        public static bool HasAttribute<T>(this Type type) where T : Attribute
        {
            return type.IsDefined(typeof(T), true);
        }
    }
}
