using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.Battle
{
    /// <summary>
    /// 一場戰鬥：參戰單位、戰場範圍與視線判定
    /// </summary>
    public class BattleController
    {
        private readonly List<BattleUnit> units = new List<BattleUnit>();

        public BattleController(BattleConfig config)
        {
            Config = config;
        }

        public BattleConfig Config { get; set; }

        /// <summary>
        /// 地面 (與擋住視線的地形) 所在的 Layer
        /// </summary>
        public int GroundMask { get; set; } = ~0;

        public IEnumerable<IBattleComponent> Unit => units;

        public event Action<BattleUnit> UnitRemove;

        public void Add(BattleUnit unit)
        {
            if (!units.Contains(unit))
                units.Add(unit);
        }

        public void Remove(BattleUnit unit)
        {
            if (units.Remove(unit))
                UnitRemove?.Invoke(unit);
        }

        /// <summary>
        /// 兩點之間沒有擋住的東西
        /// </summary>
        public bool CanSeen(Vector3 from, Vector3 to)
        {
            Vector3 dir = to - from;
            float dis = dir.magnitude;
            if (dis <= 0f)
                return true;
            return !Physics.Raycast(from, dir * (1f / dis), out RaycastHit hit, dis, GroundMask, QueryTriggerInteraction.Ignore);
        }

        /// <summary>
        /// 從眼睛的高度看得到對方
        /// </summary>
        public bool CanSeen(IBattleComponent from, IBattleComponent to)
        {
            return CanSeen(from.Position + Vector3.up * GameConfig.NpcCapsuleHeight, to.Position + Vector3.up * GameConfig.NpcCapsuleHeight);
        }
    }
}
