using System.Collections.Generic;

namespace Fenratro.Data
{
    /// <summary>What the achievements keep across games: the flags, the flags carried into the next game, the last winner.</summary>
    public class AchievementSaveData
    {
        public Dictionary<string, int> AchievementFlags = new Dictionary<string, int>();
        public string CounterSKill;
        public Dictionary<string, int> GameStartedFlag = new Dictionary<string, int>();
        public Character LastCharacter;
    }
}
