/*
 * Holds one wearable item row: a description, a beard list and one string per body attachment
 * slot, set up as a tab-delimited FileHelpers record. Each setter raises change notification only
 * on a real change, and every notification clears the cached WearParams map. WearParams is rebuilt
 * on demand by reflection, pairing each slot property with the AttachPointType member named ha_
 * plus the property name. Clone copies the item and gives the copy its own beard list.
 */
using FileHelpers;
using Fenratro.Features.Wearing;
using System;
using System.Collections.Generic;

namespace Fenratro.Data
{
    /// <summary>
    /// Marked as a tab-separated FileHelpers record; the FieldOrder ranks on the properties below
    /// rise in steps of five from 5 to 110.
    /// </summary>
    [DelimitedRecord("\t")]
    public class WearItem : Item
    {
        /// <summary>
        /// Backing fields for the slot properties. A null slot is left out of WearParams, while an
        /// empty string is kept.
        /// </summary>
        private string desc;
        private string headF;
        private string headL;
        private string headR;
        private string handL;
        private string handR;
        private string forearmL;
        private string forearmR;
        private string upperArmL;
        private string upperArmR;
        private string spine1F;
        private string spine1B;
        private string spine1BL;
        private string spine1BR;
        private string pelvisF;
        private string pelvisL;
        private string pelvisR;
        private string pelvisB;
        private string pelvisBL;
        private string pelvisBR;
        private string clavicleL;
        private string clavicleR;
        /// <summary>
        /// Lazy cache behind WearParams. Null means it is rebuilt on the next read, and FieldHidden
        /// keeps it out of the record.
        /// </summary>
        [FieldHidden]
        private Dictionary<AttachPointType, string> _wearParams;

        public WearItem Clone()
        {
            // MemberwiseClone copies every field, so without the next step the clone would share
            // the beard list and the cached map with the source.
            WearItem w = (WearItem)this.MemberwiseClone();
            // A fresh list keeps beard edits separate. Assigning it through the setter also raises
            // notification on the clone, which clears its copied cache. Beard must not be null
            // here, because the List constructor rejects null.
            w.Beard = new List<string>(this.Beard);
            return w;
        }

        /// <summary>
        /// Clears the cache before calling the base, so anything the base call triggers that reads
        /// WearParams rebuilds it from the new value.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            // Any change clears the cache, including changes to Desc and Beard, which never enter
            // the map.
            this._wearParams = null;
            base.OnPropertyChanged(propertyName);
        }

        [FieldOrder(5)]
        [DisplayName("描述")]
        public string Desc
        {
            get
            {
                return this.desc;
            }
            set
            {
                // Ordinal comparison: null equals null, and any case or culture difference counts
                // as a change.
                if (!string.Equals(this.desc, value, StringComparison.Ordinal))
                {
                    this.desc = value;
                    this.OnPropertyChanged("Desc");
                }
            }
        }

        /// <summary>
        /// Column converted through StringListConverter; because it is a list, it never enters
        /// WearParams.
        /// </summary>
        [FieldOrder(8)]
        [DisplayName("鬍子")]
        [FieldConverter(typeof(StringListConverter))]
        public List<string> Beard
        {
            get
            {
                return this.beard;
            }
            set
            {
                // Reference comparison: assigning a different list with the same items still
                // notifies, while edits made inside the current list raise nothing.
                if (this.beard != value)
                {
                    this.beard = value;
                    this.OnPropertyChanged("Beard");
                }
            }
        }

        /// <summary>
        /// Each slot property below maps to the AttachPointType member named ha_ plus its property
        /// name, so renaming one changes or drops its WearParams entry; Head_F becomes ha_Head_F.
        /// </summary>
        [FieldOrder(10)]
        [DisplayName("頭部")]
        public string Head_F
        {
            get
            {
                return this.headF;
            }
            set
            {
                // The same setter pattern repeats for every slot: compare ordinally, store, then
                // notify with the property's own name, which clears the cache.
                if (!string.Equals(this.headF, value, StringComparison.Ordinal))
                {
                    this.headF = value;
                    this.OnPropertyChanged("Head_F");
                }
            }
        }

        [FieldOrder(15)]
        [DisplayName("左耳")]
        public string Head_L
        {
            get
            {
                return this.headL;
            }
            set
            {
                if (!string.Equals(this.headL, value, StringComparison.Ordinal))
                {
                    this.headL = value;
                    this.OnPropertyChanged("Head_L");
                }
            }
        }

        [FieldOrder(20)]
        [DisplayName("右耳")]
        public string Head_R
        {
            get
            {
                return this.headR;
            }
            set
            {
                if (!string.Equals(this.headR, value, StringComparison.Ordinal))
                {
                    this.headR = value;
                    this.OnPropertyChanged("Head_R");
                }
            }
        }

