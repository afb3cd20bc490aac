namespace Fenratro.Data
{
    public interface ISkillTree
    {
    }
}
