using Fenratro.Data;
using Fenratro.Flow;

namespace Fenratro.FlowScript
{
    /// <summary>Changes an area's friendliness in the current game (GameData.AreaFriendly, whose change sends its hint).</summary>
    public class SetAreaFriendlyAction : IFlowNode
    {
        public Area area;
        public int value;
        public SetFlagAction.Method method;

        public Status GetValue()
        {
            GameData data = Game.PlayData;
            if (data == null)
                return Status.Failure;
            data.AreaFriendly[area] = SetFlagAction.Apply(method, data.AreaFriendly[area], value);
            return Status.Success;
        }
    }
}
