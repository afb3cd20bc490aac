using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Artemis.Blackboard;
using Fenratro.Data;
using Fenratro.Events;
using Fenratro.Features;
using Fenratro.Flow;
using Fenratro.Utility;
using UnityEngine;
using Xunit;

namespace Fenratro.Tests
{
    [Collection("Game")]
    public class CoreTests : IDisposable
    {
        readonly List<GameObject> scene = new List<GameObject>();

        public void Dispose()
        {
            foreach (var go in scene)
                UnityEngine.Object.Destroy(go);
        }

        TimeSystem NewClock()
        {
            Game.PlayData = new GameData();
            Game.Achievement = null;
            var go = new GameObject("Clock");
            scene.Add(go);
            var clock = go.AddComponent<TimeSystem>();
            Game.Time = clock;
            return clock;
        }

        // The start run on the Unity stand-in as example/ does it
        [Fact]
        public void StartCreatesTheServicesLoadsTheTablesAndBeginsANewGame()
        {
            using var folder = new TempFolder();
            // the player's appearance row, as the game ships it
            folder.Write("Config/TextFiles/AppearanceItem.txt", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Config", "TextFiles", "AppearanceItem.txt")));
            folder.Write("Config/TextFiles/StringTableItem.txt", "Id\tStringValue\nhello\tWorld\n");
            folder.Write("Config/TextFiles/CharacterPropertyItem.txt",
                "ID\tSurName\tName\tDescription\tLevel\tMaxExp\tMaxWeight\tProperty\nPlayer\t\tHero\t\t1\t100\t100\tMoney:50\n");
            var player = new GameObject("Player") { tag = GameConfig.PlayerTag };
            new GameObject("ma00000").transform.SetParent(player.transform);
            var host = new GameObject("Game");
            scene.Add(player);
            scene.Add(host);
            host.SetActive(false);
            var start = host.AddComponent<GameStart>();
            typeof(GameStart).GetField("dataPath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(start, folder.Root);
            host.SetActive(true);
            EngineLoop.Tick(50);

            Assert.Equal("World", Game.Data.Get<StringTableItem>("hello").StringValue);
            Assert.NotNull(Game.Event);
            Assert.NotNull(Game.Blackboard);
            Assert.NotNull(Game.Achievement);
            Assert.NotNull(Game.UI);
            Assert.NotNull(Game.EntityManager);
            Assert.NotNull(Game.Teammates);
            Assert.Same(host.GetComponent<Fenratro.Platform.WeGamePlatform>(), Game.Platform);
            Assert.Same(host.GetComponent<TimeSystem>(), Game.Time);
            Assert.Equal(GameConfig.PlayerTag, Game.PlayData.Player.Id);
            Assert.Equal(50, Game.PlayData.Player.Data[CharacterProperty.Money].Value);
            Assert.True(Game.Time.CurrentTime > GameConfig.DefaultWorldTime);
        }

        [Fact]
        public void TimedActionRunsOnceWhenTheWorldTimePassesIt()
        {
            var clock = NewClock();
            var data = new DataManager(null, null);
            data.Add(new AchievementItem { Id = "early", Mode = AchievementMode.Normal, DayLimited = 1, Condition = new Dictionary<string, int> { ["kills"] = 1 } });
            Game.Blackboard = new BlackBoard();
            Game.Event = new EventManager();
            Game.Achievement = new AchievementManager(data);
            Game.Achievement.InitTrigger(AchievementMode.Normal);
            var order = new List<string>();
            Game.Time.Register("late", (Action)(() => order.Add("late")), 1, 0);
            Game.Time.Register("soon", (Action)(() => order.Add("soon")), 0, 2);

            clock.Advance(TimeSpan.FromHours(1));
            Assert.Empty(order);
            Assert.Equal("soon", Game.Time.GetTimeToken("soon").Name);

            clock.Advance(TimeSpan.FromDays(2));
            Assert.Equal(new[] { "soon", "late" }, order);
            Assert.Null(Game.Time.GetTimeToken("soon").Name);
            Assert.Equal(2, Game.PlayData.DaysFromBeginning);
            // the new day ended the achievement past its day limit
            Game.Achievement.SetFlag(AchievementMode.Normal, "kills", 1);
            Assert.Empty(Game.PlayData.AvailableAchievement);

            clock.Advance(TimeSpan.FromDays(2));
            Assert.Equal(2, order.Count);
        }

        [Fact]
        public void FrameTickAdvancesTheWorldTimeUnlessItIsFrozen()
        {
            var clock = NewClock();
            clock.GameMinutesPerSecond = 60;
            bool fired = false;
            Game.Time.Register("tick", (Action)(() => fired = true), 0, 1);

            Game.PlayData.TimeFreezed = true;
            EngineLoop.Tick(100);
            Assert.False(fired);
            Assert.Equal(GameConfig.DefaultWorldTime, Game.Time.CurrentTime);

            Game.PlayData.TimeFreezed = false;
            EngineLoop.Tick(100);
            Assert.True(fired);
        }

        [Fact]
        public void UnregisteredActionNeverRuns()
        {
            var clock = NewClock();
            bool fired = false;
            Game.Time.Register("npc_item", (Action)(() => fired = true), 0, 1);
            Game.Time.Unregister(Game.Time.GetTimeToken("npc_item"));
            Game.Time.Unregister(Game.Time.GetTimeToken("never registered"));

            clock.Advance(TimeSpan.FromDays(1));
            Assert.False(fired);
        }

        [Fact]
        public void TimerCallsBackAfterItsDelayOnTheFrameTick()
        {
            int calls = 0;
            new Timer(0.1f, () => calls++).Start();
            EngineLoop.Tick(3);
            Assert.Equal(0, calls);
            EngineLoop.Tick(10);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void EventBasedCollectionsReportLastAndCurrentAndLetsTheHandlerRemove()
        {
            var dict = new EventBasedDictionary<string, int>();
            var seen = new List<(string, int, int)>();
            dict.ValueChanged += (key, last, current) =>
            {
                seen.Add((key, last, current));
                if (current == 0 && dict.ContainsKey(key))
                    dict.Remove(key);
            };

            dict.Add("a", 5);
            dict["a"] = 3;
            dict["a"] = 0;

            Assert.Equal(new[] { ("a", 0, 5), ("a", 5, 3), ("a", 3, 0), ("a", 0, 0) }, seen);
            Assert.False(dict.ContainsKey("a"));

            var list = new EventBasedList<string> { "x", "y" };
            var removed = new List<(int, string, string)>();
            list.ValueChanged += (index, last, current) => removed.Add((index, last, current));
            list.Clear();
            Assert.Equal(new[] { (1, "y", (string)null), (0, "x", null) }, removed);
        }

        [Fact]
        public void EventGoesToTheReceiversOfItsType()
        {
            var events = new EventManager();
            var hints = new List<HintEventArgs>();
            int others = 0;
            Action<HintEventArgs> receiver = hints.Add;
            events.Register(receiver);
            events.Register<UnhandledExceptionEventArgs>(e => others++);

            var hint = new HintEventArgs { Type = HintType.Money };
            events.Send(hint);
            events.Unregister(receiver);
            events.Send(new HintEventArgs());

            Assert.Same(hint, Assert.Single(hints));
            Assert.Equal(0, others);
        }

        [Fact]
        public void FlowGraphRunsItsActionsOnlyWhenItsConditionHolds()
        {
            Game.Blackboard = new BlackBoard();
            Game.PlayData = new GameData();
            var graph = BaseFlowGraph.Parse(
                "[{\"node\":\"FlagCondition\",\"flagName\":\"metTeacher\",\"op\":\"GreaterThen\",\"value\":1}," +
                "{\"node\":\"SetFlagAction\",\"flagName\":\"gold\",\"method\":\"Add\",\"value\":10}," +
                "{\"node\":\"GivenQuestAction\",\"type\":\"Given\",\"questId\":\"q1\"}]");

            Assert.False(graph.GetValue<bool>());
            Assert.Equal(0, Game.Blackboard.GetEntry<int>("gold"));

            Game.Blackboard.SetEntry("metTeacher", 1);
            Assert.True(graph.GetValue<bool>());
            Assert.Equal(10, Game.Blackboard.GetEntry<int>("gold"));
            Assert.Equal(QuestEventType.Given, Game.PlayData.Quest["q1"]);

            // the quest is given once: the second run stops at it
            Assert.Equal(Status.Failure, graph.GetValue());
        }

        [Theory]
        [InlineData(QuestEventType.Updated, null, false)]
        [InlineData(QuestEventType.Updated, QuestEventType.Given, true)]
        [InlineData(QuestEventType.Finished, QuestEventType.Updated, true)]
        [InlineData(QuestEventType.Finished, QuestEventType.Finished, false)]
        public void QuestEventNeedsAQuestGivenAndNotFinished(QuestEventType type, QuestEventType? before, bool allowed)
        {
            Game.PlayData = new GameData();
            if (before != null)
                Game.PlayData.Quest["q1"] = before.Value;

            Status status = new GivenQuestAction { type = type, questId = "q1" }.GetValue();

            Assert.Equal(allowed ? Status.Success : Status.Failure, status);
            Assert.Equal(allowed ? type : before, Game.PlayData.Quest.TryGetValue("q1", out var now) ? now : null);
        }
    }
}
