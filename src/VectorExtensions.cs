using UnityEngine;

namespace Fenratro
{
    /// <summary>
    /// 水平面 (XZ) 上的向量運算，由上往下看 x 向右、z 向前
    /// </summary>
    public static class VectorExtensions
    {
        public static float HorizontalDistance(this Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x, dz = a.z - b.z;
            return System.MathF.Sqrt(dx * dx + dz * dz);
        }

        /// <summary>
        /// 路徑各段的水平長度總和
        /// </summary>
        public static float HorizontalMagnitude(this Vector3[] path)
        {
            float length = 0f;
            if (path == null)
                return length;
            for (int i = 1; i < path.Length; i++)
                length += path[i - 1].HorizontalDistance(path[i]);
            return length;
        }

        /// <summary>
        /// p 是否在 a 往 b 方向的右側 (含線上)
        /// </summary>
        public static bool OnRightSide(this Vector3 a, Vector3 b, Vector3 p)
        {
            return (p.x - a.x) * (b.z - a.z) - (p.z - a.z) * (b.x - a.x) >= 0f;
        }

        /// <summary>
        /// 水平面上朝向 v 時的右方
        /// </summary>
        public static Vector3 Right(this Vector3 v)
        {
            return new Vector3(v.z, 0f, -v.x);
        }

        /// <summary>
        /// 線段 i-j 上離 c 最近的點
        /// </summary>
        public static Vector3 ToEdge(this Vector3 c, Vector3 i, Vector3 j)
        {
            float ex = j.x - i.x, ey = j.y - i.y, ez = j.z - i.z;
            float lengthSquared = ex * ex + ey * ey + ez * ez;
            if (lengthSquared <= 0f)
                return i;
            float t = ((c.x - i.x) * ex + (c.y - i.y) * ey + (c.z - i.z) * ez) / lengthSquared;
            t = System.Math.Clamp(t, 0f, 1f);
            return new Vector3(i.x + ex * t, i.y + ey * t, i.z + ez * t);
        }

        /// <summary>
        /// p 到線段 a-b 的水平距離
        /// </summary>
        public static float ToEdgeDistance(this Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 flat = new Vector3(p.x, 0f, p.z);
            return flat.ToEdge(new Vector3(a.x, 0f, a.z), new Vector3(b.x, 0f, b.z)).HorizontalDistance(flat);
        }
    }
}
