using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Fenratro.Data;
using Fenratro.Data.Converter;
using Fenratro.Features.Wearing;
using Fenratro.Flow;
using Fenratro.Resource;
using Fenratro.Utility;
using FileHelpers;
using UnityEngine;
using Xunit;

namespace Fenratro.Tests
{
    public class DataTests : IDisposable
    {
        private readonly TempFolder folder = new TempFolder();

        public void Dispose() => folder.Dispose();

        // a table as UTF-8 with its byte order mark
        private void WriteTable(string name, params string[] lines) => folder.Write("Config/TextFiles/" + name + ".txt", "\uFEFF" + string.Join("\n", lines));

        // The tables a run writes, read by the real AsyncDataManager through the file provider.
        [Fact]
        public async Task LoadsTablesLinksThemAndRunsAfterParse()
        {
            WriteTable("AppearanceItem",
                "ID\tDesc\tModelName\tHair",
                "ap_base\tbase\tmb01\th1, h2",
                "ap_child\tchild\tother" + new string('\t', 21) + "ap_base");
            WriteTable("NpcTalkItem",
                "ID\tType\tNext\tFalse\tTalkID\tImage\tMessage\tButtons\tAnimations\tCondition",
                "t1\tOption\tt2\t\tk1\tLeft\thello\tt2,t3\twave,nod\t[]",
                "t2\tDialog\t\t\t\t\tsecond",
                "t3\tRumor\t\t\t\t\tthird");
            WriteTable("FormulaItem", "ID\tFormula", "fm_test\tprice * 2 + 1");
            WriteTable("StringTableItem", "ID\tStringValue", "hello\tHi {0}");

            var provider = new FileResourceProvider(folder.Root);
            var data = new AsyncDataManager(null);
            await data.RestAsync(provider);

            var child = data.Get<AppearanceItem>("ap_child");
            Assert.Same(data.Get<AppearanceItem>("ap_base"), child.Module);
            Assert.Equal("mb01", child.ModelName);
            Assert.Equal(new List<string> { "h1", "h2" }, child.Hair);

            var t1 = data.Get<NpcTalkItem>("t1");
            Assert.Equal(NpcTalkItem.eTalkItemType.Option, t1.TalkItemType);
            Assert.Same(data.Get<NpcTalkItem>("t2"), t1.NextDialog);
            Assert.Equal(new[] { "t2", "t3" }, t1.ButtonList.ConvertAll(t => t.Id));
            Assert.Equal(new List<string> { "wave", "nod" }, t1.Animations);
            Assert.True(t1.Condition.GetValue<bool>());
            Assert.Null(t1.NextFalseDialog);
            Assert.Equal(3, data.Get<NpcTalkItem>().Count);
            Assert.Equal(3, t1.GetAllTalkItem().Count);

            Assert.Equal(21, data.Get<FormulaItem>("fm_test").Evaluate(("price", 10)));
            Assert.Equal("Hi {0}", data.GetString("hello"));
            Assert.Null(data.Get<StringTableItem>("missing"));

            Assert.Contains(("UseItem", "use01"), new AnimationMappingItem { UseItem = "use01" });
            var wear = new WearItem { Head_F = "hat1" };
            Assert.Equal("hat1", wear.WearParams[AttachPointType.ha_Head_F]);
            wear.Head_F = "hat2";
            Assert.Equal("hat2", wear.WearParams[AttachPointType.ha_Head_F]);
        }

        [Fact]
        public async Task ResetReadsOneTableAgain()
        {
            WriteTable("StringTableItem", "ID\tStringValue", "a\told");
            var provider = new FileResourceProvider(folder.Root);
            var data = new AsyncDataManager(provider);
            Assert.Equal("old", data.GetString("a"));

            WriteTable("StringTableItem", "ID\tStringValue", "a\tnew");
            await data.ResetAsync<StringTableItem>(provider);
            Assert.Equal("new", data.GetString("a"));
        }

