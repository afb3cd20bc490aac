using Fenratro.Data;

namespace Fenratro.Flow
{
    /// <summary>Teaches the player the forge formula forgeId (an AlchemyFormulaItem): it joins GameData.NewFormulas.</summary>
    public class LearnForgeFormulaAction : IFlowNode
    {
        public string forgeId;

        public Status GetValue()
        {
            AlchemyFormulaItem formula = Game.Data.Get<AlchemyFormulaItem>(forgeId);
            if (formula == null)
            {
                Logger.LogError($"找不到 ID = {forgeId} 的 {nameof(AlchemyFormulaItem)} !!");
                return Status.Failure;
            }
            if (Game.PlayData.NewFormulas.ContainsKey(forgeId))
                return Status.Failure;
            Game.PlayData.NewFormulas.Add(forgeId, formula.Type);
            return Status.Success;
        }
    }
}
