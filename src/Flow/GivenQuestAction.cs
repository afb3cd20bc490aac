namespace Fenratro.Flow
{
    /// <summary>
    /// Records a quest event in Game.PlayData.Quest: Given starts a quest not yet given; Updated and Finished need a
    /// quest that is given and not yet finished.
    /// </summary>
    public class GivenQuestAction : IFlowNode
    {
        public QuestEventType type;
        public string questId;

        public Status GetValue()
        {
            var quests = Game.PlayData.Quest;
            bool given = quests.TryGetValue(questId, out QuestEventType last);
            bool allowed = type == QuestEventType.Given ? !given : given && last != QuestEventType.Finished;
            if (!allowed)
                return Status.Failure;
            quests[questId] = type;
            return Status.Success;
        }
    }
}
