/*
 * Placed scene object with a name, load range and transform vectors read by converters. Only
 * Extend has a backing field and raises a change notification; assigning the public fields raises
 * none.
 */
using FileHelpers;
using Fenratro.Features;
using UnityEngine;

namespace Fenratro.Data
{
    public class SceneDetailThing : Item
    {
        [FieldOrder(20), DisplayName("物件名稱")]
        public string Name;
        /// <summary>
        /// CullingLevel is read from text by EnumConverter.
        /// </summary>
        [FieldConverter(typeof(EnumConverter<CullingLevel>)), FieldOrder(30), DisplayName("讀取範圍")]
        public CullingLevel LoadType;
        [FieldConverter(typeof(Vector3Converter)), FieldOrder(40), DisplayName("座標")]
        public Vector3 Position;
        [FieldConverter(typeof(Vector3Converter)), FieldOrder(50), DisplayName("旋轉")]
        public Vector3 Rotation;
        [FieldConverter(typeof(Vector3Converter)), FieldOrder(60), DisplayName("大小")]
        public Vector3 Scale;
        [FieldConverter(typeof(Vector3Converter)), FieldOrder(70), DisplayName("範圍")]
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
    }
}
