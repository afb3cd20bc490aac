namespace Fenratro.Flow
{
    public class SetFlagAction
    {
        public enum Method
        {
            Add,
            Assign,
            Sub
        }
    }
}
