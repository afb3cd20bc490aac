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
    public static partial class VectorExtensions
    {
        public static float HorizontalDistance(this Vector3 a, Vector3 b) { return default; }
        public static float HorizontalMagnitude(this Vector3[] path) { return default; }
        public static bool OnRightSide(this Vector3 a, Vector3 b, Vector3 p) { return default; }
        public static Vector3 Right(this Vector3 v) { return default; }
        public static Vector3 ToEdge(this Vector3 c, Vector3 i, Vector3 j) { return default; }
        public static float ToEdgeDistance(this Vector3 p, Vector3 a, Vector3 b) { return default; }
    }
}
