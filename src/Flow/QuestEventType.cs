namespace Fenratro.Flow
{
    public enum QuestEventType
    {
        Given,
        Updated,
        Finished
    }
}
