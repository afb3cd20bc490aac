using System.Collections.Generic;
using Newtonsoft.Json;

namespace Fenratro.Data
{
    /// <summary>An NPC's day (作息, Config/Schedule/{id}.json): the behaviour (BehaviourItem id) that starts at each hour, e.g. {"8":"bh01","20":"bh02"}.</summary>
    public class ScheduleGraph
    {
        public ScheduleGraph(string id, string json)
        {
            Id = id;
            Points = new SortedDictionary<int, string>(JsonConvert.DeserializeObject<Dictionary<int, string>>(json) ?? new Dictionary<int, string>());
        }

        public string Id { get; }
        public SortedDictionary<int, string> Points { get; }
    }
}
