/*
 * Tab-delimited row for a rumor entry: group ids, weight, linked talk, repeat flag and a condition
 * flow graph. Property setters skip unchanged values and raise change notifications, while the
 * public fields raise none.
 */
using FileHelpers;
using System.Collections.Generic;
using Fenratro.Flow;

namespace Fenratro.Data
{
    [DelimitedRecord("\t")]
    public class RumorItem : Item
    {
        [FieldOrder(5)
        , FieldConverter(typeof(StringListConverter))
        , DisplayName("群組編號")]
        public List<string> GroupId
        {
            get => _GroupID;
            set
            {
                if (_GroupID == value)
                    return;
                _GroupID = value;
                // The literal must match the property name, or listeners see an unknown name.
                OnPropertyChanged("GroupId");
            }
        }
        /// <summary>
        /// 群組編號
        /// </summary>
        List<string> _GroupID;

        [FieldOrder(10), DisplayName("權重")]
        public int Weight
        {
            get => _Weight;
            set
            {
                if (_Weight == value)
                    return;
                _Weight = value;
                OnPropertyChanged(nameof(Weight));
            }
        }
        /// <summary>
        /// 權重
        /// </summary>
        int _Weight;

        /// <summary>
        /// The id read from the file; LinkTo names TalkItem as the field it is linked to.
        /// </summary>
        [FieldOrder(20), LinkTo(nameof(TalkItem)),DisplayName("對話ID")]
        public string TalkItemId;
        /// <summary>
        /// Not read from the file; it holds the resolved talk object.
        /// </summary>
        [FieldHidden]
        public NpcTalkItem TalkItem;

        [FieldOrder(30)
        , DisplayName("可否重複")]
        public bool IsRepeating
        {
            get => _IsRepeating;
            set
            {
                if (_IsRepeating == value)
                    return;
                _IsRepeating = value;
                OnPropertyChanged(nameof(IsRepeating));
            }
        }
        /// <summary>
        /// 可否重複
        /// </summary>
        bool _IsRepeating;

        /// <summary>
        /// The highest order places the condition graph after every other column.
        /// </summary>
        [FieldOrder(1000)
        , FieldConverter(typeof(BaseFlowGraphConverter))
        , DisplayName("條件")]
        public BaseFlowGraph Condition;
    }
}
