namespace Fenratro.Data
{
    /// <summary>This Item type has no table of its own: the data manager skips it.</summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class Hidden : System.Attribute
    {
    }
}
