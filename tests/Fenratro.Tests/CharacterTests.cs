using System;
using System.Collections.Generic;
using System.Linq;
using Artemis;
using Fenratro.Animation;
using Fenratro.Battle;
using Fenratro.Data;
using Fenratro.Events;
using Fenratro.Features;
using Fenratro.Flow;
using Fenratro.FSM.Player;
using Fenratro.Platform;
using Fenratro.Resource;
using Fenratro.Utility;
using UnityEngine;
using Xunit;

namespace Fenratro.Tests
{
    [Collection("Game")]
    public class CharacterTests : IDisposable
    {
        static readonly string AttackFlag = GameConfig.AchievementTitle + "CharacterProperty" + (int)CharacterProperty.Attack;

        readonly TempFolder folder = new TempFolder();
        WeGamePlatform platform;

        public void Dispose()
        {
            if (platform != null)
                UnityEngine.Object.Destroy(platform.gameObject);
            Environment.SetEnvironmentVariable("RAIL_ROOT", null);
            Game.Platform = null;
            folder.Dispose();
        }

        // The platform over a rail folder of this test.
        WeGamePlatform NewPlatform()
        {
            Environment.SetEnvironmentVariable("RAIL_ROOT", folder.Root);
            return platform = new GameObject("Platform").AddComponent<WeGamePlatform>();
        }

        // A new game on the game's own services: the player (Attack 10) and a teammate-to-be from the character table.
        DataManager NewGame(List<HintEventArgs> hints, params (string path, string text)[] files)
        {
            foreach (var (path, text) in files)
                folder.Write(path, text);
            var data = new DataManager(null, null);
            var stats = new EnumArray<CharacterProperty, int>();
            stats[CharacterProperty.Attack] = 10;
            data.Add(new CharacterPropertyItem { Id = GameConfig.PlayerTag, SurName = "李", Name = "逍遙", Level = 1, MaxExp = 100, Property = stats },
                new CharacterPropertyItem { Id = "mate", Name = "阿奴", Level = 1 });
            TestGame.Start(data, folder.Root);
            Game.Event.Register<HintEventArgs>(hints.Add);
            return data;
        }

        [Fact]
        public void CreatePlayerBindsThePlayerWhoseChangesSendHintsSetFlagsAndStartTeammateTalks()
        {
            var hints = new List<HintEventArgs>();
            var data = NewGame(hints);
            data.Add(new AppearanceItem { Id = GameConfig.PlayerAppearanceId, Hair = new List<string> { "hair01" } });
            var prefab = new GameObject("PlayerStateMachine");
            prefab.AddComponent<PlayerStateMachine>();
            ((FileResourceProvider)Game.Resource).Add("FSM/PlayerStateMachine", prefab);
            var player = new GameObject("Player") { tag = GameConfig.PlayerTag };
            var avatar = new GameObject("ma00000");
            avatar.transform.SetParent(player.transform);
            avatar.AddComponent<Animator>();
            var hair = new GameObject("hair01");
            hair.transform.SetParent(avatar.transform);
            hair.SetActive(false);

            PlayerStateMachine fsm = Game.PlayData.CreatePlayer(Game.EntityManager.Create(GameConfig.PlayerTag));

            Assert.Same(player, fsm.Player);
            Assert.True(hair.activeSelf);
            Assert.NotNull(avatar.GetComponent<AnimatorEventPlayer>());
            Assert.Equal(GameConfig.PlayerName, Game.EntityManager.GetComponent<CharacterData>(GameConfig.PlayerTag).Name);

            Game.PlayData.Teammates.Add("mate");
            data.Add(new NpcTalkItem { Id = "talk1" });
            data.Add(new TeammateInteractItem { Id = "ti1", CharacterID = "mate", TriggerTime = InteractTriggerTime.MoralChanged,
                TriggerType = InteractTriggerType.Up, NpcTalkItem = new List<NpcTalkItem> { data.Get<NpcTalkItem>("talk1") } });
            Game.PlayData.Player.AddProperty(CharacterProperty.Attack, 5, true);
            Game.PlayData.Player.AddProperty(CharacterProperty.Moral, 3, true);

            Assert.Equal(new[] { HintType.CharacterPropertyUp, HintType.MoralUp }, hints.Select(h => h.Type));
            Assert.Equal("5", hints[0].Value);
            Assert.Equal(15, Game.Achievement.GetEntry<int>(AttackFlag));
            Assert.Equal(("mate", "talk1"), Game.PlayData.PendingTalkItemId.Dequeue());
        }

