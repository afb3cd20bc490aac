using Fenratro.Data;
using Fenratro.Flow;

namespace Fenratro.FlowScript
{
    /// <summary>
    /// Changes an achievement flag where its mode keeps it: Normal flags on Game.Blackboard, Total flags on
    /// Game.Achievement, OneGame flags on Game.Blackboard (where the game reads them) and the same value on
    /// Game.Achievement (where their triggers listen).
    /// </summary>
    public class SetAchievementAction : IFlowNode
    {
        public AchievementMode mode;
        public string flagName;
        public int value;
        public SetFlagAction.Method method;

        public Status GetValue()
        {
            if (string.IsNullOrEmpty(flagName))
                return Status.Failure;
            switch (mode)
            {
                case AchievementMode.Normal:
                case AchievementMode.OneGame:
                    int now = SetFlagAction.Apply(method, Game.Blackboard.GetEntry<int>(flagName), value);
                    Game.Blackboard.SetEntry(flagName, now);
                    if (mode == AchievementMode.OneGame)
                        Game.Achievement.SetEntry(flagName, now);
                    break;
                case AchievementMode.Total:
                    Game.Achievement.SetEntry(flagName, SetFlagAction.Apply(method, Game.Achievement.GetEntry<int>(flagName), value));
                    break;
            }
            return Status.Success;
        }
    }
}
