using System.Collections.Generic;

namespace Fenratro.Data
{
    /// <summary>The rumours (秘聞) the player has heard in this game.</summary>
    public class HearsayData
    {
        public List<string> Heard { get; set; } = new List<string>();
    }
}
