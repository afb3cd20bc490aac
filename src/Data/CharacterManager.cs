namespace Fenratro.Data
{
    public class CharacterManager
    {
        public Character this[string id] { get => default; }
        public bool ContainsKey(string id) { return default; }
    }
}
