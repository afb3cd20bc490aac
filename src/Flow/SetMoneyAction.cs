namespace Fenratro.Flow
{
    public class SetMoneyAction
    {
        public SetFlagAction.Method method;
        public int value;
        public Status GetValue() { return default; }
    }
}
