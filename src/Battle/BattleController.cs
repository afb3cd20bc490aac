using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.Battle
{
    public class BattleController
    {
        public bool CanSeen(Vector3 from, Vector3 to, int arg = 0) { return default; }
        public bool CanSeen(IBattleComponent from, IBattleComponent to) { return default; }
        public BattleConfig Config { get; set; }
        public int GroundMask { get; set; }
        public IEnumerable<IBattleComponent> Unit { get; set; }
        public event Action<BattleUnit> UnitRemove;
    }
}
