namespace Fenratro.Data
{
    /// <summary>The last event of each quest, by quest id (see Flow.GivenQuestAction).</summary>
    public class QuestData : System.Collections.Generic.Dictionary<string, Fenratro.Flow.QuestEventType>
    {
    }
}
