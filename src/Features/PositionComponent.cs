using UnityEngine;

namespace Fenratro.Features
{
    /// <summary>An entity's place and facing in the world.</summary>
    public class PositionComponent
    {
        public Vector3 Position;
        public Vector3 Forward;
    }
}
