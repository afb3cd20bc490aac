using UnityEngine;

namespace Fenratro.Data
{
    /// <summary>What a skill book and a skill node both show: id, name, description and icon.</summary>
    public interface IBaseData
    {
        string Id { get; }
        string Name { get; }
        string Description { get; }
        Sprite Icon { get; }
    }
}
