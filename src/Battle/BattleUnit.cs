using System.Collections.Generic;
using UnityEngine;
using Fenratro.Data;

namespace Fenratro.Battle
{
    public class BattleUnit : Fenratro.Battle.IBattleComponent
    {
        public BattleUnit(object model) { }
        public int AP { get; set; }
        public int HP { get; set; }
        public bool IsEnemy(IBattleComponent other) { return default; }
        public int MP { get; set; }
        public int MaxAP { get; set; }
        public int MaxHP { get; set; }
        public int MaxMP { get; set; }
        public Vector3 Forward { get; set; }
        public Vector3 Position { get; set; }
        public float Radius { get; set; }
        public float MaxMoveRange { get; set; }
        public float MoveRangePerAP { get; set; }
        public float PercentageHP { get; set; }
        public float SkillRangeAdd { get; set; }
        public IList<ISkillNode> Skills { get; set; }
        public bool WeaponCheck(HurtType type) { return default; }
        public Inventory Inventory { get; set; }
        public List<BattleBuffer> Buffer { get; set; }
        public void OnEvent(BattleEventType type, params object[] args) { }
        public int this[BattleProperty p] { get => default; set { } }
    }
}
