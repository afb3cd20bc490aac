using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fenratro.Battle;
using Fenratro.Data;
using Fenratro.Flow;
using Fenratro.Flow.Battle;
using Fenratro.Resource;
using UnityEngine;
using Xunit;

namespace Fenratro.Tests
{
    public class BattleTests
    {
        static Vector3 V(float x, float z, float y = 0f) => new Vector3(x, y, z);

        static BattleUnit Unit(int team, Vector3 position, string name = "u") => new BattleUnit(name)
        {
            Team = team, Position = position, HP = 100, MaxHP = 200, AP = 6, MaxAP = 6, MoveRangePerAP = 1f
        };

        static UnitSelector Selector(string cell) => (UnitSelector)new SelectorConverter().StringToField(cell);

        static SkillNodeItem Skill(string name, string selector, int ap, int attack, HurtType hurt = HurtType.None) => new SkillNodeItem
        {
            Name = name, Selector = Selector(selector), ActionPointCost = ap, BasicAttack = attack, HurtType = hurt
        };

        // A selector read from its table cell collects the units in its area
        [Theory]
        [InlineData("circle,1,3", 0f, 1f, new float[] { 0.3f, 0, 2, 0, 0, 3.4f, 4, 0, 2.5f, 2.5f }, "01100")]
        [InlineData("segment,0,4,0,90", 0f, 2f, new float[] { 0, 3, 1.5f, 1.2f, 3, 0.5f, 0, -2, -3, 0.5f }, "11000")]
        [InlineData("rect,1,5,0,2", 0f, 1f, new float[] { 0, 3, 1.3f, 3, 2, 3, 0, 0, 0, 0.6f }, "11001")]
        [InlineData("single,2", 0f, 1.8f, new float[] { 0, 2, 0.2f, 2, 0, 2.8f, 0, 1.8f, 0, 0 }, "10000")]
        public void SelectorCollectsTheUnitsInItsArea(string cell, float hitX, float hitZ, float[] xz, string expected)
        {
            var units = new List<BattleUnit>();
            for (int i = 0; i < xz.Length; i += 2)
                units.Add(Unit(1, V(xz[i], xz[i + 1]), "u" + i / 2));
            // one more unit in the area but too high above the caster
            units.Add(Unit(1, V(0, 2, 3f), "high"));
            var overlaps = new IBattleComponent[units.Count];

            int count = Selector(cell).Collect(V(0, 0), V(hitX, hitZ), units, overlaps);

            var got = overlaps.Take(count).ToList();
            Assert.Equal(expected, string.Concat(units.Take(expected.Length).Select(u => got.Contains(u) ? '1' : '0')));
            Assert.DoesNotContain(units.Last(), got);
        }

        [Fact]
        public void ChargeAndBlinkLandingPoints()
        {
            var controller = new BattleController(new BattleConfig { Position = V(0, 0), Radius = 20 });
            var attacker = Unit(0, V(0, 0));
            var target = Unit(1, V(3, 4));
            target.Forward = V(0, 1);

            var charge = (ChargeSelector)Selector("charge,0,2.5,0,1");
            Assert.True(charge.CheckChargePosition(attacker, target, (a, p) => controller.CanSeen(a.Position, p), out Vector3 landing));
            Assert.True((landing - V(1.5f, 2f)).magnitude < 1e-4f);

            var blink = (BlinkSelector)Selector("blink,6");
            Assert.True(blink.CheckBlinkPosition(attacker, target, out Vector3 behind));
            Assert.True((behind - V(3, 2.9f)).magnitude < 1e-4f);
        }

        [Theory]
        [InlineData("nowhere,1")]
        [InlineData("circle,x")]
        public void SelectorCellThatIsNotASelectorIsRefused(string cell)
        {
            Assert.Throws<FileHelpers.ConvertException>(() => Selector(cell));
        }

