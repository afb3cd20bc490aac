using System.Collections.Generic;

namespace Fenratro.Battle
{
    /// <summary>
    /// 仇恨表：仇恨最高且在距離內的敵人為攻擊目標
    /// </summary>
    public interface IHatredAI
    {
        IDictionary<IBattleComponent, float> Hatred { get; }
        void AddHatred(int value);
        void AddHatred(IBattleComponent target, int value);
        void AddHatredPercentage(int percentage);
        void AddHatredPercentage(IBattleComponent target, int percentage);
        void ClearHatred();
        void ClearHatred(IBattleComponent target);
    }
}
