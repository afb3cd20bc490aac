using UnityEngine;

namespace Fenratro.Utility
{
    public static class UnityExtensions
    {
        public static T AddComponentIfNotExist<T>(this GameObject go) where T : UnityEngine.Component
        {
            T component = go.GetComponent<T>();
            return component != null ? component : go.AddComponent<T>();
        }

        public static T Instantiate<T>(this T original) where T : UnityEngine.Object
        {
            return UnityEngine.Object.Instantiate(original);
        }
    }
}
