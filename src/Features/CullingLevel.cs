namespace Fenratro.Features
{
    /// <summary>The distance at which a scene detail is loaded.</summary>
    public enum CullingLevel
    {
        Near,
        Middle,
        Far
    }
}
