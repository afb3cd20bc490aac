using System.Collections.Generic;
using Artemis;

namespace Fenratro
{
    /// <summary>The entities of the scene (player, NPCs) by id, and their components.</summary>
    public class EntityManager
    {
        readonly Dictionary<string, Entity> entities = new Dictionary<string, Entity>();

        /// <summary>A new entity under id (it replaces the one there was).</summary>
        public Entity Create(string id)
        {
            var entity = new Entity();
            entities[id] = entity;
            return entity;
        }

        public T GetComponent<T>(string entityId)
        {
            return entityId != null && entities.TryGetValue(entityId, out var entity) ? entity.GetComponent<T>() : default;
        }
    }
}
