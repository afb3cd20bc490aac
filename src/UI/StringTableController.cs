namespace Fenratro.UI
{
    /// <summary>The texts of the screens: StringTableItem.StringValue by id in Game.Data; null when the id is missing.</summary>
    public class StringTableController
    {
        public string this[string key] => GetValue(key);

        public string GetValue(string key)
        {
            return Game.Data?.GetString(key);
        }
    }
}
