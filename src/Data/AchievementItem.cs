/*
 * Holds one achievement definition read from a tab-separated table, one column per property in
 * FieldOrder order. Every setter stores the value and raises OnPropertyChanged only when it
 * differs from the stored one. After parsing, OnAfterItemParse loads the sprites and, for
 * Collection achievements, the node layout from JSON. AchievementManager reads Mode, Condition,
 * StartCondition, DayLimited and the events to register and fire the achievement's triggers.
 */
using FileHelpers;
using Fenratro.Data;
using Fenratro.Flow;
using Fenratro.Resource;
using Fenratro.Utility;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using UnityEngine;

namespace Fenratro.Data
{
	/// <summary>
	/// ID	成就名稱	 成就描述	成就圖片檔名	 成就機制 成就類型 成就難易度 是否隱藏內容(用問號顯示) 顯示基底值(旗標值大於等於此值才會顯示在介面) 限制達成天數 (不限制請填-1) 達成旗標	達成條件	開始條件(條件過了才會出現和計算)	解鎖Tag 獎勵描述 獎勵事件(領取時觸發)	達成事件(達成時觸發)
	/// </summary>
	[DelimitedRecord("\t")]
	public class AchievementItem : Item, IAfterItemParse
	{

		string _name;
		[FieldOrder(5)]
		[DisplayName("成就名稱")]
		public string Name
		{
			get { return _name; }
			set
			{
				if (_name == value) return;
				_name = value;
				OnPropertyChanged();
			}
		}

		string _description;
		[FieldOrder(10)]
		[DisplayName("成就描述")]
		public string Description
		{
			get { return _description; }
			set
			{
				if (_description == value) return;
				_description = value;
				OnPropertyChanged();
			}
		}

