namespace Fenratro.Data
{
    public class ScheduleGraph
    {
        public ScheduleGraph(string id, string json) { }
    }
}
