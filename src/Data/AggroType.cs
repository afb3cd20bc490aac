namespace Fenratro.Data
{
    public enum AggroType
    {
        None,
        Target,
        All
    }
}
