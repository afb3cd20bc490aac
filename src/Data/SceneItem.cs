/*
 * Scene entry with a position, an extent and an enabled flag. Each setter ignores unchanged values
 * and otherwise raises OnPropertyChanged. Vector columns are read with Vector3Converter.
 */
using FileHelpers;
using UnityEngine;
using Fenratro.Utility;
using Fenratro.Flow;

namespace Fenratro.Data
{
    public class SceneItem : Item
    {
        [FieldConverter(typeof(Vector3Converter)), FieldOrder(10)]
        public Vector3 Position
        {
            get => _position;
            set
            {
                if (_position == value)
                    return;
                _position = value;
                OnPropertyChanged(nameof(Position));
            }
        }
        Vector3 _position;

        /// <summary>
        /// 檢測範圍
        /// </summary>
        [FieldOrder(20),FieldConverter(typeof(Vector3Converter))]
        public Vector3 Extend
        {
            get => _extend;
            set
            {
                if (_extend == value)
                    return;
                _extend = value;
                OnPropertyChanged(nameof(Extend));
            }
        }
        Vector3 _extend;

        [FieldOrder(30)]
        public bool Enabled
        {
            get => _Enabled;
            set
            {
                if (_Enabled == value)
                    return;
                _Enabled = value;
                OnPropertyChanged(nameof(Enabled));
            }
        }
        bool _Enabled;
    }
}
