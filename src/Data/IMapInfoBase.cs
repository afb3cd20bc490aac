using UnityEngine;

namespace Fenratro.Data
{
    /// <summary>A point that can be shown on the map.</summary>
    public interface IMapInfoBase
    {
        string Id { get; }
        string Name { get; }
        Vector3 Position { get; }
    }
}
