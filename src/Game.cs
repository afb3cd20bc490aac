using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.ComponentModel;
using System.Threading.Tasks;
using Artemis;
using Artemis.Blackboard;
using Fenratro.Data;
using Fenratro.Data.Graph;
using Fenratro.Battle;
using Fenratro.Resource;
using Fenratro.Utility;
using Fenratro.Features;
using Fenratro.Flow;
using Fenratro.FlowScript;
using Fenratro.Events;
using Fenratro.FSM.Main;
using Fenratro.FSM.Player;
using Fenratro.UI;
using Fenratro.Platform;
using Fenratro.Audio;
using Fenratro.GameInput;
using Fenratro.Flow.Battle;
using Ninject;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Fenratro
{
    public static partial class Game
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
