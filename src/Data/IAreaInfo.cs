using UnityEngine;

namespace Fenratro.Data
{
    /// <summary>An area of the map: its box and kind.</summary>
    public interface IAreaInfo
    {
        string Name { get; }
        Vector3 Position { get; }
        Vector3 Rotation { get; }
        Vector3 Size { get; }
        AreaType Type { get; }
    }
}
