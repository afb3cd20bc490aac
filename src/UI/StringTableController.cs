namespace Fenratro.UI
{
    public class StringTableController
    {
        public string this[string key] { get => default; }
        public string GetValue(string key) { return default; }
    }
}
