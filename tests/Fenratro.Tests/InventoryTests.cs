using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Fenratro.Audio;
using Fenratro.Data;
using Fenratro.Events;
using Fenratro.Features;
using Fenratro.Flow;
using Fenratro.Resource;
using Fenratro.UI;
using Fenratro.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Fenratro.Tests
{
    [Collection("Game")]
    public class InventoryTests
    {
        static DataManager data;
        static Inventory Bag => Game.PlayData.PlayerInventory;
        static Character Player => Game.PlayData.Player;
        static Property Money(string id) => Game.PlayData.Character[id].Data[CharacterProperty.Money];

        // A new game on the game's own services; "mate" and "npc" (500 money) in the character table; the player is
        // bound and gets 1000 money through the money action that the blacksmith runs.
        static void NewGame()
        {
            SoundEffect.Played.Clear();
            data = new DataManager(null, null);
            var npcMoney = new EnumArray<CharacterProperty, int>();
            npcMoney[CharacterProperty.Money] = 500;
            data.Add(new CharacterPropertyItem { Id = GameConfig.PlayerTag, Name = "逍遙", Level = 1 },
                new CharacterPropertyItem { Id = "mate", Name = "阿奴", Level = 1 }, new CharacterPropertyItem { Id = "npc", Name = "鐵匠", Level = 1, Property = npcMoney });
            data.Add(new FormulaItem { Id = "fm_decompose", Formula = "price / 10" }, new FormulaItem { Id = "fm_store", Formula = "price * multiple / 2" },
                new FormulaItem { Id = "fm_repair", Formula = "price * (maxDurability - durability) / maxDurability" });
            foreach (var key in new[] { "InventoryDialogText", "UIDecomposeDialog1", "UIDecomposeDialog2", "UIDecomposeDialog3", "UIRepairDialog1", "InventoryTip98" })
                data.Add(new StringTableItem { Id = key, StringValue = key + "{0}" });
            TestGame.Start(data, Path.Combine(Path.GetTempPath(), "inventory-" + Guid.NewGuid().ToString("N")));
            InventoryReceiver.Register(Game.Event);
            Game.Time = new GameObject("Clock").AddComponent<TimeSystem>();
            TestGame.BindPlayer();
            new SetMoneyAction { method = SetFlagAction.Method.Add, value = 1000 }.GetValue();
        }

        static T Item<T>(string id, InventoryType type, int price = 100, InventoryLevel level = InventoryLevel.Normal) where T : InventoryItem, new()
        {
            var item = new T { Id = id, Name = "名" + id, Type = type, Level = level, BuyPrice = price, SellPrice = price, Icon = Game.Resource.Load<Sprite>(id) };
            if (item is EquipInventoryItem equip)
                equip.Durability = 100;
            data.Add(item);
            return item;
        }

        static InventoryEx Put(Inventory bag, string itemId, int count = 1, bool isNew = false)
        {
            bag.Add(new InventoryEx { ItemId = itemId, IsNew = isNew }, count);
            return bag.Last(x => x.ItemId == itemId);
        }

        // Sets serialized fields as the host's scene would: pairs of field name and value; a field the type lacks is skipped.
        static void Set(object o, params object[] pairs)
        {
            for (int i = 0; i < pairs.Length; i += 2)
                for (var t = o.GetType(); t != null; t = t.BaseType)
                    t.GetField((string)pairs[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)?.SetValue(o, pairs[i + 1]);
        }

        static T Make<T>(string name, Component parent = null) where T : Component
        {
            var go = new GameObject(name);
            if (parent) go.transform.SetParent(parent.transform);
            return go.AddComponent<T>();
        }

        // The grid as the host builds it: WgInventory over a scroll rect of 4 x 2 cells made from a cell prefab.
        static (WgInventory view, UILoopVerticalScrollRect scroll) Grid<TCell>() where TCell : UIScrollCellBase
        {
            var view = Make<WgInventory>("Inventory");
            var scroll = Make<UILoopVerticalScrollRect>("Scroll", view);
            var cell = Make<TCell>("Cell");
            Set(cell, "itemImage", Make<Image>("Icon", cell), "itemCount", Make<Text>("Count", cell), "newIcon", new GameObject("New"),
                "text", Make<Text>("Name", cell), "SelectedImage", Make<Image>("Selected", cell));
            Set(scroll, "cellPrefab", cell, "lineCount", 4, "pageLines", 2);
            Set(view, "inventory", scroll);
            return (view, scroll);
        }

        static string Icon(UIScrollCellBase cell) { var image = cell.GetComponentsInChildren<Image>(true)[0]; return image.gameObject.activeSelf ? (image.sprite ?? image.overrideSprite)?.name ?? "-" : "-"; }
        static string Count(UIScrollCellBase cell) => cell.GetComponentsInChildren<Text>(true)[0].text;
        static string Shown(UILoopVerticalScrollRect scroll) => string.Join(" ", scroll.Cells.Select(Icon));
        static string[] Stacks(Inventory bag) => bag.Select(i => i.ItemId + " " + i.Count).OrderBy(s => s).ToArray();

        static WgTipCell TipCell(string name, Component parent)
        {
            var cell = Make<WgTipCell>(name, parent);
            Set(cell, "cellImage", Make<Image>("Image", cell), "cellText_1", Make<Text>("Text1", cell), "cellText_2", Make<Text>("Text2", cell));
            return cell;
        }

        static WgInventoryTip Tip()
        {
            var go = new GameObject("Tip");
            go.SetActive(false);
            for (int i = 0; i < 14; i++) TipCell("Row" + i, go.transform);
            var effects = new GameObject("Effects");
            for (int i = 0; i < 3; i++) new GameObject("E" + i).transform.SetParent(effects.transform);
            var tip = go.AddComponent<WgInventoryTip>();
            Set(tip, "effectBlock", effects, "partitionLine", new GameObject("Line"), "effectTitle", Make<Text>("EffectTitle"));
            go.SetActive(true);
            return tip;
        }

        [Fact]
        public void TheBagShowsATabSortedAndPaddedAndUsesEquipsAndTipsItsItems()
        {
            NewGame();
            Item<NormalInventoryItem>("f01", InventoryType.Dish_Food).Property = new Dictionary<CharacterProperty, int> { { CharacterProperty.Attack, 5 } };
            Item<NormalInventoryItem>("f00", InventoryType.Dish_Food);
            Item<EquipInventoryItem>("a01", InventoryType.Cloth_Armor);
            Item<NormalInventoryItem>("iron", InventoryType.Cutting).UseTIme = InventoryUseTime.None;
            Put(Bag, "f01", 3, isNew: true); Put(Bag, "f00"); Put(Bag, "a01"); Put(Bag, "iron", 2);
            var (view, scroll) = Grid<WgInventoryCell>();
            var tabsGo = new GameObject("Tabs");
            for (int i = 0; i < 7; i++) Make<Text>("Count", Make<Image>("Badge", Make<WgButton>("Tab" + i, tabsGo.transform)));
            var tabs = tabsGo.AddComponent<WgInventoryTabs>();
            var tip = Tip();

            var controller = new PlayerInventoryController(Bag, view) { UpdateTabState = tabs.SetTabState, UpdateNewIcon = tabs.SetNewIconState, ShowTip = tip.ShowTip, HideTip = tip.Hide };
            controller.OnCharacterChange(Player);
            controller.ChangeType(3);
            controller.DoOrder();

            Assert.Equal("f00 f01 - - - - - -", Shown(scroll));
            Assert.Equal("3", Count(scroll.Cells[1]));
            Assert.True(tabs.transform.GetChild(3).GetChild(0).gameObject.activeSelf);
            Assert.False(tabs.transform.GetChild(1).GetChild(0).gameObject.activeSelf);
            scroll.SelectCell(1);
            Assert.True(tip.gameObject.activeSelf);
            Assert.Equal("名f01", tip.GetComponentsInChildren<WgTipCell>()[0].Text_1);

            scroll.ClickCell(1);
            Assert.Equal("InventoryDialogText{0}名f01", Game.UI.CurrentDialog.Message);
            Game.UI.CurrentDialog.Answer(true);
            Assert.Equal("2", Count(scroll.Cells[1]));
            Assert.Equal(5, Player.Data[CharacterProperty.Attack].Value);

            controller.ChangeType(5);
            scroll.ClickCell(0);
            Assert.Equal("2", Count(scroll.Cells[0]));

            controller.ChangeType(1);
            scroll.ClickCell(0);
            Assert.Equal("a01", Player.Equip[EquipType.Cloth].ItemId);
            Assert.Equal("-", Icon(scroll.Cells[0]));

            // the grid moves to another controller: the old one keeps nothing of it
            new PlayerInventoryController(Bag, view);
            Assert.Null(controller.OnePageCount);
            Assert.Null(controller.OneLineCount);
        }

        [Fact]
        public void InBattleOnlyDrugsWeaponsAndBattleItemsAreListedAndUsedWhenTheConditionAllows()
        {
            NewGame();
            Item<NormalInventoryItem>("d01", InventoryType.Drug_Medicine).UseTIme = InventoryUseTime.Battle;
            Item<NormalInventoryItem>("m01", InventoryType.Heal_Medicine).UseTIme = InventoryUseTime.None;
            Item<NormalInventoryItem>("m02", InventoryType.Heal_Medicine).UseTIme = InventoryUseTime.All;
            Item<EquipInventoryItem>("w01", InventoryType.Sword_Weapon);
            foreach (var id in new[] { "d01", "m01", "m02", "w01" }) Put(Bag, id);
            var (view, scroll) = Grid<WgInventoryCell>();
            var used = new List<string>();
            bool allowed = false;
            var controller = new BattleInventoryController(view);
            controller.UseDrug += i => used.Add("drug " + i.ItemId);
            controller.UseNormalItem += i => used.Add("item " + i.ItemId);
            controller.UseEquip += i => used.Add("equip " + i.ItemId);
            controller.UseItemCondition += () => allowed;

            Assert.Equal("d01 m02 - - - - - -", Shown(scroll));
            scroll.ClickCell(0);
            allowed = true;
            scroll.ClickCell(0);
            scroll.ClickCell(1);
            controller.ChangeType(1);
            scroll.ClickCell(0);
            Assert.Equal(new[] { "drug d01", "item m02", "equip w01" }, used);
        }

        [Fact]
        public void ChoosingABookOfTheOpenKindEquipsItAndGivesTheOldOneBack()
        {
            NewGame();
            var b01 = Item<SkillTreeItem>("b01", InventoryType.Sword_Book);
            Item<SkillTreeItem>("b02", InventoryType.Sword_Book);
            Item<SkillTreeItem>("b03", InventoryType.Blade_Book);
            Item<SkillTreeItem>("b04", InventoryType.Sword_Book);
            Player.Equip[EquipType.Book] = new InventoryEx { ItemId = "b02", Count = 1 };
            Player.CurrentNeiGongID = "b04";
            Put(Bag, "b01"); Put(Bag, "b03"); Put(Bag, "b04"); Put(Bag, "b02");
            data.Add(new StringTableItem { Id = "UISkillRemovebook", StringValue = "卸下" });
            var (view, scroll) = Grid<WgDecomposeInventoryCell>();
            SkillTreeItem chosen = null;
            var controller = new SkillBookInventoryController(Bag, Player, view) { UpdateSkillTree = item => chosen = item };

            controller.OnTabChange(1);
            Assert.Equal(new[] { "卸下", "名b02", "名b04", "名b01", "" }, scroll.Cells.Take(5).Select(c => c.GetComponentsInChildren<Text>(true)[1].text));
            scroll.ClickCell(3);
            Assert.Same(b01, chosen);
            Assert.Equal("b01", Player.Equip[EquipType.Book].ItemId);
            Assert.Equal("b01", Player.SkillTree.CurrentSkillTreeId);
            Assert.Equal(new[] { "b02 2", "b03 1", "b04 1" }, Stacks(Bag));

            // the other book picker shows the books in the grid it is built with
            var (bookView, bookScroll) = Grid<WgDecomposeInventoryCell>();
            new BookInventoryController(Bag, bookView);
            Assert.Equal(new[] { "名b03", "名b04", "名b02" }, bookScroll.Cells.Take(3).Select(c => c.GetComponentsInChildren<Text>(true)[1].text));
        }

        // The blacksmith's decompose screen as the host builds it.
        static (UIDecompose form, UILoopVerticalScrollRect scroll, WgDecompose panel) DecomposeScreen()
        {
            var form = Make<UIDecompose>("UIDecompose");
            var (view, scroll) = Grid<WgDecomposeInventoryCell>();
            var panel = Make<WgDecompose>("WgDecompose", form);
            Make<Text>("Label", Make<WgButton>("Decompose", panel));
            Set(panel, "btnDecompose", panel.GetComponentInChildren<WgButton>());
            foreach (var f in new[] { "totalMoneyTitle", "totalMoneyText", "totalMoneyUnit", "haveMoneyTitle", "haveMoneyText", "haveMoneyUnit" })
                Set(panel, f, Make<Text>(f, panel));
            Set(form, "wgInventory", view, "wgDecompose", panel, "wgTip", Tip(), "inventoryCellParent", scroll.transform);
            var result = Make<WgDecomposeResult>("Result");
            Set(result, "title", Make<Text>("Title", result), "btnConfirm", Make<WgButton>("Ok", result));
            for (int i = 0; i < 3; i++) TipCell("Row" + i, result);
            ((FileResourceProvider)Game.Resource).Add("UI/Widget/Decompose/WgDecomposeResult.prefab", result.gameObject);
            form.Show();
            EngineLoop.Tick();
            return (form, scroll, panel);
        }

        static string Text(Component panel, string name) => panel.transform.Find(name).GetComponent<Text>().text;
        static void PressDecompose(WgDecompose panel) => panel.GetComponentInChildren<WgButton>().Confrim.DownEvent.Invoke();

        [Fact]
        public void DecomposingTheChosenPiecesGivesHalfTheirMaterialsForMoneyAndFriendliness()
        {
            NewGame();
            Item<EquipInventoryItem>("w01", InventoryType.Sword_Weapon).BaseMaterials = new Dictionary<string, int> { { "iron", 3 } };
            Item<EquipInventoryItem>("w02", InventoryType.Blade_Weapon, 60);
            Item<NormalInventoryItem>("iron", InventoryType.Cutting);
            Item<NormalInventoryItem>("steel", InventoryType.Cutting);
            Put(Bag, "w01");
            Bag.Add(new InventoryEx { ItemId = "w02", ForgeMaterials = new Dictionary<string, int> { { "steel", 4 } } }, 1);
            // a decompose list built with its grid shows in it
            var (bound, boundScroll) = Grid<WgDecomposeInventoryCell>();
            new DecomposeInventoryController(Bag, bound);
            Assert.Equal("w01 w02 - - - - - -", Shown(boundScroll));
            var (form, scroll, panel) = DecomposeScreen();

            Assert.Equal("1000", Text(panel, "haveMoneyText"));
            scroll.ClickCell(0);
            scroll.ClickCell(1);
            Assert.Equal("16", Text(panel, "totalMoneyText"));
            PressDecompose(panel);
            Game.UI.CurrentDialog.buttonConfirm.Confrim.DownEvent.Invoke();

            Assert.Equal(new[] { "iron 2", "steel 2" }, Stacks(Bag));
            Assert.Equal(984, Player.Data[CharacterProperty.Money].Value);
            Assert.Equal(1, Game.PlayData.AreaFriendly[Area.鐵匠舖]);
            Assert.Contains("DecomposeFinish", SoundEffect.Played);
            var shown = Game.UI.Get<UIOverlay>().GetComponentInChildren<WgDecomposeResult>();
            Assert.Equal(new[] { "x2", "x2" }, shown.GetComponentsInChildren<WgTipCell>().Select(c => c.Text_2));
            // the same result panel shown again with more rows shows them all
            shown.UpdtaeView("again", Bag.Concat(new[] { new InventoryEx { ItemId = "w01" } }).ToDictionary(i => i, i => 1));
            Assert.Equal(new[] { "x1", "x1", "x1" }, shown.GetComponentsInChildren<WgTipCell>().Select(c => c.Text_2));
            Assert.Equal("- - - - - - - -", Shown(scroll));
        }

        [Theory]
        [InlineData(1000, false, true, "UIDecomposeDialog3")]
        [InlineData(5, true, true, "UIDecomposeDialog2")]
        [InlineData(1000, true, false, "UIDecomposeDialog1")]
        public void DecomposingNothingWithoutMoneyOrCancelledChangesNothing(int money, bool choose, bool answer, string dialog)
        {
            NewGame();
            new SetMoneyAction { method = SetFlagAction.Method.Assign, value = money }.GetValue();
            Item<EquipInventoryItem>("w01", InventoryType.Sword_Weapon);
            Put(Bag, "w01");
            var (form, scroll, panel) = DecomposeScreen();
            if (choose) scroll.ClickCell(0);
            PressDecompose(panel);
            Assert.StartsWith(dialog, Game.UI.CurrentDialog.Message);
            Game.UI.CurrentDialog.Answer(answer);
            Assert.Equal(money, Player.Data[CharacterProperty.Money].Value);
            Assert.Single(Bag);
            Assert.Null(Game.UI.CurrentDialog);
        }

        [Fact]
        public void RepairChargesWhatTheChosenPiecesNeededThenRepairsAllIncludingThePartysGear()
        {
            NewGame();
            Item<EquipInventoryItem>("w01", InventoryType.Sword_Weapon);
            Item<EquipInventoryItem>("a01", InventoryType.Cloth_Armor);
            Item<EquipInventoryItem>("w03", InventoryType.Spear_Weapon);
            Put(Bag, "w01").Durability = 50;
            Put(Bag, "a01");
            Game.PlayData.Teammates.Add("mate");
            var worn = new InventoryEx { ItemId = "w03", Count = 1, Durability = 40 };
            Game.PlayData.Character["mate"].Equip[EquipType.MajorWeapon] = worn;
            Item<EquipInventoryItem>("w04", InventoryType.Sword_Weapon);
            Player.Equip[EquipType.MajorWeapon] = new InventoryEx { ItemId = "w04", Count = 1, Durability = 70 };
            var (view, scroll) = Grid<WgDecomposeInventoryCell>();
            var costs = new List<int>();
            var controller = new RepairInventoryController(Bag) { UpdateTotalCost = costs.Add, UpdateHaveMoney = m => { } };
            controller.AddView(view);
            controller.DoOrder();
            controller.IniMoney();

            Assert.Equal("w04 w03 a01 w01 - - - -", Shown(scroll));
            scroll.ClickCell(2);
            scroll.ClickCell(3);
            Assert.Equal(50, costs.Last());
            controller.RepairSeletedItems();
            Assert.Equal(950, Player.Data[CharacterProperty.Money].Value);
            Assert.Equal(100, Bag.First(i => i.ItemId == "w01").Durability);

            controller.RepairAllItems();
            Assert.Equal("UIRepairDialog190", Game.UI.CurrentDialog.Message);
            Game.UI.CurrentDialog.Answer(true);
            Assert.Equal(860, Player.Data[CharacterProperty.Money].Value);
            Assert.Equal((100, 100), (worn.Durability, Player.Equip[EquipType.MajorWeapon].Durability));
            Assert.Equal(2, Game.PlayData.AreaFriendly[Area.鐵匠舖]);
            controller.RemoveEquipItems();
            Assert.DoesNotContain(Bag, i => i.ItemId == "w03");
        }

        [Fact]
        public void ThePickersOfReforgeForgeAndSmeltListTheirKindAndHandBackTheChoice()
        {
            NewGame();
            Item<EquipInventoryItem>("w01", InventoryType.Sword_Weapon);
            Item<EquipInventoryItem>("w05", InventoryType.Sword_Weapon, level: InventoryLevel.Special);
            Item<NormalInventoryItem>("iron", InventoryType.Cutting);
            Item<NormalInventoryItem>("jade", InventoryType.Cutting, level: InventoryLevel.Fine);
            Item<NormalInventoryItem>("herb", InventoryType.Cooking, level: InventoryLevel.Fine);
            foreach (var id in new[] { "w01", "w05", "iron", "jade", "herb" }) Put(Bag, id);
            var picked = new List<string>();
            Action<InventoryEx> pick = i => picked.Add(i.ItemId);
            Action close = () => picked.Add("x");
            var (view1, scroll1) = Grid<WgInventoryCell>();
            var (view2, scroll2) = Grid<WgInventoryCell>();
            var (view3, scroll3) = Grid<WgInventoryCell>();

            new ReforgeInventoryController(Bag, view1) { SetItemImage = pick, Close = close };
            new ForgeInventoryController(Bag, new List<InventoryType> { InventoryType.Material }, view2) { SetMaterial = pick, Close = close }.UpdateInventoryView();
            new SmeltInventoryController(Bag, new List<InventoryType> { InventoryType.Cutting }, InventoryLevel.Fine, null, view3) { SetMaterial = pick, Close = close }.UpdateInventoryView();

            Assert.Equal("w05 - - - - - - -", Shown(scroll1));
            Assert.Equal("iron jade herb - - - - -", Shown(scroll2));
            Assert.Equal("jade - - - - - - -", Shown(scroll3));
            scroll1.ClickCell(0); scroll2.ClickCell(2); scroll3.ClickCell(0); scroll3.ClickCell(1);
            Assert.Equal(new[] { "w05", "x", "herb", "x", "jade", "x" }, picked);
        }

        [Fact]
        public void StealingHidesUnlikelyItemsTakesASureOneAndNeverOneWithNoChance()
        {
            NewGame();
            foreach (var id in new[] { "d01", "d02", "d03" }) Item<NormalInventoryItem>(id, InventoryType.Drug_Medicine);
            var npcBag = new Inventory();
            foreach (var id in new[] { "d01", "d02", "d03" }) Put(npcBag, id);
            var (view, scroll) = Grid<WgInventoryCell>();
            var events = new List<string>();
            var controller = new StealInventoryController(npcBag, new List<int> { 100, 20, 0 }, view)
            {
                ShowTip = (r, i) => events.Add("tip " + i.ItemId), ShowProbability = p => events.Add("p" + p),
                SuccessSteal = i => events.Add("stole " + npcBag[i].ItemId), FailSteal = () => events.Add("failed"), Close = () => events.Add("close")
            };
            controller.UpdateInventoryView();

            Assert.Equal("d01 Icon_item_unknown Icon_item_unknown - - - - -", Shown(scroll));
            scroll.SelectCell(1);
            scroll.SelectCell(0);
            scroll.ClickCell(0);
            Assert.Equal(new[] { "p20", "tip d01", "p100", "stole d01", "close" }, events);
            for (int i = 0; i < 1000; i++) scroll.ClickCell(2);
            Assert.Equal(1000, events.Count(e => e == "failed"));
        }

        // An NPC trader (500 money in his row) who likes weapons (1), medicine (2) and hates poison (3), his goods and basket.
        static (NpcStoreInventoryController store, NpcSelectInventoryController basket, Inventory goods, UILoopVerticalScrollRect stall, UILoopVerticalScrollRect cart) Trader(List<Area> areas = null)
        {
            Item<EquipInventoryItem>("w01", InventoryType.Sword_Weapon, 200);
            Item<NormalInventoryItem>("d01", InventoryType.Drug_Medicine, 20);
            Item<NormalInventoryItem>("f01", InventoryType.Dish_Food);
            Item<NormalInventoryItem>("p01", InventoryType.Smear_Poison);
            var npc = Game.PlayData.Character["npc"];
            Put(npc.Inventory, "f01"); Put(npc.Inventory, "w01"); Put(npc.Inventory, "d01", 5); Put(npc.Inventory, "p01");
            var likes = new EnumArray<InventoryType, int>();
            likes[InventoryType.Weapon] = 1; likes[InventoryType.Medicine] = 2; likes[InventoryType.Poison] = 3;
            var entity = Game.EntityManager.Create("npc");
            entity.AddComponent(new NpcObjectComponent { Npc = new NpcItem { Id = "npc", FavoriteLevel = likes, Area = areas } });
            entity.AddComponent(new CharacterData(npc) { ReplenushInterval = 24 });
            var (stallView, stall) = Grid<WgInventoryCell>();
            var (cartView, cart) = Grid<WgInventoryCell>();
            var store = new NpcStoreInventoryController(entity, npc.Inventory, stallView);
            var cartGoods = new Inventory();
            var basket = new NpcSelectInventoryController("npc", cartGoods, cartView) { AddItemToOpposite = npc.Inventory.Add, AddToOtherSide = Bag.Add };
            basket.OpenOverlay = item => basket.RemoveCell(item, 1);
            store.AddItemToOpposite = cartGoods.Add;
            store.OnOppositeMoneyChange = v => basket.Money += v;
            store.OpenOverlay = item => store.RemoveCell(item, 2);
            store.UpdateInventoryView();
            return (store, basket, npc.Inventory, stall, cart);
        }

        [Fact]
        public void TradingMovesGoodsAtRunningPricesSettlesTheMoneyAndRestocksLater()
        {
            NewGame();
            var (store, basket, goods, stall, cart) = Trader();
            var tips = new List<string>();
            store.ShowTip = (r, i) => tips.Add(i.ItemId);
            var (view, mine) = Grid<WgInventoryCell>();
            var player = new PlayerStoreInventoryController(Bag, view) { favorites = store.favorites, ChangeOtherSideMoney = v => store.Money += v };

            Assert.Equal("w01 d01 f01 - - - - -", Shown(stall));
            stall.ClickCell(1);
            Assert.Equal("d01", tips.Last());
            stall.ClickCell(0);
            cart.ClickCell(0);
            stall.ClickCell(1);
            Assert.Equal(120, basket.Money);
            Assert.Equal("4", Count(stall.Cells[0]));
            player.Transaction(basket.Money);
            basket.Transaction();
            Assert.Equal(new[] { "d01 1", "w01 1" }, Stacks(Bag));

            var sold = new Inventory();
            var sale = new PlayerSelectInventoryController(sold) { AddToOtherSide = goods.Add };
            player.AddItemToOpposite = sold.Add;
            player.OnOppositeMoneyChange = v => sale.Money += v;
            store.ChangeOtherSideMoney = v => player.Money += v;
            mine.ClickCell(0);
            store.Transaction(sale.Money);
            sale.Transaction();
            player.UpdateMoney();
            store.UpdateMoney();

            Assert.Equal(900, Money(GameConfig.PlayerTag).Value);
            Assert.Equal(600, Money("npc").Value);
            Assert.Equal(new[] { "w01 1" }, Stacks(Bag));
            ((TimeSystem)Game.Time).Advance(TimeSpan.FromHours(25));
            Assert.Contains(goods, i => i.ItemId == "w01");
            Assert.Equal(500, Money("npc").Value);
        }

        [Theory]
        [InlineData("", 100)]
        [InlineData("_80", 80)]
        [InlineData("_90", 90)]
        public void AVillagesAchievementLowersItsPricesAndCancellingReturnsTheCart(string achievement, int price)
        {
            NewGame();
            if (achievement != "")
                Game.Blackboard.SetEntry(GameConfig.AchievementTitle + "Area" + (int)Area.鐵匠舖 + achievement, 1);
            var (store, basket, goods, stall, cart) = Trader(new List<Area> { Area.鐵匠舖 });
            stall.ClickCell(0);
            Assert.Equal(price, basket.Money);
            basket.OnClose();
            Assert.Equal(1, goods.Count(i => i.ItemId == "w01"));
        }

        [Fact]
        public void StacksMergeAndPiecesOfEquipmentStayApart()
        {
            NewGame();
            Item<EquipInventoryItem>("w01", InventoryType.Sword_Weapon);
            Item<NormalInventoryItem>("d01", InventoryType.Drug_Medicine);
            Put(Bag, "w01", 2); Put(Bag, "d01", 3); Put(Bag, "d01", 2);
            Assert.Equal(new[] { "d01 5", "w01 1", "w01 1" }, Stacks(Bag));
            Assert.NotEqual(Bag[0].Id, Bag[1].Id);
        }

        [Fact]
        public void ABookForOthersOnlyIsRefusedWithADialog()
        {
            NewGame();
            Item<SkillTreeItem>("b03", InventoryType.Blade_Book).CharacterOnlyList = new List<string> { "mate" };
            Put(Bag, "b03");
            var (view, scroll) = Grid<WgDecomposeInventoryCell>();
            var controller = new SkillBookInventoryController(Bag, Player, view);
            controller.OnTabChange(2);
            scroll.ClickCell(1);
            Assert.Null(Game.UI.CurrentDialog);
            EngineLoop.Tick(10);
            Assert.Equal("InventoryTip98{0}", Game.UI.CurrentDialog.Message);
            Assert.Null(Player.Equip[EquipType.Book]);
            Assert.Single(Bag);
        }
    }
}
