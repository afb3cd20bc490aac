namespace Fenratro.Data
{
    /// <summary>A face morph of an appearance.</summary>
    public class MorphItem : Fenratro.Data.Item
    {
    }
}
