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
    public static partial class GameConfig
    {
        public static string AchievementRewardTitle;
        public static string AchievementTitle;
        public static string BattleBuffScriptPath;
        public static string BufferIconPath;
        public static string DefaultModName;
        public static string HeadImagePath;
        public static string NickNameScriptPath;
        public static string NpcAnimationPath;
        public static string NpcChildAnimatorPath;
        public static string NpcFemaleAnimatorPath;
        public static string NpcMaleAnimatorPath;
        public static string PlayerAppearanceId;
        public static string PlayerName;
        public static string PlayerSurname;
        public static string PlayerTag;
        public static string SkillIconPath;
        public static string SkillScriptPath;
        public static string TalentIconPath;
        public static string TalkAudioPath;
        public static string TimedAchievementTitle;
        public static string TotalAchievementTitle;
        public static string MuteSoundID;
        public static float NpcCapsuleHeight;
        public static DateTime DefaultWorldTime;
        public static Vector3 PlayerPosition;
    }
}
