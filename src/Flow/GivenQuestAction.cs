namespace Fenratro.Flow
{
    public class GivenQuestAction
    {
        public QuestEventType type;
        public string questId;
        public Status GetValue() { return default; }
    }
}