        [Fact]
        public void FoodBufferAddsItsBonusEachTriggerAndTakesItBackWhenItExpires()
        {
            var hints = new List<HintEventArgs>();
            var data = NewGame(hints);
            var clock = new GameObject("Clock").AddComponent<TimeSystem>();
            Game.Time = clock;
            data.Add(new NormalBufferItem { Id = "fish", Name = "烤魚", TotalTime = 2, TriggerTime = 1,
                Property = new Dictionary<CharacterProperty, int> { { CharacterProperty.Attack, 3 } } });
            Character character = Game.PlayData.Character[GameConfig.PlayerTag];

            Game.PlayData.AddNormalBuffer(character, data.Get<NormalBufferItem>("fish"), true);
            clock.Advance(TimeSpan.FromHours(1));
            Assert.Equal(22, character.Data[CharacterProperty.Attack].Value);
            clock.Advance(TimeSpan.FromHours(1));

            Assert.Equal(10, character.Data[CharacterProperty.Attack].Value);
            Assert.False(Game.PlayData.NormalBuffers.ContainsKey(character.Id));
            HintEventArgs hint = Assert.Single(hints);
            Assert.Equal((HintType.FoodBufferDisappeared, "李逍遙", "烤魚"), (hint.Type, hint.StringName, hint.Value));
        }

        // A replaced buffer, skipped hours and a leaving teammate each take back just what the food gave
        [Fact]
        public void SkippedHoursCountFoodBuffersDownAndALeavingTeammateLosesHis()
        {
            var hints = new List<HintEventArgs>();
            var data = NewGame(hints);
            var clock = new GameObject("Clock").AddComponent<TimeSystem>();
            Game.Time = clock;
            var attack = new Dictionary<CharacterProperty, int> { { CharacterProperty.Attack, 2 } };
            data.Add(new NormalBufferItem { Id = "tea", Name = "茶", TotalTime = 3, TriggerTime = 1, Property = attack },
                new NormalBufferItem { Id = "cake", TotalTime = 4, TriggerTime = 1, Property = attack });
            Character character = Game.PlayData.Character[GameConfig.PlayerTag];
            Game.PlayData.AddNormalBuffer(character, data.Get<NormalBufferItem>("tea"), false);
            clock.Advance(TimeSpan.FromHours(1));
            Assert.Equal(16, character.Data[CharacterProperty.Attack].Value);

            Game.PlayData.AddNormalBuffer(character, data.Get<NormalBufferItem>("cake"), false);
            clock.Advance(TimeSpan.Zero);
            Assert.Equal(18, character.Data[CharacterProperty.Attack].Value);
            Game.PlayData.SetAllNormalBufferValue(1);
            Assert.Equal(3, Game.PlayData.NormalBuffers[character.Id].triggerCount);

            Game.PlayData.TemmateRemove(character.Id);
            Assert.False(Game.PlayData.NormalBuffers.ContainsKey(character.Id));
            Assert.Equal(10, character.Data[CharacterProperty.Attack].Value);
            Assert.Equal(HintType.FoodBufferDisappeared, Assert.Single(hints).Type);
        }

