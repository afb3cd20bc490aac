using Fenratro.Data;
using Fenratro.Flow;

namespace Fenratro.FlowScript
{
    public class SetAchievementAction
    {
        public AchievementMode mode;
        public string flagName;
        public int value;
        public SetFlagAction.Method method;
        public Status GetValue() { return default; }
    }
}
