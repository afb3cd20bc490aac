/*
 * Holds one row of a delimited data table that maps animation states to clip names, and exposes
 * the mapping as a sequence of (state, clip) pairs. FileHelpers reads and writes the columns in
 * ascending FieldOrder, so Name comes first, then the single-state clips, the pose-keyed
 * BattleIdle dictionary, and the combat and casting clips. Each setter ignores a value that
 * matches the current one; otherwise it stores the value and calls OnPropertyChanged from the Item
 * base with the property's name. GetEnumerator reads the current property values each time it is
 * walked, so a consumer sees edits made after the row was loaded.
 */
using FileHelpers;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Fenratro.Data
{
    /// <summary>
    /// Enumerating an instance yields sixteen pairs. Name and BattleIdle are columns but never
    /// appear in the sequence, so a per-pose idle clip has to be read from BattleIdle directly.
    /// </summary>
    public class AnimationMappingItem : Item, IEnumerable<(string stateName, string clipName)>
    {
        string _name;
        string _idle;
        string _walk;
        string _beginWalk;
        string _endWalk;
        string _run;
        /// <summary>
        /// Keyed by weapon-holding pose, this is the only field that is not a single clip name; it
        /// occupies one column through EnumStringDictionaryConverter.
        /// </summary>
        Dictionary<TakeWeaponPose, string> _battleIdle;
        string _battleWalk;
        string _dodge;
        string _hurt;
        string _die;
        string _useItem;
        string _skill;
        string _skillContinue;
        string _skillFinal;
        string _beginCast;
        string _cast;
        string _endCast;

        /// <summary>
        /// Equality here and in the other string setters is ordinal and case-insensitive. Changing
        /// "Idle01" to "IDLE01" keeps the old text and raises no notification, and null equals only
        /// null.
        /// </summary>
        [FieldOrder(10)]
        public string Name
        {
            get => _name;
            set
            {
                if (string.Equals(_name, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }    
                _name = value;
                // The notification is raised only after the field holds the new value, so a
                // listener that reads Name sees the updated text.
                OnPropertyChanged(nameof(Name));
            }
        }

        [FieldOrder(20)]
        public string Idle
        {
            get => _idle;
            set
            {
                if (string.Equals(_idle, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _idle = value;
                OnPropertyChanged(nameof(Idle));
            }
        }

        [FieldOrder(30)]
        public string Walk
        {
            get => _walk;
            set
            {
                if (string.Equals(_walk, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _walk = value;
                OnPropertyChanged(nameof(Walk));
            }
        }

        /// <summary>
        /// FieldOrder numbers only fix relative column order, so 31 and 32 place BeginWalk and
        /// EndWalk between Walk (30) and Run (40). A new column goes in by picking a number between
        /// its neighbours.
        /// </summary>
        [FieldOrder(31)]
        public string BeginWalk
        {
            get => _beginWalk;
            set
            {
                if (string.Equals(_beginWalk, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _beginWalk = value;
                OnPropertyChanged(nameof(BeginWalk));
            }
        }

        [FieldOrder(32)]
        public string EndWalk
        {
            get => _endWalk;
            set
            {
                if (string.Equals(_endWalk, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _endWalk = value;
                OnPropertyChanged(nameof(EndWalk));
            }
        }

        [FieldOrder(40)]
        public string Run
        {
            get => _run;
            set
            {
                if (string.Equals(_run, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                _run = value;
                OnPropertyChanged(nameof(Run));
            }
        }

        /// <summary>
        /// This setter compares by reference. Replacing the dictionary with an equal copy still
        /// notifies, while adding or removing entries in the existing dictionary raises nothing.
        /// </summary>
        [FieldOrder(100)]
        [FieldConverter(typeof(EnumStringDictionaryConverter<TakeWeaponPose>))]
        public Dictionary<TakeWeaponPose, string> BattleIdle
        {
            get => _battleIdle;
            set
            {
                if (_battleIdle == value)
                {
                    return;
                }
                _battleIdle = value;
                OnPropertyChanged(nameof(BattleIdle));
            }
        }

        [FieldOrder(110)]
        public string BattleWalk
        {
            get => _battleWalk;
            set
            {
                if (string.Equals(_battleWalk, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _battleWalk = value;
                OnPropertyChanged(nameof(BattleWalk));
            }
        }

        [FieldOrder(120)]
        public string Dodge
        {
            get => _dodge;
            set
            {
                if (string.Equals(_dodge, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _dodge = value;
                OnPropertyChanged(nameof(Dodge));
            }
        }

        [FieldOrder(130)]
        public string Hurt
        {
            get => _hurt;
            set
            {
                if (string.Equals(_hurt, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _hurt = value;
                OnPropertyChanged(nameof(Hurt));
            }
        }

        [FieldOrder(140)]
        public string Die
        {
            get => _die;
            set
            {
                if (string.Equals(_die, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _die = value;
                OnPropertyChanged(nameof(Die));
            }
        }

        [FieldOrder(150)]
        public string UseItem
        {
            get => _useItem;
            set
            {
                if (string.Equals(_useItem, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _useItem = value;
                OnPropertyChanged(nameof(UseItem));
            }
        }

        [FieldOrder(200)]
        public string Skill
        {
            get => _skill;
            set
            {
                if (string.Equals(_skill, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _skill = value;
                OnPropertyChanged(nameof(Skill));
            }
        }

        [FieldOrder(210)]
        public string SkillContinue
        {
            get => _skillContinue;
            set
            {
                if (string.Equals(_skillContinue, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _skillContinue = value;
                OnPropertyChanged(nameof(SkillContinue));
            }
        }

        [FieldOrder(220)]
        public string SkillFinal
        {
            get => _skillFinal;
            set
            {
                if (string.Equals(_skillFinal, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _skillFinal = value;
                OnPropertyChanged(nameof(SkillFinal));
            }
        }

        [FieldOrder(230)]
        public string BeginCast
        {
            get => _beginCast;
            set
            {
                if (string.Equals(_beginCast, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _beginCast = value;
                OnPropertyChanged(nameof(BeginCast));
            }
        }

        [FieldOrder(240)]
        public string Cast
        {
            get => _cast;
            set
            {
                if (string.Equals(_cast, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _cast = value;
                OnPropertyChanged(nameof(Cast));
            }
        }

        [FieldOrder(250)]
        public string EndCast
        {
            get => _endCast;
            set
            {
                if (string.Equals(_endCast, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _endCast = value;
                OnPropertyChanged(nameof(EndCast));
            }
        }

        /// <summary>
        /// Pairs come out in ascending column order, skipping Name and BattleIdle. A clip left
        /// unset is yielded as null rather than skipped, so consumers must handle a null clipName.
        /// State names are literal strings, so renaming a property does not change the state it is
        /// reported under.
        /// </summary>
        public IEnumerator<(string stateName, string clipName)> GetEnumerator()
        {
            yield return ("Idle", Idle);
            yield return ("Walk", Walk);
            yield return ("BeginWalk", BeginWalk);
            yield return ("EndWalk", EndWalk);
            yield return ("Run", Run);
            yield return ("BattleWalk", BattleWalk);
            yield return ("Dodge", Dodge);
            yield return ("Hurt", Hurt);
            yield return ("Die", Die);
            yield return ("UseItem", UseItem);
            yield return ("Skill", Skill);
            yield return ("SkillContinue", SkillContinue);
            yield return ("SkillFinal", SkillFinal);
            yield return ("BeginCast", BeginCast);
            yield return ("Cast", Cast);
            yield return ("EndCast", EndCast);
        }

        /// <summary>
        /// The non-generic form required by IEnumerable returns the same iterator, so both paths
        /// yield identical pairs.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
