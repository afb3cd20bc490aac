/*
 * Describes one gate that a character must pass, built either from a split text row or through the
 * editor properties, and answers it on demand. The constructor or the typed setters fill Type,
 * Value1, Value2 and Operator. CheckCondition then reads a property, clicked talent nodes or the
 * player inventory, depending on Type, and compares the result with GetCheck. The outcome is also
 * kept in IsOK until the next check.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using Fenratro.Flow;
using Fenratro.Data;
using Fenratro.Utility;
using System.Collections.Generic;

namespace Fenratro.Data
{
    public class Condition
    {
        private enum Member
        {
            type,
            value1,
            value2,
            op
        }

        /// <summary>
        /// Attached item, set only through SetItem; TalentItem and InventoryItem are typed views of
        /// it that come back null when the item is another kind.
        /// </summary>
        [JsonIgnore, Filter]
        Item item;

        [DisplayName("條件類型")]
        public ConditionType Type { get; set; }

        [DisplayName("數值一")]
        public string Value1 { get; set; }

        [DisplayName("數值二")]
        public string Value2 { get; set; }

        [DisplayName("比較值")]
        public Operator Operator { get; set; }

        [Filter, JsonIgnore]
        public TalentItem TalentItem => item as TalentItem;

        [Filter, JsonIgnore]
        public InventoryItem InventoryItem => item as InventoryItem;

        [Filter, JsonIgnore]
        public string OperatorString
        {
            // Display symbol for Operator; GreaterThen and LessThen show the inclusive signs
            // because GetCheck compares with >= and <=. Any other Operator gives an empty string.
            get
            {
                string symbol = string.Empty;
                switch (Operator)
                {
                    case Operator.GreaterThen: symbol = "≧"; break;
                    case Operator.Equal: symbol = "="; break;
                    case Operator.LessThen: symbol = "≦"; break;
                    case Operator.NotEqual: symbol = "!="; break;
                }
                return symbol;
            }
        }

        [JsonIgnore, Filter]
        public bool IsOK { get; private set; }

        public Condition()
        {
            Type = ConditionType.None;
        }

        /// <summary>
        /// Columns are read by position from Member: type, value1, value2, then an optional op. At
        /// least three entries are needed, and Enum.Parse throws on an unknown name. With only
        /// three entries, Operator keeps its default.
        /// </summary>
        public Condition(string[] array)
        {
            Type = (ConditionType)Enum.Parse(typeof(ConditionType), array[(int)Member.type]);
            Value1 = array[(int)Member.value1].Trim();
            Value2 = array[(int)Member.value2].Trim();
            if (array.Length > (int)Member.op)
                Operator = (Operator)Enum.Parse(typeof(Operator), array[(int)Member.op]);
        }

        /// <summary>
        /// Compares the measured value1 with the required value2 using Operator. Any Operator not
        /// listed here passes.
        /// </summary>
        bool GetCheck(int value1, int value2)
        {
            switch (Operator)
            {
                case Operator.GreaterThen: return value1 >= value2;
                case Operator.Equal: return value1 == value2;
                case Operator.LessThen: return value1 <= value2;
                case Operator.NotEqual: return value1 != value2;
                default: return true;
            }
        }

        /// <summary>
        /// 數值檢查
        /// </summary>
        /// <param name="character">角色</param>
        /// <returns>是否滿足</returns>
        public bool CheckCondition(Character character)
        {
            // Resets first so that a Type not handled below reports false, while None passes.
            IsOK = false;
            if (Type == ConditionType.None)
                IsOK = true;

            if (Type == ConditionType.Property)
            {
                CharacterProperty value1 = (CharacterProperty)Enum.Parse(typeof(CharacterProperty), Value1);
                // A Value2 that does not parse leaves value2 at 0, so the check compares against
                // zero.
                int.TryParse(Value2, out int value2);

                IsOK = GetCheck(character.Data[value1].Value, value2);
            }
            else if (Type == ConditionType.Talent)
            {
                // IndexOf is -1 when Value2 is not among the clicked nodes and 0 or more when it
                // is, so Min gives -1 or 0. For example, a clicked node with Equal yields
                // GetCheck(0, 0), which is true.
                int index = Math.Min(character.TalentData.ClickedNodes.IndexOf(Value2), 0);

                IsOK = GetCheck(index, 0);
            }
            else if (Type == ConditionType.InventoryItem)
            {
                var inventory = Game.PlayData.PlayerInventory;
                // Counts across every inventory entry with the item id in Value1; needCount falls
                // back to 0 if Value2 is not a number.
                List<InventoryEx> items = inventory.FindAll(x => x.ItemId == Value1);
                int count = inventory.CheckCount(items);
                int.TryParse(Value2, out int needCount);
                IsOK = GetCheck(count, needCount);
            }
            else if (Type == ConditionType.TalentType)
            {
                TalentType type = (TalentType)Enum.Parse(typeof(TalentType), Value1);
                int.TryParse(Value2, out int needCount);

                // Matches by the prefix of the node id: TalentType value 1 counts ids "1", "12"
                // and "105" alike.
                int count = character.TalentData.ClickedNodes.Where(id => id.StartsWith(((int)type).ToString())).Count();

                IsOK = GetCheck(count, needCount);
            }
            return IsOK;
        }


        [DisplayName("當類型是武功的時候才有用")]
        [JsonIgnore]
        public CharacterProperty Property
        {
            get
            {
                // Enum.Parse also accepts the numeric text that the setter writes, so both names
                // and numbers in Value1 work. Other types, or an empty Value1, read as HP.
                if (Type == ConditionType.Property
                    && !Value1.IsNullOrEmpty())
                    return (CharacterProperty)Enum.Parse(typeof(CharacterProperty), Value1);
                else return CharacterProperty.HP;
            }
            set
            {
                // Writes only while Type is Property; otherwise the assignment is dropped.
                if (Type == ConditionType.Property)
                    Value1 = ((int)value).ToString();
            }
        }

        [DisplayName("當類型是擁有天賦類別總個數的時候才有用")]
        [JsonIgnore]
        public TalentType TypeTalent
        {
            get
            {
                TalentType talType;

                // Falls back to Fast for another Type, an empty Value1 or text that does not
                // parse.
                if (Type == ConditionType.TalentType && !Value1.IsNullOrEmpty())
                    try
                    {
                        talType = (TalentType)Enum.Parse(typeof(TalentType), Value1);
                    }
                    catch
                    {
                        talType = TalentType.Fast;
                    }
                else return TalentType.Fast;
                return talType;
            }
            set
            {
                if (Type == ConditionType.TalentType)
                    Value1 = ((int)value).ToString();
            }
        }

        public void SetItem(Item item)
        {
            this.item = item;
        }

        /// <summary>
        /// Writes the type as its integer and then both values, for example "1,3,10" for Type 1,
        /// Value1 "3", Value2 "10".
        /// </summary>
        public override string ToString()
        {
            return $"{(int)Type}" +
                $",{Value1}" +
                $",{Value2}";
        }
    }
}
