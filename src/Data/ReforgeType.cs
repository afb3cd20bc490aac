namespace Fenratro.Data
{
    /// <summary>Kinds of reforge rows.</summary>
    public enum ReforgeType
    {
        Reforge,
        Quench
    }
}
