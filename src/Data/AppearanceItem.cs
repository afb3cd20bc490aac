/*
 * Describes a character's look as one tab-delimited row: base model, hair, body, feet and foot
 * part lists, colours, face details, and ids linking to morph, wearing, colour and module rows.
 * Simple values parse directly, part lists go through StringListConverter, and each Scar and
 * PartColor occupies a single column as JSON. Setters skip a value equal to the current one and
 * otherwise notify through the Item base. After parsing, OnAfterItemParse overwrites the model,
 * head, hair, skin and face fields with those of Module when one is set. Clone gives callers an
 * editable copy with its own part lists, scars and part colours.
 */
using FileHelpers;
using Fenratro.Data.Converter;
using Fenratro.Resource;
using MoonSharp.Interpreter;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Fenratro.Data
{
    [DelimitedRecord("\t")]
    public class AppearanceItem : Item, IAfterItemParse
    {
        string _desc;
        string _modelName;
        List<string> _hair;
        Color _hairColor;
        string _head;
        List<string> _body;
        PartColor _bodyColor;
        List<string> _feet;
        PartColor _footColor;
        List<string> _foot;
        PartColor _feetColor;
        /// <summary>
        /// SkinColor is a plain field, unlike its neighbours. Assigning it raises no change
        /// notification, including when OnAfterItemParse copies it from Module.
        /// </summary>
        [DisplayName("膚色")]
        [FieldOrder(45)]
        public float SkinColor;
        float _wrinkle;
        float _obesity;
        Scar _scar1;
        Scar _scar2;
        Scar _scar3;
        string _lips;
        string _makeUp;

        /// <summary>
        /// MemberwiseClone copies every field by reference, so the four part lists, three scars and
        /// three part colours are then replaced with copies. Morph, Wearing, Colors and Module stay
        /// shared with the source. Clone throws if any of Hair, Body, Feet, Foot, the scars or the
        /// part colours is null. Because each copy is a new instance, assigning it through the
        /// setters raises change notifications on the new object.
        /// </summary>
        public AppearanceItem Clone()
        {
            AppearanceItem dst = (AppearanceItem)this.MemberwiseClone();
            dst.Hair = new List<string>(Hair);
            dst.Body = new List<string>(Body);
            dst.Feet = new List<string>(Feet);
            dst.Foot = new List<string>(Foot);
            dst.Scar1 = Scar1.Clone();
            dst.Scar2 = Scar2.Clone();
            dst.Scar3 = Scar3.Clone();
            dst.BodyColor = BodyColor.Clone();
            dst.FootColor = FootColor.Clone();
            dst.FeetColor = FeetColor.Clone();
            return dst;
        }

        /// <summary>
        /// One shared instance is built once, and Default returns this same object, so a caller
        /// that edits it without calling Clone changes it for every later user. Every member Clone
        /// needs is set, so Default.Clone() succeeds; Desc, Lips and MakeUp stay null and Obesity
        /// stays 0.
        /// </summary>
        [FieldHidden]
        static AppearanceItem _default = new AppearanceItem
        {
            ModelName = $"ma00000",
            Hair = new List<string> { $"ma00000" },
            Body = new List<string> { $"ma00000" },
            Feet = new List<string> { $"ma00000" },
            Foot = new List<string> { $"ma00000" },
            Head = $"ma00000",
            Morph = new List<MorphItem>(),
            Wearing = new List<WearItem>(),
            SkinColor = 1f,
            Scar1 = new Scar() { TextureName = string.Empty },
            Scar2 = new Scar() { TextureName = string.Empty },
            Scar3 = new Scar() { TextureName = string.Empty },
            BodyColor = new PartColor(),
            FootColor = new PartColor(),
            FeetColor = new PartColor(),
            HairColor = Color.white,
            Wrinkle = 0f,
            Colors = new List<PartColorItem>(),
        };

        [FieldHidden]
        public static AppearanceItem Default => _default;

        [FieldOrder(5)]
        [DisplayName("描述")]
        public string Desc
        {
            get => _desc;
            set
            {
                if (string.Equals(_desc, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _desc = value;
                OnPropertyChanged(nameof(Desc));
            }
        }

        [FieldOrder(10)]
        [DisplayName("素體名稱")]
        public string ModelName
        {
            get => _modelName;
            set
            {
                if (string.Equals(_modelName, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _modelName = value;
                OnPropertyChanged(nameof(ModelName));
            }
        }

        /// <summary>
        /// This setter compares by reference. Assigning a new list with the same names still
        /// notifies, while editing the current list in place notifies nothing. The same holds for
        /// Body, Feet, Foot and the Scar and PartColor properties.
        /// </summary>
        [FieldOrder(15)]
        [DisplayName("頭髮")]
        [FieldConverter(typeof(StringListConverter))]
        public List<string> Hair
        {
            get => _hair;
            set
            {
                if (_hair == value)
                {
                    return;
                }
                _hair = value;
                OnPropertyChanged(nameof(Hair));
            }
        }

        /// <summary>
        /// Only the id is a column; Morph is FieldHidden, so FileHelpers neither reads nor writes
        /// it. WearingId, ColorsId and ModuleID pair with Wearing, Colors and Module in the same
        /// way.
        /// </summary>
        [FieldOrder(35)]
        [DisplayName("臉部變形編號")]
        [LinkTo("Morph")]
        public string MorphId;

        [FieldHidden]
        public List<MorphItem> Morph;

        [FieldOrder(40)]
        [DisplayName("配件編號")]
        [LinkTo("Wearing")]
        public string WearingId;

        [FieldHidden]
        public List<WearItem> Wearing;

        [FieldOrder(80)]
        [DisplayName("頭髮顏色")]
        [FieldConverter(typeof(ColorConverter))]
        public Color HairColor
        {
            get => _hairColor;
            set
            {
                if (_hairColor == value)
                {
                    return;
                }
                _hairColor = value;
                OnPropertyChanged(nameof(HairColor));
            }
        }

        [FieldOrder(95)]
        [DisplayName("頭部")]
        public string Head
        {
            get => _head;
            set
            {
                if (string.Equals(_head, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _head = value;
                OnPropertyChanged(nameof(Head));
            }
        }

        [FieldOrder(20)]
        [DisplayName("上半身")]
        [FieldConverter(typeof(StringListConverter))]
        public List<string> Body
        {
            get => _body;
            set
            {
                if (_body == value)
                {
                    return;
                }
                _body = value;
                OnPropertyChanged(nameof(Body));
            }
        }

        /// <summary>
        /// The whole PartColor is one JSON column, and within it each colour is written through
        /// ShortColorConverter.
        /// </summary>
        [FieldOrder(65)]
        [DisplayName("衣服顏色")]
        [FieldConverter(typeof(JsonConverter<PartColor>))]
        public PartColor BodyColor
        {
            get => _bodyColor;
            set
            {
                if (_bodyColor == value)
                {
                    return;
                }
                _bodyColor = value;
                OnPropertyChanged(nameof(BodyColor));
            }
        }

        [FieldOrder(25)]
        [DisplayName("下半身")]
        [FieldConverter(typeof(StringListConverter))]
        public List<string> Feet
        {
            get => _feet;
            set
            {
                if (_feet == value)
                {
                    return;
                }
                _feet = value;
                OnPropertyChanged(nameof(Feet));
            }
        }

        [FieldOrder(70)]
        [DisplayName("褲子顏色")]
        [FieldConverter(typeof(JsonConverter<PartColor>))]
        public PartColor FootColor
        {
            get => _footColor;
            set
            {
                if (_footColor == value)
                {
                    return;
                }
                _footColor = value;
                OnPropertyChanged(nameof(FootColor));
            }
        }

        [FieldOrder(30)]
        [DisplayName("腳")]
        [FieldConverter(typeof(StringListConverter))]
        public List<string> Foot
        {
            get => _foot;
            set
            {
                if (_foot == value)
                {
                    return;
                }
                _foot = value;
                OnPropertyChanged(nameof(Foot));
            }
        }

        [FieldOrder(75)]
        [DisplayName("鞋子顏色")]
        [FieldConverter(typeof(JsonConverter<PartColor>))]
        public PartColor FeetColor
        {
            get => _feetColor;
            set
            {
                if (_feetColor == value)
                {
                    return;
                }
                _feetColor = value;
                OnPropertyChanged(nameof(FeetColor));
            }
        }

        [FieldOrder(85)]
        [DisplayName("皺紋")]
        public float Wrinkle
        {
            get => _wrinkle;
            set
            {
                if (_wrinkle == value)
                {
                    return;
                }
                _wrinkle = value;
                OnPropertyChanged(nameof(Wrinkle));
            }
        }

        [FieldOrder(90)]
        [DisplayName("肥胖紋")]
        public float Obesity
        {
            get => _obesity;
            set
            {
                if(_obesity == value)
                {
                    return;
                }
                _obesity = value;
                OnPropertyChanged(nameof(Obesity));
            }
        }

        /// <summary>
        /// ScaeParams is announced before Scar1, but both fire after _scar1 is stored, so a
        /// listener that reads ScaeParams on either notification gets a list holding the new scar.
        /// </summary>
        [FieldOrder(50)]
        [DisplayName("眉毛")]
        [FieldConverter(typeof(JsonConverter<Scar>))]
        public Scar Scar1
        {
            get => _scar1;
            set
            {
                if (_scar1 == value)
                {
                    return;
                }
                _scar1 = value;
                OnPropertyChanged(nameof(ScaeParams));
                OnPropertyChanged(nameof(Scar1));
            }
        }

        [FieldOrder(55)]
        [DisplayName("疤痕1")]
        [FieldConverter(typeof(JsonConverter<Scar>))]
        public Scar Scar2
        {
            get => _scar2;
            set
            {
                if (_scar2 == value)
                {
                    return;
                }
                _scar2 = value;
                OnPropertyChanged(nameof(ScaeParams));
                OnPropertyChanged(nameof(Scar2));
            }
        }

        [FieldOrder(60)]
        [DisplayName("疤痕2")]
        [FieldConverter(typeof(JsonConverter<Scar>))]
        public Scar Scar3
        {
            get => _scar3;
            set
            {
                if (_scar3 == value)
                {
                    return;
                }
                _scar3 = value;
                OnPropertyChanged(nameof(ScaeParams));
                OnPropertyChanged(nameof(Scar3));
            }
        }

        [FieldOrder(100)]
        [DisplayName("嘴唇")]
        public string Lips
        {
            get => _lips;
            set
            {
                if (string.Equals(_lips, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _lips = value;
                OnPropertyChanged(nameof(Lips));
            }
        }

        [FieldOrder(105)]
        [DisplayName("化妝")]
        public string MakeUp
        {
            get => _makeUp;
            set
            {
                if (string.Equals(_makeUp, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _makeUp = value;
                OnPropertyChanged(nameof(MakeUp));
            }
        }

        [FieldOrder(120)]
        [DisplayName("隨機變色編號")]
        [LinkTo(nameof(Colors))]
        public string ColorsId;

        [FieldHidden]
        public List<PartColorItem> Colors;

        [FieldOrder(200)]
        [DisplayName("模板編號")]
        [LinkTo(nameof(Module))]
        public string ModuleID;

        [FieldHidden]
        public AppearanceItem Module;

        [FieldHidden]
        List<Scar> _scaeParams;

        /// <summary>
        /// Builds a fresh list of Scar1, Scar2 and Scar3 on every read. Adding or removing items in
        /// the returned list does not touch the scar properties, but the elements are the same Scar
        /// objects, so editing one edits this appearance.
        /// </summary>
        [FieldHidden]
        public List<Scar> ScaeParams
        {
            get
            {
                _scaeParams = new List<Scar> { Scar1, Scar2, Scar3 };
                return _scaeParams;
            }
        }

        /// <summary>
        /// Prints counts, not contents: Default gives "&lt;Id&gt;, , ma00000, 1, 1, 1, 0, 0", since
        /// Desc is null and Morph and Wearing are empty. It throws when any of the five lists read
        /// here is null.
        /// </summary>
        public override string ToString()
        {
            return $"{Id}, {Desc}, {ModelName}, {Hair.Count}, {Body.Count}, {Feet.Count}, {Morph.Count}, {Wearing.Count}";
        }

        /// <summary>
        /// Returns at once when Module is null. Otherwise Module's values overwrite what this row
        /// parsed, while Desc, the Body, Feet and Foot lists, their PartColors and Wearing keep the
        /// row's own values. References are assigned, not copied, so this row and Module then share
        /// Hair, the scars, Morph and Colors, and editing one edits both.
        /// </summary>
        public void OnAfterItemParse(IResourceProvider res, IDataProvider data)
        {
            if(Module == null)
            {
                return;
            }

            ModelName = Module.ModelName;
            Head = Module.Head;
            Hair = Module.Hair;
            HairColor = Module.HairColor;
            SkinColor = Module.SkinColor;
            Wrinkle = Module.Wrinkle;
            Obesity = Module.Obesity;
            Scar1 = Module.Scar1;
            Scar2 = Module.Scar2;
            Scar3 = Module.Scar3;
            Lips = Module.Lips;
            MakeUp = Module.MakeUp;
            MorphId = Module.MorphId;
            Morph = Module.Morph;
            ColorsId = Module.ColorsId;
            Colors = Module.Colors;
        }
    }

    /// <summary>
    /// Holds a texture name plus a 2D offset, scale and rotation, stored as a JSON object in a
    /// single AppearanceItem column. Offset and Scale are written through ShortVector2Converter.
    /// </summary>
    public class Scar
    {
        [JsonConverter(typeof(ShortVector2Converter))]
        public Vector2 Offset;

        [JsonConverter(typeof(ShortVector2Converter))]
        public Vector2 Scale;

        public float Rotation { get; set; }

        /// <summary>
        /// Vector2 is a struct and TextureName an immutable string, so the copy shares nothing
        /// mutable with the source; editing the copy's Offset leaves the original untouched.
        /// </summary>
        public Scar Clone()
        {
            Scar dst = (Scar)this.MemberwiseClone();
            dst.Offset = Offset;
            dst.Scale = Scale;
            return dst;
        }

        public string TextureName { get; set; } = string.Empty;
    }

    /// <summary>
    /// Holds three colours and an opacity for one part, serialised as one JSON column. A new
    /// instance starts all white with Opacity 0.
    /// </summary>
    public class PartColor
    {
        [JsonConverter(typeof(ShortColorConverter))]
        public Color Color1 { get; set; } = Color.white;

        [JsonConverter(typeof(ShortColorConverter))]
        public Color Color2 { get; set; } = Color.white;

        [JsonConverter(typeof(ShortColorConverter))]
        public Color Color3 { get; set; } = Color.white;

        public float Opacity { get; set; } = 0f;

        /// <summary>
        /// Color is a struct, so the copy's colours are independent values; reassigning them after
        /// MemberwiseClone goes through the property setters.
        /// </summary>
        public PartColor Clone()
        {
            PartColor dst = (PartColor)MemberwiseClone();
            dst.Color1 = Color1;
            dst.Color2 = Color2;
            dst.Color3 = Color3;
            return dst;
        }
    }
}
