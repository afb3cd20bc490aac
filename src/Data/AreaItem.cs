/*
 * Describes a map area as a data record. It holds a name and a placement given as position,
 * rotation and size vectors. It also holds a background music list, a teleporter id with the
 * matching TeleporterItem, visibility flags for the big map and the compass, and an area type.
 * Each property setter stores the value and calls OnPropertyChanged with the property name only
 * when the new value differs from the old one.
 */
using System.Collections.Generic;
using FileHelpers;
using Fenratro.Resource;
using UnityEngine;

namespace Fenratro.Data
{
	public class AreaItem : Item, IAreaInfo, IMapInfoBase
	{
		private string _name;

		private Vector3 _position;

		private Vector3 _rotation;

		private Vector3 _size;

		private List<string> _music;

		/// <summary>
		/// The LinkTo argument names the Teleporter field below, which holds the matching object.
		/// That field is FieldHidden, so FileHelpers skips it as a column.
		/// </summary>
		[DisplayName("傳送點 ID")]
		[FieldOrder(30)]
		[LinkTo("Teleporter")]
		public string TeleporterId;

		[FieldHidden]
		public TeleporterItem Teleporter;

		private bool _isHideInBigMap;

		private bool _isHideInCompass;

		private AreaType _type;

		[DisplayName("名稱")]
		[FieldOrder(5)]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if (!string.Equals(_name, value))
				{
					_name = value;
					OnPropertyChanged("Name");
				}
			}
		}

		[FieldConverter(typeof(Vector3Converter))]
		[DisplayName("位置")]
		[FieldOrder(10)]
		public Vector3 Position
		{
			get
			{
				return _position;
			}
			set
			{
				// Unity's Vector3 == treats nearly equal vectors as equal, so a change smaller
				// than its tolerance neither stores the value nor raises a notification.
				if (!(_position == value))
				{
					_position = value;
					OnPropertyChanged("Position");
				}
			}
		}

		[FieldConverter(typeof(Vector3Converter))]
		[DisplayName("旋轉")]
		[FieldOrder(15)]
		public Vector3 Rotation
		{
			get
			{
				return _rotation;
			}
			set
			{
				if (!(_rotation == value))
				{
					_rotation = value;
					OnPropertyChanged("Rotation");
				}
			}
		}

		[FieldConverter(typeof(Vector3Converter))]
		[DisplayName("範圍")]
		[FieldOrder(20)]
		public Vector3 Size
		{
			get
			{
				return _size;
			}
			set
			{
				if (!(_size == value))
				{
					_size = value;
					OnPropertyChanged("Size");
				}
			}
		}

		[FieldConverter(typeof(StringListConverter))]
		[DisplayName("背景音樂")]
		[FieldOrder(25)]
		public List<string> Music
		{
			get
			{
				return _music;
			}
			set
			{
				// Compares references only. Adding to or removing from the current list in place
				// raises no notification; a new list must be assigned.
				if (_music != value)
				{
					_music = value;
					OnPropertyChanged("Music");
				}
			}
		}

		[DisplayName("於大地圖隱藏")]
		[FieldOrder(35)]
		public bool IsHideInBigMap
		{
			get
			{
				return _isHideInBigMap;
			}
			set
			{
				if (_isHideInBigMap != value)
				{
					_isHideInBigMap = value;
					OnPropertyChanged("IsHideInBigMap");
				}
			}
		}

		[DisplayName("於方位條隱藏")]
		[FieldOrder(40)]
		public bool IsHideInCompass
		{
			get
			{
				return _isHideInCompass;
			}
			set
			{
				if (_isHideInCompass != value)
				{
					_isHideInCompass = value;
					OnPropertyChanged("IsHideInCompass");
				}
			}
		}

		[DisplayName("區域類型")]
		[FieldOrder(50)]
		public AreaType Type
		{
			get
			{
				return _type;
			}
			set
			{
				if (_type != value)
				{
					_type = value;
					OnPropertyChanged("Type");
				}
			}
		}

		public override string ToString()
		{
			// Joins Id and Name with a space, e.g. Id "A01" and Name "Town" give "A01 Town".
			return string.Format("{0} {1}", Id, Name);
		}
	}
}