        [FieldOrder(25)]
        [DisplayName("左手")]
        public string Hand_L
        {
            get
            {
                return this.handL;
            }
            set
            {
                if (!string.Equals(this.handL, value, StringComparison.Ordinal))
                {
                    this.handL = value;
                    this.OnPropertyChanged("Hand_L");
                }
            }
        }

        [FieldOrder(30)]
        [DisplayName("右手")]
        public string Hand_R
        {
            get
            {
                return this.handR;
            }
            set
            {
                if (!string.Equals(this.handR, value, StringComparison.Ordinal))
                {
                    this.handR = value;
                    this.OnPropertyChanged("Hand_R");
                }
            }
        }

        [FieldOrder(35)]
        [DisplayName("左手手肘")]
        public string Forearm_L
        {
            get
            {
                return this.forearmL;
            }
            set
            {
                if (!string.Equals(this.forearmL, value, StringComparison.Ordinal))
                {
                    this.forearmL = value;
                    this.OnPropertyChanged("Forearm_L");
                }
            }
        }

        [FieldOrder(40)]
        [DisplayName("右手手肘")]
        public string Forearm_R
        {
            get
            {
                return this.forearmR;
            }
            set
            {
                if (!string.Equals(this.forearmR, value, StringComparison.Ordinal))
                {
                    this.forearmR = value;
                    this.OnPropertyChanged("Forearm_R");
                }
            }
        }

        [FieldOrder(45)]
        [DisplayName("左肩")]
        public string UpperArm_L
        {
            get
            {
                return this.upperArmL;
            }
            set
            {
                if (!string.Equals(this.upperArmL, value, StringComparison.Ordinal))
                {
                    this.upperArmL = value;
                    this.OnPropertyChanged("UpperArm_L");
                }
            }
        }

        [FieldOrder(50)]
        [DisplayName("右肩")]
        public string UpperArm_R
        {
            get
            {
                return this.upperArmR;
            }
            set
            {
                if (!string.Equals(this.upperArmR, value, StringComparison.Ordinal))
                {
                    this.upperArmR = value;
                    this.OnPropertyChanged("UpperArm_R");
                }
            }
        }

        [FieldOrder(55)]
        [DisplayName("胸前")]
        public string Spine1_F
        {
            get
            {
                return this.spine1F;
            }
            set
            {
                if (!string.Equals(this.spine1F, value, StringComparison.Ordinal))
                {
                    this.spine1F = value;
                    this.OnPropertyChanged("Spine1_F");
                }
            }
        }

        [FieldOrder(60)]
        [DisplayName("背後")]
        public string Spine1_B
        {
            get
            {
                return this.spine1B;
            }
            set
            {
                if (!string.Equals(this.spine1B, value, StringComparison.Ordinal))
                {
                    this.spine1B = value;
                    this.OnPropertyChanged("Spine1_B");
                }
            }
        }

        [FieldOrder(65)]
        [DisplayName("背後左邊")]
        public string Spine1_BL
        {
            get
            {
                return this.spine1BL;
            }
            set
            {
                if (!string.Equals(this.spine1BL, value, StringComparison.Ordinal))
                {
                    this.spine1BL = value;
                    this.OnPropertyChanged("Spine1_BL");
                }
            }
        }

        [FieldOrder(70)]
        [DisplayName("背後右邊")]
        public string Spine1_BR
        {
            get
            {
                return this.spine1BR;
            }
            set
            {
                if (!string.Equals(this.spine1BR, value, StringComparison.Ordinal))
                {
                    this.spine1BR = value;
                    this.OnPropertyChanged("Spine1_BR");
                }
            }
        }

        [FieldOrder(75)]
        [DisplayName("腰部前面")]
        public string Pelvis_F
        {
            get
            {
                return this.pelvisF;
            }
            set
            {
                if (!string.Equals(this.pelvisF, value, StringComparison.Ordinal))
                {
                    this.pelvisF = value;
                    this.OnPropertyChanged("Pelvis_F");
                }
            }
        }

        [FieldOrder(80)]
        [DisplayName("腰部左邊")]
        public string Pelvis_L
        {
            get
            {
                return this.pelvisL;
            }
            set
            {
                if (!string.Equals(this.pelvisL, value, StringComparison.Ordinal))
                {
                    this.pelvisL = value;
                    this.OnPropertyChanged("Pelvis_L");
                }
            }
        }

        [FieldOrder(85)]
        [DisplayName("腰部右邊")]
        public string Pelvis_R
        {
            get
            {
                return this.pelvisR;
            }
            set
            {
                if (!string.Equals(this.pelvisR, value, StringComparison.Ordinal))
                {
                    this.pelvisR = value;
                    this.OnPropertyChanged("Pelvis_R");
                }
            }
        }

