using UnityEngine;

namespace Fenratro
{
    public static class VectorExtensions
    {
        public static float HorizontalDistance(this Vector3 a, Vector3 b) { return default; }
        public static float HorizontalMagnitude(this Vector3[] path) { return default; }
        public static bool OnRightSide(this Vector3 a, Vector3 b, Vector3 p) { return default; }
        public static Vector3 Right(this Vector3 v) { return default; }
        public static Vector3 ToEdge(this Vector3 c, Vector3 i, Vector3 j) { return default; }
        public static float ToEdgeDistance(this Vector3 p, Vector3 a, Vector3 b) { return default; }
    }
}