        // The title's Lua script also runs on each learned talent.
        [Fact]
        public void AutoLearnNodeLearnsTheNextTalentAndTheNodeItOpens()
        {
            var data = NewGame(new List<HintEventArgs>(),
                ("Config/Talent/Fast_TalentTree.json", "{\"Vertices\":[{\"Id\":\"0001\",\"IsStart\":true},{\"Id\":\"0002\"}],\"Edges\":[{\"Source\":\"0001\",\"Target\":\"0002\"}]}"),
                ("Config/Talent/Power_TalentTree.json", "{\"Vertices\":[{\"Id\":\"1001\",\"IsStart\":true}],\"Edges\":[]}"));
            data.Add(new TalentItem { Id = "0001", Values = new Dictionary<TalentProperty, int> { { TalentProperty.Speed, 5 } },
                    PropertyValues = new Dictionary<CharacterProperty, int> { { CharacterProperty.Attack, 2 } } },
                new TalentItem { Id = "0002", OpenNextId = "1001" },
                new TalentItem { Id = "1001", Values = new Dictionary<TalentProperty, int> { { TalentProperty.Speed, 1 } } });
            data.Add(new NicknameItem { Id = "sage", LuaCode = "function LearnTalent(id) character.Exp = character.Exp + 1 end" });
            Character player = TestGame.BindPlayer();
            player.EquipNickName("sage");

            player.TalentData.AutoLearnNode(player, TalentType.Power);
            for (int i = 0; i < 3; i++)
                player.TalentData.AutoLearnNode(player, TalentType.Fast);

            // 0002 opens 1001, already learned: it is neither counted nor added twice
            Assert.Equal(new[] { "1001", "0001", "0002" }, player.TalentData.ClickedNodes);
            Assert.Equal(6, player.TalentData.Values[TalentProperty.Speed]);
            Assert.Equal(12, player.Data[CharacterProperty.Attack].Value);
            Assert.True(player.TalentData.IsTreeNodeAllLearned(TalentType.Fast));
            Assert.Equal(3, player.Exp);
            Assert.Equal(1, Game.Achievement.GetEntry<int>(GameConfig.AchievementTitle + "TalentType1"));
        }

        [Fact]
        public void AchievementUnlocksWhenItsFlagReachesItsValue()
        {
            var hints = new List<HintEventArgs>();
            var data = NewGame(hints);
            data.Add(new AchievementItem { Id = "strong", Name = "力大無窮", Mode = AchievementMode.OneGame, DayLimited = -1,
                Condition = new Dictionary<string, int> { { AttackFlag, 15 } } });
            Character player = TestGame.BindPlayer();
            Game.Achievement.InitTrigger(AchievementMode.OneGame);

            player.AddProperty(CharacterProperty.Attack, 2, true);
            Assert.Empty(Game.PlayData.AvailableAchievement);
            player.AddProperty(CharacterProperty.Attack, 3, true);

            Assert.Equal(new[] { "strong" }, Game.PlayData.AvailableAchievement);
            Assert.Contains(hints, h => h.Type == HintType.Achievement && h.StringName == "力大無窮");
            Assert.Equal(15, Game.Blackboard.GetEntry<int>(AttackFlag));
        }

        [Theory]
        [InlineData("Property", "Attack", "10", "Equal", true)]
        [InlineData("Property", "Attack", "9", "LessThen", false)]
        [InlineData("Talent", "", "0002", "Equal", true)]
        [InlineData("Talent", "", "0002", "NotEqual", false)]
        [InlineData("Talent", "", "0009", "NotEqual", true)]
        [InlineData("InventoryItem", "herb", "3", "GreaterThen", true)]
        [InlineData("InventoryItem", "herb", "4", "GreaterThen", false)]
        [InlineData("TalentType", "Fast", "2", "Equal", true)]
        [InlineData("None", "", "", "NotEqual", true)]
        public void ConditionComparesTheCharacterWithEachOperator(string type, string value1, string value2, string op, bool expected)
        {
            NewGame(new List<HintEventArgs>());
            Character player = TestGame.BindPlayer();
            player.TalentData.ClickedNodes.AddRange(new[] { "0001", "0002", "1001" });
            player.Inventory.Add(new InventoryEx { ItemId = "herb", Count = 3 });
            var condition = new Condition(new[] { type, value1, value2, op });

            Assert.Equal(expected, condition.CheckCondition(player));
            Assert.Equal(expected, condition.IsOK);
        }

        [Fact]
        public void EventScriptHelpersAskSkillsAndTeachFormulasAndQuests()
        {
            var data = NewGame(new List<HintEventArgs>());
            data.Add(new AlchemyFormulaItem { Id = "f1" });
            Game.PlayData.Character["mate"].SkillTree.LearnSkill("book1", "sk1");
            var events = new NormalEventController();

            Assert.True(events.HasSkill("mate", "sk1"));
            Assert.False(events.HasSkill(GameConfig.PlayerTag, "sk1"));
            Assert.False(events.HasSkill("nobody", "sk1"));
            Assert.False(events.AnyHasSkill("sk1"));
            Game.PlayData.Teammates.Add("mate");
            Assert.True(events.AnyHasSkill("sk1"));
            Game.PlayData.Character[GameConfig.PlayerTag].SkillTree.LearnSkill("book2", "sk2");
            Assert.True(events.AnyHasSkill("sk2"));

            events.LearnForge("f1");
            events.QuestAction((int)QuestEventType.Given, "q1");
            Assert.True(Game.PlayData.NewFormulas.ContainsKey("f1"));
            Assert.Equal(QuestEventType.Given, Game.PlayData.Quest["q1"]);
        }

