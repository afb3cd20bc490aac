using UnityEngine;

namespace Fenratro.Utility
{
    public static class UnityExtensions
    {
        public static T AddComponentIfNotExist<T>(this GameObject go) where T : UnityEngine.Component { return default; }
        public static T Instantiate<T>(this T original) where T : UnityEngine.Object { return default; }
    }
}
