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

namespace Fenratro.Utility
{
    public static partial class UtilityExtensions
    {
        public static int CountIf<T>(this IEnumerable<T> source, Func<T, bool> predicate) { return default; }
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action) { }
        public static T Random<T>(this IList<T> list) { return default; }
        public static void CopyMemberTo(this object src, object dst) { }
        public static bool HasAttribute<T>(this Type type) where T : Attribute { return default; }
    }
}