        [Fact]
        public void TeleporterMovesThePlayerOnceItIsAvailable()
        {
            NewGame(new List<HintEventArgs>());
            var player = new GameObject("Player");
            Game.PlayerFSM = new GameObject("FSM").AddComponent<PlayerStateMachine>();
            Game.PlayerFSM.Player = player;
            var teleporter = new TeleporterItem { Id = "tp1", Position = new Vector3(1, 2, 3) };

            teleporter.MoveHere();
            Assert.Equal(Vector3.zero, player.transform.position);
            teleporter.isAvailable = true;
            teleporter.MoveHere();

            Assert.Equal(new Vector3(1, 3, 3), player.transform.position);
            Assert.Equal(new Vector3(1, 3, 3), Game.PlayData.PlayerPostioion);
        }

        [Fact]
        public void LevelSkillAndAreaChangesOfThePlayerSetTheirFlagsAndStartTheTeammateTalk()
        {
            var hints = new List<HintEventArgs>();
            var data = NewGame(hints);
            data.Add(new NicknameItem { Id = "sage", LuaCode = "function LearnSkill(id) character.Exp = character.Exp + 10 end" });
            data.Add(new NpcTalkItem { Id = "angry" });
            data.Add(new TeammateInteractItem { Id = "ti1", CharacterID = "mate", TriggerTime = InteractTriggerTime.AreaFriendlyChanged,
                TriggerType = InteractTriggerType.Down, Area = Area.鐵匠舖, NpcTalkItem = new List<NpcTalkItem> { data.Get<NpcTalkItem>("angry") } });
            Character player = TestGame.BindPlayer();
            player.EquipNickName("sage");
            Game.PlayData.Teammates.Add("mate");

            player.AddExp(250, false, true);
            player.SkillTree["book1"].IsExpert = true;
            player.SkillTree.LearnSkill("book1", "sk1");
            Assert.Equal(50, player.Exp);
            EngineLoop.Tick(10);
            Game.Achievement.SetAreaFriendly(Area.鐵匠舖, -2);

            Assert.Equal((3, 60), (player.Level, player.Exp));
            Assert.Equal(3, Game.Blackboard.GetEntry<int>(GameConfig.AchievementTitle + "Level"));
            Assert.Equal(1, Game.Achievement.GetEntry<int>(GameConfig.AchievementTitle + "LearnSkill"));
            Assert.Equal(-2, Game.Achievement.GetEntry<int>(GameConfig.AchievementTitle + "Area" + (int)Area.鐵匠舖));
            HintEventArgs hint = Assert.Single(hints);
            Assert.Equal((HintType.AreaFriendlyDown, "Area101", "2"), (hint.Type, hint.StringName, hint.Value));
            Assert.Equal(("mate", "angry"), Game.PlayData.PendingTalkItemId.Dequeue());
        }

        [Fact]
        public void AchievementFlagsTheWinnerAndTheCarriedGameFlagsOutliveTheGame()
        {
            NewGame(new List<HintEventArgs>());
            Game.Platform = NewPlatform();
            TestGame.BindPlayer().Level = 9;
            Game.Achievement.SetFlag(AchievementMode.Total, "wins", 1);
            Game.Achievement.SetGameFlags(new Dictionary<string, int> { { "GameDifficulty", 3 }, { "heirloom", 1 } });
            Game.Achievement.SavePlayerWinnerData();

            NewGame(new List<HintEventArgs>()).Add(new AchievementItem { Id = "veteran", Mode = AchievementMode.Total, DayLimited = -1,
                Condition = new Dictionary<string, int> { { "wins", 2 } } });
            Game.Achievement.LoadData();
            Game.Achievement.ApplyGameFlag();
            Game.Achievement.SetFlag(AchievementMode.Total, "wins", 1);

            Assert.Equal((9, "SkillTree000_000"), (Game.Achievement.LastPlayerData.Level, Game.Achievement.CounterSkill));
            Assert.Equal((GameDifficulty.Hard, 1), (Game.PlayData.Difficulty, Game.Blackboard.GetEntry<int>("heirloom")));
            Assert.Equal(new[] { "veteran" }, Game.PlayData.AvailableAchievement);
        }

