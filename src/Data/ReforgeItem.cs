/*
 * Tab-delimited table row for a reforge entry, with columns mapped by FieldOrder. The list,
 * dictionary and hurt array are read through their converters. Each setter returns early when the
 * value is unchanged and otherwise raises OnPropertyChanged with the property's name. For List and
 * Dictionary, the check compares references, so changing the contents of the same instance raises
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Fenratro.Utility;

namespace Fenratro.Data
{
    [FileHelpers.DelimitedRecord("\t")]
    public class ReforgeItem : Item
    {
        [FileHelpers.FieldOrder(5), DisplayName("物品ID")]
        public string ItemId
        {
            get => _itemId;
            set
            {
                if (string.Equals(_itemId, value))
                    return;
                _itemId = value;
                OnPropertyChanged(nameof(ItemId));
            }
        }
        string _itemId;

        [FileHelpers.FieldOrder(10), DisplayName("重鍛分類")]
        public ReforgeType Type
        {
            get => _type;
            set
            {
                if (_type == value)
                    return;
                _type = value;
                OnPropertyChanged(nameof(Type));
            }
        }
        ReforgeType _type;

        [FileHelpers.FieldOrder(15), DisplayName("淬鍊名稱")]
        public string QuenchTitle
        {
            get => _quenchTitle;
            set
            {
                if (string.Equals(_quenchTitle, value))
                    return;
                _quenchTitle = value;
                OnPropertyChanged(nameof(QuenchTitle));
            }
        }
        string _quenchTitle;

        [FileHelpers.FieldOrder(20), DisplayName("重量")]
        public int Weight
        {
            get => _weight;
            set
            {
                if (_weight == value)
                    return;
                _weight = value;
                OnPropertyChanged(nameof(Weight));
            }
        }
        int _weight;

        [FileHelpers.FieldOrder(25), DisplayName("耐久")]
        public int Durability
        {
            get => _durability;
            set
            {
                if (_durability == value)
                    return;
                _durability = value;
                OnPropertyChanged(nameof(Durability));
            }
        }
        int _durability;

        /// <summary>
        /// Per-HurtType damage values, read from one column by EnumIntArrayConverter.
        /// </summary>
        [
        FileHelpers.FieldConverter(typeof(Converter.EnumIntArrayConverter<HurtType>))
        , FileHelpers.FieldOrder(30), DisplayName("傷害")]
        public EnumArray<HurtType, int> Hurt
        {
            get => _hurt;
            set
            {
                if (_hurt == value)
                    return;
                _hurt = value;
                OnPropertyChanged(nameof(Hurt));
            }
        }
        EnumArray<HurtType, int> _hurt;

        /// <summary>
        /// Starting effects, read from one column by StringListConverter.
        /// </summary>
        [
        FileHelpers.FieldConverter(typeof(StringListConverter))
        , FileHelpers.FieldOrder(40), DisplayName("初始效果")]
        public List<string> Effect
        {
            get => _effect;
            set
            {
                if (_effect == value)
                    return;
                _effect = value;
                OnPropertyChanged(nameof(Effect));
            }
        }
        List<string> _effect;

        /// <summary>
        /// Material id to required amount, read from one column by StringDictionaryConverter.
        /// </summary>
        [
        FileHelpers.FieldOrder(50), DisplayName("需求強化材料")
        , FileHelpers.FieldConverter(typeof(StringDictionaryConverter))]
        public Dictionary<string, int> ReforgeMaterials
        {
            get => _reforgeMaterials;
            set
            {
                if (_reforgeMaterials == value)
                    return;
                _reforgeMaterials = value;
                OnPropertyChanged(nameof(ReforgeMaterials));
            }
        }
        Dictionary<string, int> _reforgeMaterials;
    }
}
