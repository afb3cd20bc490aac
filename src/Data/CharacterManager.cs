using System.Collections.Generic;

namespace Fenratro.Data
{
    /// <summary>Every character of a game, by id; a new game builds them from the <see cref="CharacterPropertyItem"/> table.</summary>
    public class CharacterManager
    {
        public Dictionary<string, Character> Characters { get; set; } = new Dictionary<string, Character>();

        public CharacterManager()
        {
        }

        public CharacterManager(IDataProvider data)
        {
            var items = data?.Get<CharacterPropertyItem>();
            if (items == null)
            {
                Logger.LogError($"沒有 {nameof(CharacterPropertyItem)} 可以建立角色");
                return;
            }
            foreach (var item in items.Values)
                Characters[item.Id] = new Character(item);
        }

        public Character this[string id] => id != null && Characters.TryGetValue(id, out var character) ? character : null;

        public bool ContainsKey(string id)
        {
            return id != null && Characters.ContainsKey(id);
        }
    }
}
