/*
 * Holds one NPC routine entry read from a tab-delimited table. An entry covers its hour,
 * description, interaction status, weapon mode, default animation, position, facing, talk and
 * appearance links, behaviour and condition flow graphs, and a schedule id. Setters raise
 * OnPropertyChanged only on a real change. After parsing, OnAfterItemParse turns the animation
 * name and schedule id into an AnimationClip and a ScheduleGraph. Both have private setters and
 * are FieldHidden, so they are never table columns.
 */
using UnityEngine;
using FileHelpers;
using Fenratro.Flow;
using Fenratro.Resource;
using Fenratro.Utility;

namespace Fenratro.Data
{
	[DelimitedRecord("\t")]
	[Description("作息")]
	public class BehaviourItem : Item, IAfterItemParse
	{
		private int _Hour;

		private string _Desc;

		private NpcStatus _Status;

		private TakeWeaponMode _TakeWeaponMode;

		private string _DefaultAnimation;

		private Vector3 _Position;

		private float _Rotation;

		private bool _IsTurn;

		private string _SchedulerId;

		[FieldOrder(40)]
		[LinkTo("Appearance")]
		[DisplayName("外觀編號")]
		public string AppearanceId;

		[LinkTo("TalkItem")]
		[DisplayName("對話編號")]
		[FieldOrder(30)]
		public string TalkID;

		[FieldHidden]
		[Filter]
		public NpcTalkItem TalkItem;

		/// <summary>
		/// Starts as AppearanceItem.Default rather than null.
		/// </summary>
		[FieldHidden]
		[Filter]
		public AppearanceItem Appearance = AppearanceItem.Default;

		[DisplayName("行為")]
		[FieldOrder(45)]
		[FieldConverter(typeof(BaseFlowGraphConverter))]
		public BaseFlowGraph Behaviour;

		/// <summary>
		/// FieldOrder 1000 places this column after every other field, whose orders run up to 45.
		/// </summary>
		[FieldOrder(1000)]
		[FieldConverter(typeof(BaseFlowGraphConverter))]
		[DisplayName("條件")]
		public BaseFlowGraph Condition;

		private ScheduleGraph _Schedule;

		private AnimationClip _Clip;

		[FieldOrder(5)]
		[DisplayName("時間")]
		public int Hour
		{
			get
			{
				return _Hour;
			}
			set
			{
				if (_Hour != value)
				{
					_Hour = value;
					OnPropertyChanged("Hour");
				}
			}
		}

		[FieldOrder(10)]
		[DisplayName("敘述")]
		public string Desc
		{
			get
			{
				return _Desc;
			}
			set
			{
				if (!string.Equals(_Desc, value))
				{
					_Desc = value;
					OnPropertyChanged("Desc");
				}
			}
		}

		[FieldConverter(typeof(EnumConverter<NpcStatus>))]
		[FieldOrder(12)]
		[DisplayName("互動狀態")]
		public NpcStatus Status
		{
			get
			{
				return _Status;
			}
			set
			{
				if (_Status != value)
				{
					_Status = value;
					OnPropertyChanged("Status");
				}
			}
		}

		[FieldConverter(typeof(EnumConverter<TakeWeaponMode>))]
		[FieldOrder(14)]
		[DisplayName("武器裝備方式")]
		public TakeWeaponMode TakeWeaponMode
		{
			get
			{
				return _TakeWeaponMode;
			}
			set
			{
				if (_TakeWeaponMode != value)
				{
					_TakeWeaponMode = value;
					OnPropertyChanged("TakeWeaponMode");
				}
			}
		}

		[FieldOrder(15)]
		[DisplayName("預設動畫")]
		public string DefaultAnimation
		{
			get
			{
				return _DefaultAnimation;
			}
			set
			{
				if (!string.Equals(_DefaultAnimation, value))
				{
					_DefaultAnimation = value;
					OnPropertyChanged("DefaultAnimation");
				}
			}
		}

		[FieldConverter(typeof(Vector3Converter))]
		[DisplayName("位置")]
		[FieldOrder(20)]
		public Vector3 Position
		{
			get
			{
				return _Position;
			}
			set
			{
				// Unity's approximate Vector3 equality applies here, so nearly equal positions
				// count as unchanged.
				if (_Position != value)
				{
					_Position = value;
					OnPropertyChanged("Position");
				}
			}
		}

		[FieldOrder(25)]
		[DisplayName("面向")]
		public float Rotation
		{
			get
			{
				return _Rotation;
			}
			set
			{
				if (_Rotation != value)
				{
					_Rotation = value;
					OnPropertyChanged("Rotation");
				}
			}
		}

		[FieldOrder(28)]
		[DisplayName("對話要不要轉向")]
		public bool IsTurn
		{
			get
			{
				return _IsTurn;
			}
			set
			{
				if (_IsTurn != value)
				{
					_IsTurn = value;
					OnPropertyChanged("IsTurn");
				}
			}
		}

		[FieldOrder(35)]
		[DisplayName("行程")]
		public string SchedulerId
		{
			get
			{
				return _SchedulerId;
			}
			set
			{
				if (!string.Equals(_SchedulerId, value))
				{
					_SchedulerId = value;
					OnPropertyChanged("SchedulerId");
				}
			}
		}

		[FieldHidden]
		[Filter]
		public ScheduleGraph Schedule
		{
			get
			{
				return _Schedule;
			}
			private set
			{
				// Compares by reference, so assigning a different graph object raises Schedule
				// even if its content is the same.
				if (!ReferenceEquals(value, _Schedule))
				{
					_Schedule = value;
					OnPropertyChanged("Schedule");
				}
			}
		}

		[Filter]
		[FieldHidden]
		public AnimationClip Clip
		{
			get
			{
				return _Clip;
			}
			private set
			{
				if (!ReferenceEquals(value, _Clip))
				{
					_Clip = value;
					OnPropertyChanged("Clip");
				}
			}
		}

		public void OnAfterItemParse(IResourceProvider res, IDataProvider data)
		{
			// Loads the clip from GameConfig.NpcAnimationPath plus the name plus ".anim", e.g.
			// "Idle" gives NpcAnimationPath + "Idle.anim". With an empty name, Clip keeps whatever
			// value it already had.
			if (!DefaultAnimation.IsNullOrEmpty())
			{
				string clipPath = GameConfig.NpcAnimationPath + DefaultAnimation + ".anim";
				Clip = res.Load<AnimationClip>(clipPath);
			}

			// Likewise, an empty SchedulerId leaves Schedule untouched. A missing or empty file
			// logs an error and clears Schedule to null.
			if (!SchedulerId.IsNullOrEmpty())
			{
				var bytes = res.LoadBytes($"Config/Schedule/{SchedulerId}.json");
				if (bytes == null || bytes.Length == 0)
				{
					Logger.LogError($"找不到排程或排程資料為空 {SchedulerId} !!");
					Schedule = null;
					return;
				}
				string json = System.Text.Encoding.UTF8.GetString(bytes);
				// The graph gets the id along with the UTF-8 text of
				// Config/Schedule/{SchedulerId}.json.
				Schedule = new ScheduleGraph(SchedulerId, json);
			}
		}
	}
}
