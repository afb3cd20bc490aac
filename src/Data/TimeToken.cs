using System;
using Newtonsoft.Json;

namespace Fenratro.Data
{
    /// <summary>A timed action of the world clock: Action runs once the world time reaches Time.</summary>
    public class TimeToken
    {
        public string Name { get; set; }
        public DateTime Time { get; set; }
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public object Action { get; set; }
    }
}
