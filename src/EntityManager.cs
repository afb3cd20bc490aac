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

        public Entity Get(string id)
        {
            return id != null && entities.TryGetValue(id, out var entity) ? entity : null;
        }

        public T GetComponent<T>(string entityId)
        {
            Entity entity = Get(entityId);
            return entity == null ? default : entity.GetComponent<T>();
        }
    }
}
