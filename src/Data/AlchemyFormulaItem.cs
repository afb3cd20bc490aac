/*
 * Holds one alchemy formula read from a tab-separated table: its category, the Id of the item it
 * produces, and the materials it needs. Each setter raises OnPropertyChanged only on an actual
 * change.
 */
using FileHelpers;
using System.Collections.Generic;
using System.ComponentModel;

namespace Fenratro.Data
{
	[DelimitedRecord("\t")]
	public class AlchemyFormulaItem : Item
	{
		AlchemyType _type;
		[FieldOrder(5)]
		[DisplayName("分類")]
		public AlchemyType Type
		{
			get { return _type; }
			set
			{
				if (_type == value) return;
				_type = value;
				OnPropertyChanged();
			}
		}

		string _itemId;
		[DisplayName("物品名稱")]
		[FieldOrder(10)]
		public string ItemId
		{
			get { return _itemId; }
			set
			{
				if (_itemId == value) return;
				_itemId = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Maps each material Id to the required count, parsed from text by
		/// StringDictionaryConverter.
		/// </summary>
		Dictionary<string, int> _materials;
		[FieldOrder(15)]
		[DisplayName("需求材料")]
		[FieldConverter(typeof(StringDictionaryConverter))]
		public Dictionary<string, int> Materials
		{
			get { return _materials; }
			set { 
				if (_materials == value) return;
				_materials = value;
				OnPropertyChanged();
			}
		}
	}
}
