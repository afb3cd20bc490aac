using System;
using UnityEngine;

namespace Fenratro
{
    public static class GameConfig
    {
        public static string AchievementRewardTitle = "AchievementReward_";
        public static string AchievementTitle = "Achievement_";
        public static string BattleBuffScriptPath = "Config/Lua/Buffer/";
        public static string BufferIconPath = "Image/BufferIcon/{0}";
        public static string DefaultModName = "Default";
        public static string HeadImagePath = "Image/Head/{0}";
        public static string NickNameScriptPath = "Config/Lua/Nickname/";
        public static string NpcAnimationPath = "Characters/Animation/";
        public static string NpcChildAnimatorPath = "Characters/Animator/NpcChild.controller";
        public static string NpcFemaleAnimatorPath = "Characters/Animator/NpcFemale.controller";
        public static string NpcMaleAnimatorPath = "Characters/Animator/NpcMale.controller";
        public static string PlayerAppearanceId = "player";
        public static string PlayerName = "Player";
        public static string PlayerSurname = "";
        public static string PlayerTag = "Player";
        public static string SkillIconPath = "Image/SkillIcon/{0}";
        public static string SkillScriptPath = "Config/Lua/Skill/";
        public static string TalentIconPath = "Image/TalentIcon/{0}";
        public static string TalkAudioPath = "Audio/Talk/{0}";
        public static string TimedAchievementTitle = "TimedAchievement_";
        public static string TotalAchievementTitle = "TotalAchievement_";
        public static string MuteSoundID = "mute";
        public static float NpcCapsuleHeight = 1.6f;
        public static DateTime DefaultWorldTime = new DateTime(1000, 1, 1, 8, 0, 0);
        public static Vector3 PlayerPosition = Vector3.zero;
    }
}
