using UnityEngine;

namespace Fenratro.Battle
{
    public class BattleConfig
    {
        public Vector3 Position;
        public float Radius;
    }
}
