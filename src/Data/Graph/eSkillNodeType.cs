namespace Fenratro.Data.Graph
{
    public enum eSkillNodeType
    {
        CanClick,
        Clicked,
        None
    }
}
