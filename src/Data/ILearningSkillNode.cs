namespace Fenratro.Data
{
    public interface ILearningSkillNode
    {
        string Name { get; }
        int CurrentExp { get; }
        int MaxExp { get; }
    }
}