		string _imageName;
		[FieldOrder(15)]
		[DisplayName("成就圖片名稱")]
		public string ImageName
		{
			get { return _imageName; }
			set
			{
				if (_imageName == value) return;
				_imageName = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// AchievementManager uses Mode to pick the blackboard that holds the condition flags:
		/// Normal uses Game.Blackboard, and every other mode uses the manager itself.
		/// </summary>
		AchievementMode _mode;
		[FieldOrder(20)]
		[DisplayName("成就機制")]
		[FieldConverter(typeof(EnumConverter<AchievementMode>))]
		public AchievementMode Mode
		{
			get { return _mode; }
			set
			{
				if (_mode == value) return;
				_mode = value;
				OnPropertyChanged();
			}
		}

		AchievementType _type;
		[FieldOrder(25)]
		[DisplayName("成就類型")]
		[FieldConverter(typeof(EnumConverter<AchievementType>))]
		public AchievementType Type
		{
			get { return _type; }
			set
			{
				if (_type == value) return;
				_type = value;
				OnPropertyChanged();
			}
		}

		int _difficulty;
		[FieldOrder(30)]
		[DisplayName("成就難易度")]
		public int Difficulty
		{
			get { return _difficulty; }
			set
			{
				if (_difficulty == value) return;
				_difficulty = value;
				OnPropertyChanged();
			}
		}
		bool _hideContent;
		[FieldOrder(35)]
		[DisplayName("是否隱藏內容(用問號顯示)")]
		public bool HideContent
		{
			get { return _hideContent; }
			set
			{
				if (_hideContent == value) return;
				_hideContent = value;
				OnPropertyChanged();
			}
		}

		int _shownBaseValue;
		[FieldOrder(40)]
		[DisplayName("顯示基底值(旗標值大於等於此值才會顯示在介面)")]
		public int ShownBaseValue
		{
			get { return _shownBaseValue; }
			set
			{
				if (_shownBaseValue == value) return;
				_shownBaseValue = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Any value of 0 or more is treated as a limit. With 10, tracking stops once the day count
		/// passes 10, and -1 disables the limit.
		/// </summary>
		int _dayLimited;
		[FieldOrder(45)]
		[DisplayName("限制達成天數 (不限制請填-1)")]
		public int DayLimited
		{
			get { return _dayLimited; }
			set
			{
				if (_dayLimited == value) return;
				_dayLimited = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Maps a flag name to the minimum value it must reach. The achievement completes only when
		/// every listed flag meets its value; for example, {"kills":5} needs kills &gt;= 5. With no
		/// entries, no trigger is registered.
		/// </summary>
		Dictionary<string, int> _condition;
		[FieldOrder(60)]
		[DisplayName("達成條件")]
		[FieldConverter(typeof(StringDictionaryConverter))]
		public Dictionary<string, int> Condition
		{
			get { return _condition; }
			set {
				if (_condition == value) return;
				_condition = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// If this graph evaluates to false when triggers are set up, each condition flag is
		/// recorded in DisabledAchievementFlags, and SetFlag and AssignFlag then ignore those
		/// flags.
		/// </summary>
		BaseFlowGraph _startCondition;
		[FieldOrder(80)]
		[DisplayName("開始條件(條件過了才會出現和計算)")]
		[FieldConverter(typeof(BaseFlowGraphConverter))]
		public BaseFlowGraph StartCondition
		{
			get { return _startCondition; }
			set
			{
				if (_startCondition == value) return;
				_startCondition = value;
				OnPropertyChanged();
			}
		}

		string _rewardDescription;
		[FieldOrder(100)]
		[DisplayName("獎勵描述")]
		public string RewardDescription
		{
			get { return _rewardDescription; }
			set { if (_rewardDescription == value) return;
				_rewardDescription = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// When this is null, firing sets the reward title entry to 1 directly on the item's
		/// blackboard.
		/// </summary>
		BaseFlowGraph _rewardEvent;
		[FieldOrder(105)]
		[DisplayName("獎勵事件(領取時觸發)")]
		[FieldConverter(typeof(BaseFlowGraphConverter))]
		public BaseFlowGraph RewardEvent
		{
			get { return _rewardEvent; }
			set
			{
				if (_rewardEvent == value) return;
				_rewardEvent = value;
				OnPropertyChanged();
			}
		}

		BaseFlowGraph _triggerEvent;
		[FieldOrder(200)]
		[DisplayName("達成事件(達成時觸發)")]
		[FieldConverter(typeof(BaseFlowGraphConverter))]
		public BaseFlowGraph TriggerEvent
		{
			get { return _triggerEvent; }
			set
			{
				if (_triggerEvent == value) return;
				_triggerEvent = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Hidden from the table and filled by OnAfterItemParse.
		/// </summary>
		[FieldHidden]
		[Filter]
		public Sprite GraphBackground;

		[FieldHidden]
		[Filter]
		public List<AchievementNodeInfo> Graph;

		/// <summary>
		/// The setter is protected and is only assigned from ImageName after parsing.
		/// </summary>
		Sprite _image;
		[FieldHidden]
		public Sprite Image
		{
			get { return _image; }
			protected set
			{
				if (_image == value) return;
				_image = value;
				OnPropertyChanged();
			}
		}


		public void OnAfterItemParse(IResourceProvider res, IDataProvider data)
		{
			if (!ImageName.IsNullOrEmpty())
			{
				string imageName = "UI/Sprite/Achievement/" + ImageName;
				Image = res.Load<Sprite>(imageName);
			}

			// Built from Id whether or not ImageName is set; for example, Id "A01" gives
			// "UI/Sprite/Achievement/Graph/A01.png".
			string graphBackgroundName = "UI/Sprite/Achievement/Graph/" + Id + ".png";

			GraphBackground = res.Load<Sprite>(graphBackgroundName);

			if (Type == AchievementType.Collection)
			{
				// Only Collection achievements read a JSON layout. A missing file or bad JSON is
				// logged, and Graph stays as it was.
				byte[] bytes = res.LoadBytes("Config/Achievement/" + Id + ".json");

				if (bytes != null)
				{
					try
					{
						Graph = JsonConvert.DeserializeObject<List<AchievementNodeInfo>>(Encoding.UTF8.GetString(bytes));
					}
					catch (Exception e)
					{
						Logger.LogError(e.Message);
					}
				}
				else
				{
					Logger.LogError("找不到成就樹Json檔案 : " + Id);
				}
			}
		}


	}

	/// <summary>
	/// One node of the Collection layout JSON. Json.NET matches the JSON keys to these property
	/// names.
	/// </summary>
	public class AchievementNodeInfo
	{
		public string Id { get; set; }
		public float PositionX { get; set; }
		public float PositionY { get; set; }
		public string iconName { get; set; }

	}
}
