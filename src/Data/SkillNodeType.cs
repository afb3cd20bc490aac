namespace Fenratro.Data
{
    public enum SkillNodeType
    {
        Active,
        Operative,
        Passive,
        PropertyAdd
    }
}