        [Fact]
        public void BadCellThrowsWithLineAndColumnAndLeavesItsTableOut()
        {
            var text = "ID\tType\n" + "t1\tOption\n" + "\n" + "t2\tNope\n";
            var e = Assert.Throws<ConvertException>(() => new ParallelizedCsvDataSource<NpcTalkItem>(Encoding.UTF8.GetBytes(text)));
            Assert.Equal(4, e.LineNumber);
            Assert.Equal(2, e.ColumnNumber);
            Assert.Equal("TalkItemType", e.FieldName);
            Assert.Equal(typeof(NpcTalkItem.eTalkItemType), e.FieldType);

            WriteTable("NpcTalkItem", text.Split('\n'));
            WriteTable("StringTableItem", "ID\tStringValue", "a\tfine");
            var data = new AsyncDataManager(new FileResourceProvider(folder.Root));
            Assert.Null(data.Get<NpcTalkItem>("t1"));
            Assert.Equal("fine", data.GetString("a"));
        }

        [Fact]
        public void LooksUpThroughSubclassTablesAndFillsTablesByHand()
        {
            var data = new DataManager(null, null);
            data.Add(new NormalInventoryItem { Id = "it1" });
            data.Add(new EquipInventoryItem { Id = "it2" });
            Assert.IsType<EquipInventoryItem>(data.Get<InventoryItem>("it2"));
            Assert.Equal(new[] { "it1", "it2" }, new List<string>(data.Get<InventoryItem>().Keys));
            Assert.Null(data.Get<NormalInventoryItem>("it2"));
        }

        public static TheoryData<ConverterBase, string, object> Cells => new TheoryData<ConverterBase, string, object>
        {
            { new EnumConverter<NpcTalkItem.eTalkItemType>(), " rumor", NpcTalkItem.eTalkItemType.Rumor },
            { new StringListConverter(), "a, b,,c", new List<string> { "a", "b", "c" } },
            { new StringDictionaryConverter(), "it1:2, it2:1", new Dictionary<string, int> { ["it1"] = 2, ["it2"] = 1 } },
            { new EnumIntDictionaryConverter<HurtType>(), "Sword:5,1:-2", new Dictionary<HurtType, int> { [HurtType.Sword] = 5, [HurtType.Fist] = -2 } },
            { new Data.EnumIntArrayConverter<HurtType>(), "Blade:3", new EnumArray<HurtType, int> { [HurtType.Blade] = 3 } },
            { new EnumListConverter<HurtType>(), "Fist, 4", new List<HurtType> { HurtType.Fist, HurtType.Staff } },
            { new EnumStringDictionaryConverter<HurtType>(), "fist:idle_a", new Dictionary<HurtType, string> { [HurtType.Fist] = "idle_a" } },
            { new TimeRangeListConverter(), "8-12, 18-22", new List<(int, int)> { (8, 12), (18, 22) } },
            { new IgnoreCastBoolConverter(), "Yes", true },
            { new Vector3Converter(), "(1.5, 0, -3)", new Vector3(1.5f, 0, -3) },
            { new ColorConverter(), "#FF000080", new Color(1, 0, 0, 128 / 255f) },
            { new Data.JsonConverter<List<int>>(), "[1,2]", new List<int> { 1, 2 } },
        };

        [Theory]
        [MemberData(nameof(Cells))]
        public void ConvertersReadTheirCellFormat(ConverterBase converter, string cell, object expected)
        {
            Assert.Equal(expected, converter.StringToField(cell));
        }

        [Theory]
        [InlineData("price * (maxDurability - durability) / maxDurability", 75)]
        [InlineData("-(2 + price) * 3 / 4", -77)]
        [InlineData("price / 4 + .5", 25)]
        public void FormulaComputes(string formula, int expected)
        {
            var item = new FormulaItem { Id = "fm", Formula = formula };
            Assert.Equal(expected, item.Evaluate(new Dictionary<string, int> { ["price"] = 100, ["maxDurability"] = 40, ["durability"] = 10 }));
        }

        [Theory]
        [InlineData("price + bonus", typeof(FormatException))]
        [InlineData("(price + 1", typeof(FormatException))]
        [InlineData("price 2", typeof(FormatException))]
        [InlineData("price / (price - 100)", typeof(DivideByZeroException))]
        public void BadFormulaThrows(string formula, Type error)
        {
            var item = new FormulaItem { Id = "fm", Formula = formula };
            Assert.Throws(error, () => item.Evaluate(("price", 100)));
        }
    }
}
