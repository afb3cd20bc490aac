using System.Collections.Generic;
using UnityEngine;
using Fenratro.Data;

namespace Fenratro.Battle
{
    /// <summary>
    /// 單位的戰鬥 AI：每回合評估出一個決策與其技能、目標、位置
    /// </summary>
    public interface IBattleAI
    {
        Vector3 DecisionPosition { get; }
        ISkillNode DecisionSkill { get; }
        IBattleComponent DecisionTarget { get; }
        AIStatus GetStatus(IEnumerable<IBattleComponent> enemys, IEnumerable<IBattleComponent> allys);
        Decision Evaluate();
        void OnEvent(BattleEventType eventType, params object[] args);
    }
}
