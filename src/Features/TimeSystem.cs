using System;
using System.Linq;
using Fenratro.Data;
using Fenratro.Flow;
using UnityEngine;

namespace Fenratro.Features
{
    /// <summary>
    /// The world clock. The world time and the timed actions live in the save (Game.PlayData.GameWorldTime,
    /// TimeTokens); each frame advances the world time by GameMinutesPerSecond per real second unless
    /// Game.PlayData.TimeFreezed; Advance moves it on at once. Due actions run in the order of their times; a new day
    /// ends the achievements past their day limit.
    /// </summary>
    public class TimeSystem : MonoBehaviour, ITimeSystem
    {
        public float GameMinutesPerSecond = 1f;

        public DateTime CurrentTime => Game.PlayData?.GameWorldTime ?? GameConfig.DefaultWorldTime;

        public TimeToken GetTimeToken(string name)
        {
            return Game.PlayData?.TimeTokens.FirstOrDefault(t => t.Name == name) ?? new TimeToken();
        }

        public void Register(string name, object action, int days, int hours)
        {
            if (Game.PlayData == null)
            {
                Logger.LogError($"無法註冊時間事件 {name}：沒有遊戲資料 !!");
                return;
            }
            Unregister(GetTimeToken(name));
            Game.PlayData.TimeTokens.Add(new TimeToken
            {
                Name = name,
                Time = CurrentTime.AddDays(days).AddHours(hours),
                Action = action
            });
        }

        public void Unregister(TimeToken token)
        {
            if (token?.Name == null || Game.PlayData == null)
                return;
            foreach (TimeToken t in Game.PlayData.TimeTokens.Where(t => t.Name == token.Name).ToList())
                Game.PlayData.TimeTokens.Remove(t);
        }

        public void Advance(TimeSpan span)
        {
            GameData data = Game.PlayData;
            if (data == null)
                return;

            DateTime target = data.GameWorldTime + span;
            TimeToken due;
            while ((due = data.TimeTokens.Where(t => t.Time <= target).OrderBy(t => t.Time).FirstOrDefault()) != null)
            {
                data.TimeTokens.Remove(due);
                if (due.Time > data.GameWorldTime)
                    data.GameWorldTime = due.Time;
                Run(due);
            }
            data.GameWorldTime = target;
            int days = (target.Date - GameConfig.DefaultWorldTime.Date).Days;
            if (days != data.DaysFromBeginning)
            {
                data.DaysFromBeginning = days;
                Game.Achievement?.CheckDayLimited(days);
            }
        }

        void Update()
        {
            GameData data = Game.PlayData;
            if (data == null)
                return;
            data.TotalTime += TimeSpan.FromSeconds(UnityEngine.Time.deltaTime);
            if (!data.TimeFreezed)
                Advance(TimeSpan.FromMinutes(UnityEngine.Time.deltaTime * GameMinutesPerSecond));
        }

        static void Run(TimeToken token)
        {
            try
            {
                if (token.Action is IFlowNode node)
                    node.GetValue();
                else if (token.Action is System.Action action)
                    action();
                else
                    Logger.LogError($"時間事件 {token.Name} 沒有可執行的動作 !!");
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
        }
    }
}