        [Fact]
        public void AFoodBufferCarriedThroughASaveGivesItsBonusOnceAndTakesItAllBack()
        {
            var data = NewGame(new List<HintEventArgs>());
            var clock = new GameObject("Clock").AddComponent<TimeSystem>();
            Game.Time = clock;
            data.Add(new NormalBufferItem { Id = "fish", TotalTime = 4, TriggerTime = 1,
                Property = new Dictionary<CharacterProperty, int> { { CharacterProperty.Attack, 3 } } });
            NewPlatform();
            Game.PlayData.AddNormalBuffer(Game.PlayData.Character[GameConfig.PlayerTag], data.Get<NormalBufferItem>("fish"), false);
            clock.Advance(TimeSpan.FromHours(2));

            Assert.True(platform.SaveFile(Game.PlayData, "slot1.save"));
            Game.PlayData = platform.LoadFile("slot1.save");
            Character character = Game.PlayData.Character[GameConfig.PlayerTag];
            Assert.Equal(22, character.Data[CharacterProperty.Attack].Value);
            clock.Advance(TimeSpan.FromHours(2));

            Assert.Equal(10, character.Data[CharacterProperty.Attack].Value);
        }

        [Fact]
        public void CreatePlayerFailsWithoutThePlayerObjectOrItsStateMachinePrefab()
        {
            var data = NewGame(new List<HintEventArgs>());
            data.Add(new AppearanceItem { Id = GameConfig.PlayerAppearanceId });
            Assert.Null(Game.PlayData.CreatePlayer(new Entity()));

            new GameObject("ma00000").transform.SetParent(new GameObject("Player") { tag = GameConfig.PlayerTag }.transform);
            var entity = new Entity();
            Assert.Null(Game.PlayData.CreatePlayer(entity));
            Assert.NotNull(entity.GetComponent<CharacterData>());
        }

        [Fact]
        public void AchievementsPastTheirDayLimitOrWithDisabledFlagsNeverUnlock()
        {
            var data = NewGame(new List<HintEventArgs>());
            data.Add(new AchievementItem { Id = "early", Mode = AchievementMode.Normal, DayLimited = 2, Condition = new Dictionary<string, int> { { "kills", 1 } } },
                new AchievementItem { Id = "total", Mode = AchievementMode.Total, DayLimited = -1, Condition = new Dictionary<string, int> { { "wins", 1 } } });
            Game.Achievement.InitTrigger(AchievementMode.Normal);
            Game.Achievement.InitTrigger(AchievementMode.Total);
            Game.PlayData.DisabledAchievementFlags.Add("wins", new List<string>());

            Game.Achievement.CheckDayLimited(3);
            Game.Achievement.SetFlag(AchievementMode.Normal, "kills", 1);
            Game.Achievement.SetFlag(AchievementMode.Total, "wins", 1);

            Assert.Equal(1, Game.Blackboard.GetEntry<int>("kills"));
            Assert.Equal(0, Game.Achievement.GetEntry<int>("wins"));
            Assert.Empty(Game.PlayData.AvailableAchievement);
        }

        [Fact]
        public void BadLuaIsSkippedAndRemovedLuaNoLongerRuns()
        {
            NewGame(new List<HintEventArgs>());
            Character mate = Game.PlayData.Character["mate"];
            Game.PlayData.AddLuaEvnet("broken", "function LearnSkill(");
            Game.PlayData.AddLuaEvnet("mate", "function LearnSkill(id) character.Exp = character.Exp + 1 end");

            Game.PlayData.OnEvent(BattleEventType.LearnSkill, "sk1");
            Game.PlayData.RemoveLuaEvnet("mate");
            Game.PlayData.OnEvent(BattleEventType.LearnSkill, "sk1");

            Assert.Equal(1, mate.Exp);
        }
    }
}
