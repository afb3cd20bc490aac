/*
 * Defines a battle buff as a data record: its columns are ordered by FieldOrder, and MoonSharp can
 * expose it to Lua scripts. After a row is parsed, OnAfterItemParse loads the icon sprite and the
 * buff's Lua script text. During battle, OnStartEvent and OnEndEvent apply and then revert the
 * stat changes of Continued buffs. OnEvent applies the changes of every other timing on each call
 * and counts Duration down unless the buff is Permanent. All three methods get their numbers from
 * UnitValueChange, which turns the Property array into a dictionary of per-stat deltas.
 */
using System;
using System.Collections.Generic;
using FileHelpers;
using Fenratro.Battle;
using Fenratro.Data.Converter;
using Fenratro.Flow;
using Fenratro.Resource;
using Fenratro.Utility;
using UnityEngine;
using Newtonsoft.Json;
using MoonSharp.Interpreter;

namespace Fenratro.Data
{
    /// <summary>
    /// MoonSharpUserData marks the type so MoonSharp can hand instances to Lua scripts as userdata
    /// once the type is registered.
    /// </summary>
    [MoonSharpUserData]
    public class BufferItem : Item, IAfterItemParse, ILuaScript
    {
        private string name;
        [FileHelpers.FieldOrderAttribute(5)]
        [DisplayName("名稱")]
        public string Name
        {
            get
            {
                return this.name;
            }
            // Every setter in this class returns early when the new value equals the old one, so
            // OnPropertyChanged fires only on real changes. Strings are compared ordinally, and
            // arrays, lists and sprites by reference.
            set
            {
                if (string.Equals(this.name, value, StringComparison.Ordinal))
                    return;
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }
        private string desc;
        [DisplayName("描述")]
        [FileHelpers.FieldOrderAttribute(10)]
        public string Desc
        {
            get
            {
                return this.desc;
            }
            set
            {
                if (string.Equals(this.desc, value, StringComparison.Ordinal))
                    return;
                this.desc = value;
                this.OnPropertyChanged("Desc");
            }
        }
        private BufferOrder order;
        [FileHelpers.FieldConverterAttribute(typeof(EnumConverter<BufferOrder>))]
        [DisplayName("優先度")]
        [FileHelpers.FieldOrderAttribute(12)]
        public BufferOrder Order
        {
            get
            {
                return this.order;
            }
            set
            {
                if (this.order == value)
                    return;
                this.order = value;
                this.OnPropertyChanged("Order");
            }
        }
        private string iconName;
        [FileHelpers.FieldOrderAttribute(15)]
        [DisplayName("圖片")]
        public string IconName
        {
            get
            {
                return this.iconName;
            }
            set
            {
                if (string.Equals(this.iconName, value, StringComparison.Ordinal))
                    return;
                this.iconName = value;
                this.OnPropertyChanged("IconName");
            }
        }
        /// <summary>
        /// Decides which event methods touch the unit. Continued applies its changes in
        /// OnStartEvent and reverts them in OnEndEvent. Every other value applies its changes on
        /// each OnEvent call, and only Permanent keeps its Duration there.
        /// </summary>
        private BufferTimimg timimg;
        [FileHelpers.FieldOrderAttribute(20)]
        [DisplayName("狀態持續類別")]
        [FileHelpers.FieldConverterAttribute(typeof(EnumConverter<BufferTimimg>))]
        public BufferTimimg Timimg
        {
            get
            {
                return this.timimg;
            }
            set
            {
                if (this.timimg == value)
                    return;
                this.timimg = value;
                this.OnPropertyChanged("Timimg");
            }
        }
        private bool visible;
        [DisplayName("隱藏BUFF")]
        [FileHelpers.FieldOrderAttribute(25)]
        public bool Visible
        {
            get
            {
                return this.visible;
            }
            set
            {
                if (this.visible == value)
                    return;
                this.visible = value;
                this.OnPropertyChanged("Visible");
            }
        }
        private int times;
        [FileHelpers.FieldOrderAttribute(30)]
        [DisplayName("次數")]
        public int Times
        {
            get
            {
                return this.times;
            }
            set
            {
                if (this.times == value)
                    return;
                this.times = value;
                this.OnPropertyChanged("Times");
            }
        }
        private bool stackable;
        [DisplayName("可堆疊回合 沒有就覆蓋")]
        [FileHelpers.FieldOrderAttribute(35)]
        public bool Stackable
        {
            get
            {
                return this.stackable;
            }
            set
            {
                if (this.stackable == value)
                    return;
                this.stackable = value;
                this.OnPropertyChanged("Stackable");
            }
        }
        private int maxTimes;
        [DisplayName("堆疊最大最大次數")]
        [FileHelpers.FieldOrderAttribute(40)]
        public int MaxTimes
        {
            get
            {
                return this.maxTimes;
            }
            set
            {
                if (this.maxTimes == value)
                    return;
                this.maxTimes = value;
                this.OnPropertyChanged("MaxTimes");
            }
        }
        /// <summary>
        /// With Percent, each Property value is a percentage of a base stat. With any other value,
        /// the Property value is added to the unit as it is.
        /// </summary>
        private ArithmeticType arithmetic;
        [FileHelpers.FieldConverterAttribute(typeof(EnumConverter<ArithmeticType>))]
        [DisplayName("計算方法")]
        [FileHelpers.FieldOrderAttribute(45)]
        public ArithmeticType Arithmetic
        {
            get
            {
                return this.arithmetic;
            }
            set
            {
                if (this.arithmetic == value)
                    return;
                this.arithmetic = value;
                this.OnPropertyChanged("Arithmetic");
            }
        }
        /// <summary>
        /// One amount per BattleProperty, and UnitValueChange skips entries that are zero. The
        /// field starts non-null, and OnAfterItemParse restores an empty array if parsing left it
        /// null.
        /// </summary>
        private EnumArray<BattleProperty, int> property = new EnumArray<BattleProperty, int>();
        [FileHelpers.FieldOrderAttribute(50)]
        [DisplayName("戰鬥數值")]
        [FileHelpers.FieldConverterAttribute(typeof(EnumIntArrayConverter<BattleProperty>))]
        public EnumArray<BattleProperty, int> Property
        {
            get
            {
                return this.property;
            }
            set
            {
                // Only replacing the whole array raises a notification; changing entries inside
                // the existing array does not.
                if (object.ReferenceEquals(this.property, value))
                    return;
                this.property = value;
                this.OnPropertyChanged("Property");
            }
        }
        /// <summary>
        /// Chooses the buff script: an empty value uses the item's own Id, "0" loads no script, and
        /// any other value names the script file.
        /// </summary>
        private string luafileId;
        [FileHelpers.FieldOrderAttribute(60)]
        [DisplayName("事件檔案")]
        public string LuafileId
        {
            get
            {
                return this.luafileId;
            }
            set
            {
                if (string.Equals(this.luafileId, value, StringComparison.Ordinal))
                    return;
                this.luafileId = value;
                this.OnPropertyChanged("LuafileId");
            }
        }
        /// <summary>
        /// Remaining turns for this buff. FieldHidden keeps it out of the file columns, and OnEvent
        /// decrements it for every timing except Permanent.
        /// </summary>
        private int duration;
        [Fenratro.Flow.Filter]
        [FileHelpers.FieldHiddenAttribute]
        public int Duration
        {
            get
            {
                return this.duration;
            }
            set
            {
                if (this.duration == value)
                    return;
                this.duration = value;
                this.OnPropertyChanged("Duration");
            }
        }
        [FileHelpers.FieldHiddenAttribute]
        [Fenratro.Flow.Filter]
        public Delegate buffevent;
        private Sprite icon;
        [FileHelpers.FieldHiddenAttribute]
        [Fenratro.Flow.Filter]
        public Sprite Icon
        {
            get
            {
                return icon;
            }
            // The setter is private, and the only place that assigns the icon is OnAfterItemParse.
            private set
            {
                if (object.ReferenceEquals(icon, value))
                    return;
                icon = value;
                this.OnPropertyChanged("Icon");
            }
        }
        private string luaCode;
        [FileHelpers.FieldHiddenAttribute]
        [Fenratro.Flow.Filter]
        public string LuaCode
        {
            get
            {
                return luaCode;
            }
            set
            {
                if (string.Equals(luaCode, value, StringComparison.Ordinal))
                    return;
                luaCode = value;
                OnPropertyChanged("LuaCode");
            }
        }
        private List<string> luaArgs = new List<string>();
        [Fenratro.Flow.Filter]
        [FileHelpers.FieldConverterAttribute(typeof(StringListConverter))]
        [FileHelpers.FieldHiddenAttribute]
        public List<string> LuaArgs
        {
            get
            {
                return luaArgs;
            }
            private set
            {
                if (object.ReferenceEquals(luaArgs, value))
                    return;
                luaArgs = value;
                OnPropertyChanged("LuaArgs");
            }
        }
        /// <summary>
        /// Runs after a row is parsed and turns the column values into runtime assets. The icon
        /// path is GameConfig.BufferIconPath formatted with IconName, and the step is skipped when
        /// IconName is empty.
        /// </summary>
        public void OnAfterItemParse(IResourceProvider res, IDataProvider data)
        {
            if (!IconName.IsNullOrEmpty())
            {
                Icon = res.Load<Sprite>(string.Format(GameConfig.BufferIconPath, IconName));
            }

            // Example: with LuafileId empty and Id "B01", the code loads BattleBuffScriptPath +
            // "B01.txt". With LuafileId "0", scriptId stays empty, so no script is loaded and
            // LuaCode keeps its earlier value.
            var scriptId = string.Empty;
            if (LuafileId.IsNullOrEmpty())
            {
                scriptId = Id;
            }
            else if (!LuafileId.Equals("0"))
            {
                scriptId = LuafileId;
            }

            if (!scriptId.IsNullOrEmpty())
            {
                LuaCode = res.LoadString(GameConfig.BattleBuffScriptPath + scriptId + ".txt");
            }

            // This check means the battle methods can enumerate Property without a null check.
            if (Property == null)
                Property = new EnumArray<BattleProperty, int>();
        }

        /// <summary>
        /// Only Continued buffs change the unit here, adding every delta once. Buffs with any other
        /// timing do nothing in this method.
        /// </summary>
        public void OnStartEvent(BattleUnit unit)
        {
            if (Timimg == BufferTimimg.Continued)
            {
                UnitValueChange(unit, out var dic);
                foreach (var item in dic)
                {
                    unit[item.Key] += item.Value;
                }
            }
        }

        /// <summary>
        /// Passing reverse=true makes UnitValueChange return negated deltas, so adding them undoes
        /// what OnStartEvent added. For percentage buffs on stats other than HP, MP and AP, it
        /// first works out the value the stat had before the buff.
        /// </summary>
        public void OnEndEvent(BattleUnit unit)
        {
            if (Timimg == BufferTimimg.Continued)
            {
                UnitValueChange(unit, out var dic, true);
                foreach (var item in dic)
                {
                    unit[item.Key] += item.Value;
                }
            }
        }

        /// <summary>
        /// Applies the deltas for buffs that are not Continued and returns the dictionary it
        /// applied. For Continued buffs it returns an empty dictionary, because their changes
        /// belong to OnStartEvent and OnEndEvent.
        /// </summary>
        public Dictionary<BattleProperty, int> OnEvent(BattleUnit unit)
        {
            var dic = new Dictionary<BattleProperty, int>();
            if (Timimg != BufferTimimg.Continued)
            {
                UnitValueChange(unit, out dic);
                foreach (var item in dic)
                {
                    unit[item.Key] += item.Value;
                }
            }

            // Continued buffs also lose one turn per call here, even though their stat changes
            // come from the start and end events.
            if (Timimg != BufferTimimg.Permanent)
            {
                Duration--;
            }

            return dic;
        }

        /// <summary>
        /// Reads the unit without changing it and builds one entry for each non-zero Property
        /// value; the callers add the entries to the unit. The reverse flag negates each result and
        /// changes how the percentage base is found for ordinary stats.
        /// </summary>
        private void UnitValueChange(BattleUnit unit, out Dictionary<BattleProperty, int> dic, bool reverse = false)
        {
            dic = new Dictionary<BattleProperty, int>();
            foreach (var item in Property)
            {
                if (item.Value != 0)
                {
                    int basebalue = item.Value;
                    // Percent example: curValue 10 with maxVaue 250 gives RoundToInt(250 * 10 *
                    // 0.01) = 25. Without Percent, the lambda returns curValue unchanged.
                    Func<int, int, int> ArithmethicValues = (int curValue, int maxVaue) =>
                    {
                        return Arithmetic == ArithmeticType.Percent ? Mathf.RoundToInt(maxVaue * curValue * .01f) : curValue;
                    }; 

                    // For HP, MP and AP the percentage base is the unit's maximum, not its current
                    // value. The delta is therefore the same at start and at end, and the end
                    // event reverts it exactly.
                    if (item.Key == BattleProperty.HP)
                    {
                        basebalue = ArithmethicValues(item.Value, unit.MaxHP);
                    }
                    else if (item.Key == BattleProperty.MP)
                    {
                        basebalue = ArithmethicValues(item.Value, unit.MaxMP);
                    }
                    else if (item.Key == BattleProperty.AP)
                    {
                        basebalue = ArithmethicValues(item.Value, unit.MaxAP);
                    }
                    else
                    {
                        // 結束時以加成前的數值計算百分比
                        int current = unit[item.Key];
                        // Example: Attack is 120 after a +20% buff on a base of 100. At the end,
                        // 120 * 100 / 120 = 100, then 20% of 100 gives 20, and the delta is -20.
                        if (reverse && Arithmetic == ArithmeticType.Percent)
                            current = Mathf.RoundToInt(current * 100f / (100 + item.Value));
                        basebalue = ArithmethicValues(item.Value, current);
                    }

                    // Negating the value at the end is what lets OnEndEvent undo OnStartEvent by
                    // simple addition.
                    var value = reverse ? -basebalue : basebalue;

                    dic.Add(item.Key, value);
                }
            }
        }
    }
}
