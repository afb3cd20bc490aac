namespace Fenratro.Flow
{
    /// <summary>Changes the flag flagName on Game.Blackboard by value.</summary>
    public class SetFlagAction : IFlowNode
    {
        public enum Method
        {
            Add,
            Assign,
            Sub
        }

        public string flagName;
        public int value;
        public Method method;

        public Status GetValue()
        {
            Game.Blackboard.SetEntry(flagName, Apply(method, Game.Blackboard.GetEntry<int>(flagName), value));
            return Status.Success;
        }

        public static int Apply(Method method, int current, int value)
        {
            switch (method)
            {
                case Method.Add: return current + value;
                case Method.Sub: return current - value;
                default: return value;
            }
        }
    }
}
