using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Fenratro.Data;

namespace Fenratro.Battle
{
    /// <summary>
    /// 參戰單位：隊伍、位置、數值 (以 BattleProperty 存取)、技能與 Lua 狀態
    /// </summary>
    public class BattleUnit : IBattleComponent
    {
        private readonly Dictionary<BattleProperty, int> properties = new Dictionary<BattleProperty, int>();

        public BattleUnit(object model)
        {
            Model = model;
            if (model is Character c)
            {
                MaxHP = c.Data[CharacterProperty.MaxHP].Value;
                MaxMP = c.Data[CharacterProperty.MaxMP].Value;
                MaxAP = c.Data[CharacterProperty.MaxAP].Value;
                HP = c.Data[CharacterProperty.HP].Value;
                MP = c.Data[CharacterProperty.MP].Value;
                AP = c.Data[CharacterProperty.AP].Value;
            }
        }

        public object Model { get; }

        /// <summary>
        /// 隊伍，不同隊伍互為敵人
        /// </summary>
        public int Team { get; set; }

        public int this[BattleProperty p]
        {
            get => properties.TryGetValue(p, out int v) ? v : 0;
            set => properties[p] = value;
        }

        public int AP { get => this[BattleProperty.AP]; set => this[BattleProperty.AP] = value; }
        public int HP { get => this[BattleProperty.HP]; set => this[BattleProperty.HP] = value; }
        public int MP { get => this[BattleProperty.MP]; set => this[BattleProperty.MP] = value; }
        public int MaxAP { get; set; }
        public int MaxHP { get; set; }
        public int MaxMP { get; set; }

        public float PercentageHP => MaxHP > 0 ? (float)HP / MaxHP : 0f;

        public Vector3 Position { get; set; }
        public Vector3 Forward { get; set; } = new Vector3(0f, 0f, 1f);
        public float Radius { get; set; } = 0.5f;

        /// <summary>
        /// 每點 AP 可移動的距離
        /// </summary>
        public float MoveRangePerAP { get; set; } = 1f;

        /// <summary>
        /// 用光 AP 能走到的距離
        /// </summary>
        public float MaxMoveRange => AP * MoveRangePerAP;

        public float SkillRangeAdd { get; set; }

        public IList<ISkillNode> Skills { get; set; } = new List<ISkillNode>();

        /// <summary>
        /// 手上武器的類型，None 為空手
        /// </summary>
        public HurtType Weapon { get; set; }

        public Inventory Inventory { get; set; }

        public List<BattleBuffer> Buffer { get; set; } = new List<BattleBuffer>();

        /// <summary>
        /// 這個單位的戰鬥流程
        /// </summary>
        public BattleFlowGraph Flow { get; set; }

        public bool IsEnemy(IBattleComponent other)
        {
            return other != null && other.Team != Team;
        }

        /// <summary>
        /// 不需武器的招式，或與手上武器同類的招式才能用
        /// </summary>
        public bool WeaponCheck(HurtType type)
        {
            return type == HurtType.None || type == Weapon;
        }

        /// <summary>
        /// 依 BufferOrder 執行 Lua 狀態 (事件函式收到這個單位與事件參數)，再執行戰鬥流程
        /// </summary>
        public void OnEvent(BattleEventType type, params object[] args)
        {
            object[] luaArgs = new object[] { this }.Concat(args ?? new object[0]).ToArray();
            foreach (var buffer in Buffer.OrderBy(b => b.Order).ToArray())
                buffer.OnEvent(type, luaArgs);
            Flow?.OnEvent(type, this);
        }

        public override string ToString()
        {
            return $"{Model}({Team})";
        }
    }
}
