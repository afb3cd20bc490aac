using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fenratro.Audio;
using Fenratro.Data;
using Fenratro.Data.Graph;
using Fenratro.Resource;
using Fenratro.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Fenratro.Tests
{
    // The screens: titles, skill tree, talent tree view, character sheet, tabs.
    [Collection("Game")]
    public class ScreenTests : IDisposable
    {
        readonly TempFolder folder = new TempFolder();

        public void Dispose() => folder.Dispose();

        // ---- the host's part: objects built inactive, serialized fields set, then woken ----

        const BindingFlags Own = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static FieldInfo Field(object o, string name)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
                if (t.GetField(name, Own) is FieldInfo f) return f;
            throw new ArgumentException(name);
        }

        static void Set(object o, string name, object value) => Field(o, name).SetValue(o, value);

        static T Get<T>(object o, string name) => (T)Field(o, name).GetValue(o);

        static GameObject Go(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent);
            go.SetActive(active);
            return go;
        }

        static T Add<T>(Transform parent, string name = null) where T : Component => Go(name ?? typeof(T).Name, parent).AddComponent<T>();

        // A widget as its prefab gives it: each empty serialized object field gets a child object.
        static Component Build(Type type, Transform parent = null, Action<Component> setup = null)
        {
            var c = Go(type.Name, parent, active: false).AddComponent(type);
            Wire(c, 0);
            setup?.Invoke(c);
            c.gameObject.SetActive(true);
            return c;
        }

        static T Build<T>(Transform parent = null, Action<T> setup = null) where T : Component =>
            (T)Build(typeof(T), parent, c => setup?.Invoke((T)c));

        static void Wire(Component c, int depth)
        {
            for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(Own))
                {
                    Type ft = f.FieldType;
                    if (f.GetValue(c) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeFieldAttribute))) || !typeof(UnityEngine.Object).IsAssignableFrom(ft) || ft.IsAbstract || f.Name.EndsWith("Prefab"))
                        continue;
                    UnityEngine.Object value;
                    if (ft == typeof(GameObject))
                        value = Go(f.Name, c.transform);
                    else if (typeof(Component).IsAssignableFrom(ft))
                    {
                        var child = Go(f.Name, c.transform).AddComponent(ft);
                        if (depth < 2) Wire(child, depth + 1);
                        value = child;
                    }
                    else
                    {
                        value = (UnityEngine.Object)Activator.CreateInstance(ft, true);
                        value.name = f.Name;
                    }
                    f.SetValue(c, value);
                }
        }

        static void Confirm(WgButton button) => button.Confrim.DownEvent.Invoke();

        static void NewGame(params Item[] items)
        {
            var data = new DataManager(null, null);
            foreach (var g in items.GroupBy(i => i.GetType()))
            {
                var array = Array.CreateInstance(g.Key, g.Count());
                Array.Copy(g.ToArray(), array, array.Length);
                typeof(DataManager).GetMethod("Add").MakeGenericMethod(g.Key).Invoke(data, new object[] { array });
            }
            Game.Data = data;
            Game.Event = new EventManager();
            Game.UI = new UIManager();
            Game.PlayData = new GameData();
        }

        static StringTableItem Str(string id, string value) => new StringTableItem { Id = id, StringValue = value };

        // ---- titles ----

        [Fact]
        public void Titles_ChosenTitleIsCommittedToTheCharacter()
        {
            NewGame(new NicknameItem { Id = "defaultNickname", Name = "Nobody", isAvailable = true, isNew = false },
                    new NicknameItem { Id = "nn_hero", Name = "Hero", Description = "Brave", isAvailable = true },
                    new NicknameItem { Id = "nn_other", Name = "Other", isAvailable = true, OnlyAvailableFor = new List<string> { "someone" } },
                    new NicknameItem { Id = "nn_locked", Name = "Locked", isAvailable = false },
                    Str("UINicknameEquipping", "Worn"));
            Game.PlayData.AvailableNicknames.AddRange(new[] { "nn_other", "nn_hero", "nn_locked" });
            var hero = new Character { Id = "hero" };
            hero.EquipNickName("defaultNickname");

            var ui = Build<UINickname>(null, u =>
            {
                for (int i = 0; i < 3; i++) Build<WgNicknameCell>(Get<Transform>(Get<UILoopVerticalScrollRect>(u, "scrollRect"), "content"));
            });
            var scroll = Get<UILoopVerticalScrollRect>(ui, "scrollRect");
            string Label(string field) => Get<Text>(ui, field).text;
            string shown = null;
            bool overlayClosed = false;
            ui.Character = hero;
            ui.UpdateNickName = n => shown = n;
            ui.CloseOverlay = () => overlayClosed = true;

            Assert.Equal(new[] { "Nobody", "Hero" }, scroll.Cells.Select(c => Get<Text>(c, "text").text));
            Assert.Equal("Worn", Get<Text>(scroll.Cells[0], "equippingText").text);
            Assert.True(Get<GameObject>(scroll.Cells[1], "newIcon").activeSelf);
            Assert.Equal("Nobody", Label("titleText"));

            scroll.SelectCell(1);
            Assert.Equal(("Hero", "Brave"), (Label("nameText"), Label("descriptionText")));
            scroll.ClickCell(1);
            Assert.Equal(new[] { "", "Worn" }, scroll.Cells.Select(c => Get<Text>(c, "equippingText").text));

            Confirm(Get<WgButton>(ui, "closeButton"));
            Assert.Equal("nn_hero", hero.Nickname.Id);
            Assert.Equal("Hero", shown);
            Assert.True(overlayClosed);
            Assert.False(Game.Data.Get<NicknameItem>("nn_hero").isNew);
            Assert.False(ui.gameObject.activeSelf);

            // a character with no title to choose from shows an empty title
            string title = null;
            new NicknameController(new Character()) { UpdateNameTitle = t => title = t }.SetDefaultSelected();
            Assert.Equal("", title);
        }

        // ---- skill tree ----

        // The book "book1": sk1 -> sk2 (needs a herb), sk1 -> sk3 (needs 500 exp), on a bound player.
        Character SkillBook(int exp, int herbs, bool rootLearned)
        {
            NewGame(new SkillNodeItem { Id = "sk1", Name = "Root", NeedExp = 10, Type = SkillNodeType.Operative },
                    new SkillNodeItem { Id = "sk2", Name = "Second", NeedExp = 20, Type = SkillNodeType.Passive,
                        LearningCondition = new List<Condition> { new Condition { Type = ConditionType.InventoryItem, Value1 = "herb", Value2 = "1" } } },
                    new SkillNodeItem { Id = "sk3", Name = "Third", NeedExp = 500, Type = SkillNodeType.Active },
                    new SkillTreeItem { Id = "book1", Name = "Sword Book", SkillTreeId = "st1" },
                    new NormalInventoryItem { Id = "herb", Name = "Herb" },
                    Str("UISkillNodeClickDialog", "Learn {0} for {1}?"), Str("UISkillTransferExp", "Give {0}?"), Str("UISkillTransferNoExp", "None"));
            folder.Write("Config/SkillTree/st1.json",
                "{\"Vertices\":[{\"Id\":\"sk1\"},{\"Id\":\"sk2\"},{\"Id\":\"sk3\"}],\"Edges\":[{\"Source\":\"sk1\",\"Target\":\"sk2\"},{\"Source\":\"sk1\",\"Target\":\"sk3\"}]}");
            Game.Resource = new FileResourceProvider(folder.Root);
            var player = TestGame.BindPlayer(new Character { Id = GameConfig.PlayerTag }, new GameObject("ma00000"));
            player.MaxExp = 1000;
            player.SkillTree["book1"].CurrentExp = exp;
            if (rootLearned) player.SkillTree.LearnSkill("book1", "sk1");
            if (herbs > 0) player.Inventory.Add(new InventoryEx { ItemId = "herb" }, herbs);
            return player;
        }

        static WgTalentNode NodeWidget(Transform parent) =>
            Build<WgTalentNode>(parent, w => Set(w, "clickedImage", Add<Image>(w.transform, "clicked").gameObject));

        // The tree screen's part: a node widget per CreateNode, an edge widget per CreateEdge.
        static (Dictionary<string, WgTalentNode> nodes, Dictionary<string, WgTalentEdge> edges) Host(WgSkillTreeController ctl)
        {
            var layer = Go("Layer").transform;
            var nodes = new Dictionary<string, WgTalentNode>();
            var edges = new Dictionary<string, WgTalentEdge>();
            ctl.ClearNode = () => { nodes.Clear(); edges.Clear(); ctl.ClearWidgets(); };
            ctl.CreateNode = v =>
            {
                var node = (SkillNode)v[0];
                var w = nodes[node.Id] = NodeWidget(layer);
                w.SetIcon((Sprite)v[1]);
                ctl.SetNodeWidget(node, w);
            };
            ctl.CreateEdge = v => ctl.SetEdgeWidget((string)v[0], edges[(string)v[0]] = Build<WgTalentEdge>(layer));
            return (nodes, edges);
        }

        [Fact]
        public void SkillTree_LearnNodesSetInnerArtAndTransferExp()
        {
            var player = SkillBook(100, 2, false);
            var ctl = new WgSkillTreeController(player);
            var (nodes, edges) = Host(ctl);
            string title = null; int exp = -1; (string id, eSkillNodeType type, int point) tip = default;
            ctl.UpdateTitle = t => title = t;
            ctl.UpdateCurrentExp = e => exp = e;
            ctl.ShowSkillTip = (rect, item, type, point) => tip = (item.Id, type, point);
            ctl.NodeSelected = ctl.OnSelectNode;

            ctl.ChangeTree(null);
            Assert.Equal(("Sword Book", 100), (title, exp));
            nodes["sk2"].SelectEvent.Invoke();
            Assert.Equal(("sk2", eSkillNodeType.None, 100), tip);

            Confirm(nodes["sk1"]);
            Assert.Equal("Learn Root for 10?", Game.UI.CurrentDialog.Message);
            Game.UI.CurrentDialog.Answer(true);
            Assert.True(player.SkillTree.HasSkill("sk1"));
            Assert.Equal((90, 90), (exp, player.SkillTree["book1"].CurrentExp));
            Assert.True(Get<Image>(nodes["sk2"], "shinyImage").gameObject.activeSelf);
            Assert.False(Get<Image>(nodes["sk3"], "shinyImage").gameObject.activeSelf);
            Assert.Contains("LearnSkill", SoundEffect.Played);

            Confirm(nodes["sk2"]);
            Game.UI.CurrentDialog.Answer(true);
            Assert.Equal(1, player.Inventory.Where(i => i.ItemId == "herb").Sum(i => i.Count));
            Assert.Equal(70, player.SkillTree["book1"].CurrentExp);
            Assert.Equal(Get<Sprite>(edges["sk1->sk2"], "openImage"), Get<Image>(edges["sk1->sk2"], "line").sprite);
            Assert.Equal(Get<Sprite>(edges["sk1->sk3"], "image"), Get<Image>(edges["sk1->sk3"], "line").sprite);

            ctl.UseNeigongClick();
            Assert.Equal("book1", player.CurrentNeiGongID);

            ctl.TransferExp();
            Assert.Equal("Give 70?", Game.UI.CurrentDialog.Message);
            Game.UI.CurrentDialog.Answer(true);
            Assert.Equal((70, 0, 0), (player.Exp, player.SkillTree["book1"].CurrentExp, exp));
        }

        [Theory]
        [InlineData(100, 1, true, eSkillNodeType.CanClick)]
        [InlineData(100, 0, true, eSkillNodeType.None)]   // the herb is missing
        [InlineData(15, 1, true, eSkillNodeType.None)]    // too little exp
        [InlineData(100, 1, false, eSkillNodeType.None)]  // its parent is not learned
        public void SkillTree_NodeNeedsItsParentExpAndItems(int exp, int herbs, bool rootLearned, eSkillNodeType expected)
        {
            var ctl = new WgSkillTreeController(SkillBook(exp, herbs, rootLearned));
            var states = new Dictionary<string, eSkillNodeType>();
            ctl.CreateNode = v => states[((SkillNode)v[0]).Id] = (eSkillNodeType)v[3];
            ctl.ChangeTree(Game.Data.Get<SkillTreeItem>("book1"));
            Assert.Equal(expected, states["sk2"]);
            Assert.Equal(rootLearned ? eSkillNodeType.Clicked : eSkillNodeType.CanClick, states["sk1"]);
        }

        [Fact]
        public void SkillTree_FollowsTheBookExpAndRefusalsChangeNothing()
        {
            var player = SkillBook(5, 0, false);
            var ctl = new WgSkillTreeController(player);
            ctl.ChangeTree(Game.Data.Get<SkillTreeItem>("book1"));
            var sk1 = ctl.Graph.Vertices.First(n => n.Id == "sk1");
            ctl.NodeClick(sk1);
            Assert.Null(Game.UI.CurrentDialog);

            player.SkillTree["book1"].CurrentExp = 50;
            Assert.Equal(eSkillNodeType.CanClick, sk1.CurrentState);
            ctl.NodeClick(sk1);
            Game.UI.CurrentDialog.Answer(false);
            Assert.False(player.SkillTree.HasSkill("sk1"));
            Assert.Equal(50, player.SkillTree["book1"].CurrentExp);

            player.SkillTree["book1"].CurrentExp = 0;
            ctl.TransferExp();
            Assert.Equal("None", Game.UI.CurrentDialog.Message);
            Game.UI.CurrentDialog.Answer(true);
            Assert.Equal(0, player.Exp);
        }

        // ---- talent tree view ----

        [Fact]
        public void TalentTree_WidgetsFollowTheLearnedNodes()
        {
            NewGame();
            var tree = new GameBidirectionalTree<TalentNode>();
            var a = new TalentNode { Id = "a" }; var b = new TalentNode { Id = "b" }; var c = new TalentNode { Id = "c" };
            tree.AddVerticesAndEdge(new TreeEdge<TalentNode>(a, b));
            tree.AddVerticesAndEdge(new TreeEdge<TalentNode>(b, c));
            var ctl = new WgTreeController<TalentNode>(new Character()) { Graph = tree };
            var person = Build<WgTalentPerson>();
            var w = tree.Vertices.ToDictionary(n => n.Id, n => NodeWidget(person.nodeLayer));
            foreach (var n in tree.Vertices) ctl.SetNodeWidget(n, w[n.Id]);
            var edge = Build<WgTalentEdge>(person.edgeLayer);
            ctl.SetEdgeWidget("a->b", edge);
            ctl.Initialize();

            Assert.True(Get<Image>(w["a"], "shinyImage").gameObject.activeSelf);
            Confirm(w["b"]);
            Assert.Equal(eSkillNodeType.None, b.CurrentState);
            Confirm(w["a"]);
            Confirm(w["b"]);
            Assert.Equal(new[] { eSkillNodeType.Clicked, eSkillNodeType.Clicked, eSkillNodeType.CanClick }, new[] { a, b, c }.Select(n => n.CurrentState));
            Assert.True(Get<GameObject>(w["b"], "clickedImage").activeSelf);
            Assert.False(Get<Image>(w["b"], "shinyImage").gameObject.activeSelf);
            Assert.Equal(Get<Sprite>(edge, "openImage"), Get<Image>(edge, "line").sprite);
            Assert.Equal(Get<Sprite>(edge, "OpenedArrow"), Get<Image>(edge, "arrow").sprite);

            w["c"].SelectEvent.Invoke();
            Assert.Equal(1.3f, w["c"].transform.localScale.x, 3);
            var big = (Sprite)Activator.CreateInstance(typeof(Sprite), true);
            big.name = "Talent7001";
            w["c"].SetSize(big);
            Assert.Equal(new Vector2(64, 64), ((RectTransform)w["c"].transform).sizeDelta);

            var flow = Build<WgTalentFlowBackground>();
            EngineLoop.Tick(2);
            Assert.Equal(1.2f, flow.transform.localPosition.x, 3);
            flow.transform.localPosition = new Vector3(1825, 0, 0);
            EngineLoop.Tick();
            Assert.Equal(-2015f, flow.transform.localPosition.x, 3);
            UnityEngine.Object.Destroy(flow.gameObject);
        }

        // ---- character sheet ----

        static readonly Type Overview = typeof(UIBlock).Assembly.GetType("Fenratro.UI.WgCharacterOverview");

        [Fact]
        public void CharacterSheet_ShowsTheCharacterAndFollowsIt()
        {
            NewGame(new NicknameItem { Id = "defaultNickname", Name = "Nobody" },
                    new EquipInventoryItem { Id = "sword", Name = "Sword", Weight = 12 },
                    new NormalBufferItem { Id = "bun", Name = "Bun", Description = "HP +{0}", Property = new Dictionary<CharacterProperty, int> { { CharacterProperty.HP, 5 } } },
                    Str("UITeamLevelLabel", "Lv"));
            var hero = new Character { Id = "hero", SurName = "Li", Name = "Bai", Description = "A poet", Level = 3, MaxExp = 100, MaxWeight = 10 };
            hero.AddProperty(CharacterProperty.HP, 30, false);
            hero.AddProperty(CharacterProperty.MaxHP, 50, false);
            hero.AddProperty(CharacterProperty.Wounded, 2, false);
            hero.AddProperty(CharacterProperty.Moral, -3, false);
            hero.Equip[EquipType.MajorWeapon] = new InventoryEx { ItemId = "sword" };
            Game.PlayData.NormalBuffers.Add("hero", ("bun", 2, false));

            var ov = Build(Overview, null, c =>
            {
                var weapon = Build<WgEquip>(c.transform, e => e.equipType = EquipType.MajorWeapon);
                Set(c, "wgEquips", new List<WgEquip> { weapon, Build<WgEquip>(c.transform, e => e.equipType = EquipType.Fashion) });
                Set(c, "isShow3DModel", true);
                Set(c, "show3DModelPrefab", Go("Model").AddComponent<Show3DModel>().gameObject);
                var buffer = Get<WgCharacterBuffer>(c, "buffer");
                Set(buffer, "icons", Enumerable.Range(0, 3).Select(_ => Go("icon", buffer.transform)).ToArray());
                Set(buffer, "values", Enumerable.Range(0, 3).Select(_ => Add<Text>(buffer.transform)).ToArray());
            });
            Overview.GetMethod("SetData").Invoke(ov, new object[] { hero });
            EngineLoop.Tick(2);
            string Label(string field) => Get<Text>(ov, field).text;
            string Filled(string field) => Get<Text>(Get<WgFilled>(ov, field), "valueText").text;

            Assert.Equal(("LiBai", "Nobody", "A poet", "3", "Lv"), (Label("NameText"), Label("NicknameText"), Label("DescriptionText"), Label("LevelText"), Label("LevelLabel")));
            Assert.Equal(("30/50", 0.6f), (Filled("HpFilled"), Get<Slider>(Get<WgFilled>(ov, "HpFilled"), "filled").value));
            Assert.Equal("Sword", Get<Text>(Get<List<WgEquip>>(ov, "wgEquips")[0], "NameText").text);
            Assert.Equal("<color=#FF0000>12</color> / 10", Label("WeightText"));
            Assert.Equal("ma00000", Get<Show3DModel>(ov, "show3DModel").avatarObject.name);
            var moral = Get<WgCharacterPersonality>(ov, "Personality");
            Assert.Equal((-3f, true, false), (Get<Slider>(moral, "moralSider").value,
                Get<Image>(moral, "moralMinHighlight").gameObject.activeSelf, Get<Image>(moral, "moralMaxHighlight").gameObject.activeSelf));
            var buff = Get<WgCharacterBuffer>(ov, "buffer");
            Assert.Equal(new[] { true, false, false }, Get<GameObject[]>(buff, "icons").Select(i => i.activeSelf));
            Assert.Equal("2", Get<Text[]>(buff, "values")[0].text);
            var normal = Get<WgCharacterNormal>(ov, "normalBuff");
            Assert.Equal(("Bun", "HP +5", "2"), (Get<Text>(normal, "nameText").text, Get<Text>(normal, "effectText").text, Get<Text>(normal, "countText").text));

            hero.AddProperty(CharacterProperty.HP, -10, true);
            hero.Level = 4;
            hero.Equip[EquipType.MajorWeapon] = null;
            EngineLoop.Tick(2);
            Assert.Equal(("20/50", "4", "<color=#FFFFFF>0</color> / 10"), (Filled("HpFilled"), Label("LevelText"), Label("WeightText")));

            Confirm(Get<WgButton>(ov, "NicknameButton"));
            var chooser = Game.UI.Get<UINickname>();
            Assert.Same(hero, chooser.Character);
            chooser.UpdateNickName("Hero");
            Assert.Equal("Hero", Label("NicknameText"));
        }

        // ---- tabs ----

        [Fact]
        public void Tabs_ConfirmSwitchesAnEnabledTabAndShowsHints()
        {
            var tabs = Build<WgMainTabs>(null, t => { for (int i = 0; i < 3; i++) Build<WgMainTabButtons>(t.transform); });
            var buttons = Get<List<WgButton>>(tabs, "Tabs");
            int changed = -1;
            tabs.OnTabChange += i => changed = i;
            Confirm(buttons[1]);
            Assert.Equal((3, 1), (buttons.Count, changed));
            buttons[2].Interactable = false;
            Confirm(buttons[2]);
            Assert.Equal(1, changed);
            tabs.SetNewHint(2, true, "New!");
            Assert.True(Get<Image>(buttons[2], "hintImage").gameObject.activeSelf);
            Assert.Equal("New!", Get<Text>(buttons[2], "hintText").text);

#pragma warning disable CS0612, CS0618
            var old = Build<WgTabs>(null, t => { for (int i = 0; i < 3; i++) Add<UIButton>(t.transform); });
            int selected = -1;
            old.OnSelectButton = i => selected = i;
            old.Buttons[2].OnClickEvent.Invoke();
            Assert.Equal(new[] { true, true, false }, old.Buttons.Select(b => b.Interactable));
            Assert.Equal(2, selected);
            Assert.Same(old.Buttons[2].transform, Get<Image>(old, "selectSprite").transform.parent);
#pragma warning restore CS0612, CS0618
        }
    }
}