        // An AI among enemies and allies attacks, moves or rests
        [Fact]
        public void AiDecidesToAttackMoveOrRest()
        {
            var controller = new BattleController(new BattleConfig { Position = V(0, 0), Radius = 30 });
            var me = Unit(0, V(0, 0), "me");
            var punch = Skill("punch", "single,2", 2, 10);
            var palm = Skill("palm", "single,1", 3, 30);
            me.Skills = new List<ISkillNode> { punch, palm };
            var ally = Unit(0, V(0, 1), "ally");
            var enemy = Unit(1, V(0, 6), "enemy");
            foreach (var u in new[] { me, ally, enemy })
                controller.Add(u);
            var ai = new HatredAI(me, controller);

            // it moves within reach of the enemy (on the flat stand-in: onto the enemy's own position)
            Assert.Equal(Decision.Move, ai.Evaluate());
            Assert.InRange(ai.DecisionPosition.HorizontalDistance(enemy.Position), 0f, 2f);
            Assert.InRange(ai.DecisionPosition.HorizontalDistance(me.Position), 0f, me.MaxMoveRange);

            enemy.Position = V(0, 1.2f);
            Assert.Equal(Decision.Attack, ai.Evaluate());
            Assert.Same(palm, ai.DecisionSkill);
            Assert.Same(enemy, ai.DecisionTarget);
            Assert.Equal(enemy.Position, ai.DecisionPosition);

            me.AP = 1;
            Assert.Equal(Decision.Rest, ai.Evaluate());

            me.AP = 6;
            enemy.HP = 0;
            Assert.Equal(Decision.Rest, ai.Evaluate());
            Assert.Null(ai.DecisionTarget);
        }

        [Theory]
        [InlineData(0.9f, 6, 0f, HurtType.None, "palm")]
        [InlineData(1.8f, 6, 0f, HurtType.None, "punch")]
        [InlineData(0.9f, 2, 0f, HurtType.None, "punch")]
        [InlineData(2.8f, 6, 1f, HurtType.None, "punch")]
        [InlineData(0.05f, 6, 0f, HurtType.None, "rest")]
        [InlineData(2.8f, 6, 1f, HurtType.Sword, "sword")]
        public void AiSkillChoiceFollowsRangeApAndWeapon(float distance, int ap, float rangeAdd, HurtType weapon, string expected)
        {
            var controller = new BattleController(new BattleConfig { Position = V(0, 0), Radius = 30 });
            var me = Unit(0, V(0, 0));
            me.AP = ap;
            me.SkillRangeAdd = rangeAdd;
            me.Weapon = weapon;
            me.Skills = new List<ISkillNode>
            {
                Skill("punch", "single,2", 2, 10), Skill("palm", "single,1", 3, 30), Skill("sword", "single,2,0.8", 2, 50, HurtType.Sword)
            };
            var enemy = Unit(1, V(0, distance));
            enemy.Radius = 0.1f;
            controller.Add(me);
            controller.Add(enemy);
            var ai = new HatredAI(me, controller);

            var decision = ai.Evaluate();

            string got = decision == Decision.Attack ? ((SkillNodeItem)ai.DecisionSkill).Name : decision.ToString().ToLower();
            Assert.Equal(expected, got);
        }

        [Fact]
        public void HatredPicksTheHatedEnemyInReachAndForgetsRemovedUnits()
        {
            var controller = new BattleController(new BattleConfig { Position = V(0, 0), Radius = 30 });
            var me = Unit(0, V(0, 0));
            me.Skills = new List<ISkillNode> { Skill("punch", "single,2", 2, 10) };
            var ally = Unit(0, V(0, 1));
            var a = Unit(1, V(0, 3));
            var b = Unit(1, V(0, 2));
            var c = Unit(1, V(0, 8));
            foreach (var u in new[] { me, ally, a, b, c })
                controller.Add(u);
            var ai = new HatredAI(me, controller);
            ai.Evaluate();

            Assert.Same(b, ai.GetTarget());
            ai.AddHatred(a, 50);
            ai.AddHatred(c, 500);
            Assert.Same(a, ai.GetTarget());

            ai.AddHatred(b, 20000);
            Assert.Equal(10000f, ai.Hatred[b]);
            Assert.Same(b, ai.GetTarget());

            controller.Remove(b);
            Assert.False(ai.Hatred.ContainsKey(b));
            Assert.Same(a, ai.GetTarget());

            ai.AddHatredPercentage(50);
            Assert.Equal(75f, ai.Hatred[a]);
            ai.ClearHatred();
            Assert.Same(a, ai.GetTarget());
            Assert.DoesNotContain(ally, ai.GetEnemys());
        }

        // A flow graph of sequence and priority nodes run on the battle's events
        class Step : BattleNode, IUndo
        {
            public readonly List<string> Log;
            public readonly string Name;
            public readonly Status Result;
            public Step(List<string> log, string name, Status result = Status.Success) { Log = log; Name = name; Result = result; }
            public override Status GetValue() { Log.Add(Name); return Result; }
            public void Undo() { Log.Add("undo " + Name); }
        }

