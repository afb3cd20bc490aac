/*
 * Editor entry for an object placed in a scene: description, object name, position, angles and a
 * condition graph, with setters that skip unchanged values and raise change notifications. Hidden
 * marks the type itself, and ToString gives the text shown for it in lists.
 */
using FileHelpers;
using UnityEngine;
using Fenratro.Flow;

namespace Fenratro.Data
{
    [Hidden]
    public class SceneObjectItem : Item
    {
        [FieldOrder(5),DisplayName("描述")]
        public string Name
        {
            get => _Name;
            set
            {
                if (string.Equals(_Name, value))
                    return;
                _Name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
        string _Name;

        [FieldOrder(15), DisplayName("物件")]
        public string ObjectName
        {
            get => _ObjectName;
            set
            {
                if (string.Equals(_ObjectName, value))
                    return;
                _ObjectName = value;
                OnPropertyChanged(nameof(ObjectName));
            }
        }
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        string _ObjectName = "";

        [FieldConverter(typeof(Vector3Converter)), FieldOrder(20), DisplayName("位置")]
        public Vector3 Position
        {
            get => _Position;
            set
            {
                if (_Position == value)
                    return;
                _Position = value;
                OnPropertyChanged(nameof(Position));
            }
        }
        /// <summary>
        /// Position and angles start at zero.
        /// </summary>
        Vector3 _Position = Vector3.zero;

        [FieldConverter(typeof(Vector3Converter)), FieldOrder(40), DisplayName("角度")]
        public Vector3 EulerAngles
        {
            get => _EulerAngles;
            set
            {
                if (_EulerAngles == value)
                    return;
                _EulerAngles = value;
                OnPropertyChanged(nameof(EulerAngles));
            }
        }
        Vector3 _EulerAngles = Vector3.zero;

        /// <summary>
        /// Read from one column by BaseFlowGraphConverter; the setter compares references only.
        /// </summary>
        [FieldOrder(75), DisplayName("條件"),
        FieldConverter(typeof(BaseFlowGraphConverter))]
        public BaseFlowGraph Condition
        {
            get => _Condition;
            set
            {
                if (_Condition == value)
                    return;
                _Condition = value;
                OnPropertyChanged(nameof(Condition));
            }
        }
        BaseFlowGraph _Condition;

        public override string ToString()
        {
            // Two spaces separate the fields: Id "5" and Name "Door" give "5  Door".
            return string.Format("{0}  {1}",Id,Name);
        }
    }
}
