using System;
using UnityEngine;

namespace Fenratro
{
    public static class GameConfig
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
