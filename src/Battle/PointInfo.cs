using UnityEngine;
using Fenratro.Data;

namespace Fenratro.Battle
{
    public struct PointInfo
    {
        public Vector3 position;
        public int remainAP;
        public float distanceToEnemy;
        public ISkillNode skill;
        public int totalCostAP;
    }
}
