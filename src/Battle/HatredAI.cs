/*
 * Targets enemies by hatred. Each recorded unit carries a value that AddHatred clamps to 0–10000,
 * and GetAttackScore returns it only when the unit is within a short distance window derived from
 * the attack range cached at the start of Evaluate. Unrecorded units score zero, so base targeting
 * falls back to the nearest enemy. Removed units are dropped through the controller's UnitRemove
 * event.
 */
using MoreLinq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

namespace Fenratro.Battle
{
    public class HatredAI : BattleAI, IHatredAI
    {
        #region IF

        public IDictionary<IBattleComponent, float> Hatred { get; private set; }

        #endregion IF

        private Dictionary<IBattleComponent, float> hatredTable = new Dictionary<IBattleComponent, float>();
        private (float min, float max) currentAttackRange;

        public HatredAI(IBattleComponent unit, BattleController controller) : base(unit, controller)
        {
            hatredTable = new Dictionary<IBattleComponent, float>();
            // A read-only view over the same table, so it reflects later changes.
            Hatred = new ReadOnlyDictionary<IBattleComponent, float>(hatredTable);

            controller.UnitRemove += OnUnitRemove;
        }

        ~HatredAI()
        {
            controller.UnitRemove -= OnUnitRemove;
        }

        private void OnUnitRemove(BattleUnit unit)
        {
            ClearHatred(unit);
        }

        #region IF

        public void AddHatred(int value)
        {
            // Changes only units already recorded; keys are copied first because the loop writes
            // to the dictionary.
            foreach (var k in hatredTable.Keys.ToArray())
            {
                hatredTable[k] = Mathf.Clamp(hatredTable[k] + value, 0, 10000);
            }
        }

        /// <summary>
        /// 增加指定目標的仇恨值
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value"></param>
        public void AddHatred(IBattleComponent target, int value)
        {
            if (!hatredTable.ContainsKey(target))
                hatredTable.Add(target, 0);

            // New targets start at 0, so 9990 + 50 clamps to 10000 and a negative total stops at
            // 0.
            hatredTable[target] = Mathf.Clamp(hatredTable[target] + value, 0, 10000);
        }

        public void AddHatredPercentage(int percentage)
        {
            foreach (var k in hatredTable.Keys.ToArray())
            {
                // Adds the floored percentage of the current value: 150 at 10% gains 15, and at
                // -10% loses 15.
                int h = Mathf.FloorToInt(hatredTable[k] * (percentage * 0.01f));
                hatredTable[k] += h;
            }
        }

        public void AddHatredPercentage(IBattleComponent target, int percentage)
        {
            // Unrecorded targets are ignored rather than added.
            if (hatredTable.ContainsKey(target))
            {
                int h = Mathf.FloorToInt(hatredTable[target] * (percentage * 0.01f));
                hatredTable[target] += h;
            }
        }

        /// <summary>
        /// 清除目前紀錄的仇恨對象的仇恨值
        /// </summary>
        public void ClearHatred()
        {
            hatredTable.Clear();
        }

        /// <summary>
        /// 清除指定目標的仇恨值
        /// </summary>
        /// <param name="unit"></param>
        public void ClearHatred(IBattleComponent unit)
        {
            hatredTable.Remove(unit);
        }

        #endregion IF

        public override Decision Evaluate()
        {
            // Cached before base.Evaluate so GetAttackScore, reached through GetTarget, uses this
            // turn's range.
            currentAttackRange = GetAttackRange();
            return base.Evaluate();
        }

        protected override float GetAttackScore(IBattleComponent target)
        {
            (int min, float max) att_ran = (0, Mathf.Clamp(currentAttackRange.max * 2, 4f, 10f));
            if (!hatredTable.ContainsKey(target)) return 0f;

            /**
            * 如果目標超出設定的攻擊距離會回傳0
            */
            float dis = target.Position.HorizontalDistance(unit.Position);
            if (!dis.Between((att_ran.min, att_ran.max))) return 0f;

            return hatredTable[target];
        }

        protected override float GetHealScore(IBattleComponent target)//百分比血量
        {
            return 1f - target.PercentageHP;
        }
    }
}
