using System.Collections.Generic;

namespace Fenratro.Data
{
    public class AchievementSaveData
    {
        public Dictionary<string, int> AchievementFlags;
        public string CounterSKill;
        public Dictionary<string, int> GameStartedFlag;
        public Character LastCharacter;
    }
}
