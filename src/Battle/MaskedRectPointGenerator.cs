using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.Battle
{
    public class MaskedRectPointGenerator
    {
        public float Width { get; set; }
        public float Height { get; set; }
        public IEnumerable<Vector3> GetPoints(Vector3 center) { return default; }
    }
}