        [Fact]
        public void FlowGraphRunsItsNodesOnTheBattleEvent()
        {
            var log = new List<string>();
            var unit = Unit(0, V(0, 0));
            unit.Flow = new BattleFlowGraph
            {
                new BattleEventNode(BattleEventType.BeginBattle)
                {
                    new SequenceNode { child = { new Step(log, "a"),
                        new PriorityNode { child = { new Step(log, "b", Status.Failure), new Step(log, "c"), new Step(log, "d") } },
                        new Step(log, "e") } },
                    new PriorityNode { child = { new Step(log, "f", Status.Failure), new Step(log, "g", Status.Failure) } },
                    new Step(log, "h")
                },
                new BattleEventNode(BattleEventType.LearnSkill) { new Step(log, "skill") }
            };

            unit.OnEvent(BattleEventType.BeginBattle);

            Assert.Equal(new[] { "a", "b", "c", "e", "f", "g", "h" }, log);
        }

        [Fact]
        public void SkillFlowStopsAtTheFailureAndUndoesFromThere()
        {
            var log = new List<string>();
            var skillFlow = new PriorityChangedNode { child = { new Step(log, "a"), new Step(log, "b", Status.Failure), new Step(log, "c") } };
            var sequence = new SequenceNode { child = { new Step(log, "x", Status.Failure), new Step(log, "y") } };

            Assert.Equal(Status.Failure, skillFlow.GetValue());
            Assert.Equal(Status.Failure, sequence.GetValue());
            Assert.Equal(Status.Success, new PriorityNode().GetValue());

            Assert.Equal(new[] { "a", "b", "undo b", "undo c", "x" }, log);
        }

        // A skill's Lua changes its range and buffers on a copy shown to the player; the buffer ticks a unit's stats
        [Fact]
        public void SkillLuaChangesRangeAndBuffersAndTheBufferTicksTheTarget()
        {
            using var folder = new TempFolder();
            folder.Write(Path.Combine(GameConfig.SkillScriptPath, "s1.txt"),
                "function BeginBattle(unit)\n self:ChangeSelector('circle', 1, 3, 0, 0)\n" +
                " self:AddBuffer('poison')\n self:AddBuffer('guard')\n self:RemoveBuffer('guard')\nend");
            var data = new DataManager(null, null);
            var poison = new BufferItem { Id = "poison", Timimg = BufferTimimg.Turn, Duration = 2 };
            poison.Property[BattleProperty.HP] = -10;
            data.Add(poison, new BufferItem { Id = "guard" });
            var talent = new Condition { Type = ConditionType.Talent };
            var skill = new SkillNodeItem { Id = "s1", Selector = Selector("single,2"),
                LearningCondition = new List<Condition> { new Condition { Type = ConditionType.Property }, talent } };
            skill.OnAfterItemParse(new FileResourceProvider(folder.Root), data);

            var shown = skill.GetNodeAfterLua(new Character());
            shown.AddBuffer("poison");
            shown.AddBuffer("missing");

            Assert.Equal(2f, skill.Range);
            Assert.False(skill.HasBuffer());
            Assert.Equal(3f, shown.Range);
            Assert.Equal((1f, 3f), shown.Selector.GetAttackRange());
            Assert.Equal(new[] { "poison" }, shown.Buffer.Select(b => b.Id));
            Assert.Same(talent, Assert.Single(skill.GetLearn(ConditionType.Talent)));

            var target = Unit(1, V(0, 2));
            foreach (var buffer in shown.Buffer)
                buffer.OnEvent(target);
            var change = poison.OnEvent(target);
            Assert.Equal(80, target.HP);
            Assert.Equal(-10, change[BattleProperty.HP]);
            Assert.Equal(0, poison.Duration);
        }

        [Theory]
        [InlineData(BufferTimimg.Turn, ArithmeticType.Value, -10, 100, 90, 1, 90)]
        [InlineData(BufferTimimg.Turn, ArithmeticType.Percent, 10, 100, 120, 1, 120)]
        [InlineData(BufferTimimg.Continued, ArithmeticType.Value, 30, 130, 130, 1, 100)]
        [InlineData(BufferTimimg.Permanent, ArithmeticType.Value, 5, 100, 105, 2, 105)]
        public void BufferTimingDecidesWhenItsValueIsApplied(BufferTimimg timing, ArithmeticType arithmetic, int value,
            int hpAfterStart, int hpAfterEvent, int duration, int hpAfterEnd)
        {
            var unit = Unit(0, V(0, 0));
            var buffer = new BufferItem { Timimg = timing, Arithmetic = arithmetic, Duration = 2 };
            buffer.Property[BattleProperty.HP] = value;

            buffer.OnStartEvent(unit);
            Assert.Equal(hpAfterStart, unit.HP);
            buffer.OnEvent(unit);
            Assert.Equal(hpAfterEvent, unit.HP);
            Assert.Equal(duration, buffer.Duration);
            buffer.OnEndEvent(unit);
            Assert.Equal(hpAfterEnd, unit.HP);
        }
    }
}
