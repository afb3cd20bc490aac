using UnityEngine;

namespace Fenratro.Features
{
    public class PositionComponent
    {
        public Vector3 Position;
        public Vector3 Forward;
    }
}
