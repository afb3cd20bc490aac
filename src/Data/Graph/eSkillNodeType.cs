namespace Fenratro.Data.Graph
{
    /// <summary>The state of a tree node on screen: not reachable, can be learned, learned.</summary>
    public enum eSkillNodeType
    {
        None,
        CanClick,
        Clicked
    }
}
