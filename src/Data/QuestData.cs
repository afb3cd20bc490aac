namespace Fenratro.Data
{
    public class QuestData
    {
    }
}
