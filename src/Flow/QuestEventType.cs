namespace Fenratro.Flow
{
    public enum QuestEventType
    {

    }
}
