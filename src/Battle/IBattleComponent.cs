using System.Collections.Generic;
using UnityEngine;
using Fenratro.Data;

namespace Fenratro.Battle
{
    public interface IBattleComponent
    {
        int AP { get; }
        int HP { get; }
        bool IsEnemy(IBattleComponent other);
        int MP { get; }
        Vector3 Forward { get; }
        Vector3 Position { get; }
        float Radius { get; }
        float MaxMoveRange { get; }
        float MoveRangePerAP { get; }
        float PercentageHP { get; }
        float SkillRangeAdd { get; }
        IList<ISkillNode> Skills { get; }
        bool WeaponCheck(HurtType type);
    }
}
