using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.Battle
{
    /// <summary>
    /// 以中心點為準，在 Width x Height 的矩形內每隔 Step 產生一個候選點 (與中心同高)
    /// </summary>
    public class MaskedRectPointGenerator
    {
        public float Width { get; set; }
        public float Height { get; set; }
        private const float Step = 1f;

        public IEnumerable<Vector3> GetPoints(Vector3 center)
        {
            if (!(Width >= 0f && Height >= 0f) || float.IsInfinity(Width) || float.IsInfinity(Height))
                yield break;
            int halfX = Mathf.FloorToInt(Width * 0.5f / Step);
            int halfZ = Mathf.FloorToInt(Height * 0.5f / Step);
            for (int i = -halfX; i <= halfX; i++)
            {
                for (int j = -halfZ; j <= halfZ; j++)
                {
                    yield return new Vector3(center.x + i * Step, center.y, center.z + j * Step);
                }
            }
        }
    }
}
