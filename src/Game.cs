using Artemis.Blackboard;
using Fenratro.Data;
using Fenratro.Resource;
using Fenratro.Features;
using Fenratro.FSM.Player;
using Fenratro.Platform;

namespace Fenratro
{
    public static class Game
    {
        public static AchievementManager Achievement { get; set; }
        public static BlackBoard Blackboard { get; set; }
        public static CullingManager Culler { get; set; }
        public static IDataProvider Data { get; set; }
        public static EntityManager EntityManager { get; set; }
        public static EventManager Event { get; set; }
        public static MainStateMachine FSM { get; set; }
        public static IPlatform Platform { get; set; }
        public static GameData PlayData { get; set; }
        public static PlayerStateMachine PlayerFSM { get; set; }
        public static IResourceProvider Resource { get; set; }
        public static TeammateManager Teammates { get; set; }
        public static ITimeSystem Time { get; set; }
        public static UIManager UI { get; set; }
    }
}
