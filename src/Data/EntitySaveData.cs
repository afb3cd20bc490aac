using UnityEngine;

namespace Fenratro.Data
{
    /// <summary>The saved state of an NPC or event-cube entity of a scene.</summary>
    public class EntitySaveData
    {
        public string Id { get; set; }
        public Vector3 Position { get; set; }
        public float Direction { get; set; }
        public bool Enabled { get; set; } = true;
    }
}
