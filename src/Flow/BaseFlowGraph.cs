namespace Fenratro.Flow
{
    public class BaseFlowGraph
    {
        public object GetValue() { return default; }
        public T GetValue<T>() { return default; }
    }
}
