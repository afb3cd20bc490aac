using System.Collections.Generic;
using UnityEngine;
using Fenratro.Data;

namespace Fenratro.Battle
{
    public interface IBattleComponent
    {
        int Team { get; }
        int AP { get; }
        int HP { get; }
        int MP { get; }
        bool IsEnemy(IBattleComponent other);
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