        [FieldOrder(90)]
        [DisplayName("腰部後面")]
        public string Pelvis_B
        {
            get
            {
                return this.pelvisB;
            }
            set
            {
                if (!string.Equals(this.pelvisB, value, StringComparison.Ordinal))
                {
                    this.pelvisB = value;
                    this.OnPropertyChanged("Pelvis_B");
                }
            }
        }

        [FieldOrder(95)]
        [DisplayName("腰部後面左邊")]
        public string Pelvis_BL
        {
            get
            {
                return this.pelvisBL;
            }
            set
            {
                if (!string.Equals(this.pelvisBL, value, StringComparison.Ordinal))
                {
                    this.pelvisBL = value;
                    this.OnPropertyChanged("Pelvis_BL");
                }
            }
        }

        [FieldOrder(100)]
        [DisplayName("腰部後面右邊")]
        public string Pelvis_BR
        {
            get
            {
                return this.pelvisBR;
            }
            set
            {
                if (!string.Equals(this.pelvisBR, value, StringComparison.Ordinal))
                {
                    this.pelvisBR = value;
                    this.OnPropertyChanged("Pelvis_BR");
                }
            }
        }

        [FieldOrder(105)]
        [DisplayName("肩膀左邊")]
        public string Clavicle_L
        {
            get
            {
                return this.clavicleL;
            }
            set
            {
                if (!string.Equals(this.clavicleL, value, StringComparison.Ordinal))
                {
                    this.clavicleL = value;
                    this.OnPropertyChanged("Clavicle_L");
                }
            }
        }

        [FieldOrder(110)]
        [DisplayName("肩膀右邊")]
        public string Clavicle_R
        {
            get
            {
                return this.clavicleR;
            }
            set
            {
                if (!string.Equals(this.clavicleR, value, StringComparison.Ordinal))
                {
                    this.clavicleR = value;
                    this.OnPropertyChanged("Clavicle_R");
                }
            }
        }

        /// <summary>
        /// Callers get the cached dictionary itself, so changes they make to it persist until the
        /// next property change.
        /// </summary>
        [FieldHidden]
        public Dictionary<AttachPointType, string> WearParams
        {
            get
            {
                // Built once per invalidation: two reads without a property change in between
                // return the same dictionary instance.
                if (this._wearParams == null)
                {
                    this._wearParams = new Dictionary<AttachPointType, string>();
                    // Scans all public properties of the runtime type, so string properties
                    // inherited from Item, and any added by subclasses, are tried too.
                    foreach (System.Reflection.PropertyInfo p in GetType().GetProperties())
                    {
                        // Only string-typed properties can be slots.
                        if (p.PropertyType != typeof(string))
                        {
                            continue;
                        }
                        // Desc and Id are strings but not slots, so they are skipped by name.
                        if (p.Name == "Desc")
                        {
                            continue;
                        }
                        if (p.Name == "Id")
                        {
                            continue;
                        }
                        if (p.Name == "Beard")
                        {
                            continue;
                        }
                        try
                        {
                            // Enum.Parse matches names case-sensitively and throws when no member
                            // is named ha_ plus the property name. The catch logs and moves on, so
                            // such a property simply gets no entry.
                            AttachPointType apt = (AttachPointType)Enum.Parse(typeof(AttachPointType), "ha_" + p.Name);
                            // The value is read by reflection, and only non-null values become
                            // entries.
                            string part = p.GetValue(this, null) as string;
                            if (part != null)
                                this._wearParams.Add(apt, part);
                        }
                        catch
                        {
                            // Logged again on every rebuild, since failed names are not
                            // remembered.
                            Logger.Log("沒有這個AttachPointType:ha_" + p.Name, Logger.LogLevel.MESSAGE, "white");
                        }
                    }
                }
                return this._wearParams;
            }
        }

        /// <summary>
        /// Joins Id, Desc and the slots from Head_F to Pelvis_BR with commas, in the order listed;
        /// null values print as empty text.
        /// </summary>
        public override string ToString()
        {
            // The twenty-one placeholders match the twenty-one values in the array.
            return string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {11}, {12}, {13}, {14}, {15}, {16}, {17}, {18}, {19}, {20}", 
            new object[]
            {
                this.Id,
                this.Desc,
                this.Head_F,
                this.Head_L,
                this.Head_R,
                this.Hand_L,
                this.Hand_R,
                this.Forearm_L,
                this.Forearm_R,
                this.UpperArm_L,
                this.UpperArm_R,
                this.Spine1_F,
                this.Spine1_B,
                this.Spine1_BL,
                this.Spine1_BR,
                this.Pelvis_F,
                this.Pelvis_L,
                this.Pelvis_R,
                this.Pelvis_B,
                this.Pelvis_BL,
                this.Pelvis_BR
            });
        }

        /// <summary>
        /// Starts as an empty list, so Beard reads and Clone work on a newly created item.
        /// </summary>
        private List<string> beard = new List<string>();
    }
}
