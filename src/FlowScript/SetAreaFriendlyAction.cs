using Fenratro.Data;
using Fenratro.Flow;

namespace Fenratro.FlowScript
{
    public class SetAreaFriendlyAction
    {
        public Area area;
        public int value;
        public SetFlagAction.Method method;
        public Status GetValue() { return default; }
    }
}
