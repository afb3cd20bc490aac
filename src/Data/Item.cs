namespace Fenratro.Data
{
    public class Item
    {
        public string Id { get; set; }
        protected void OnPropertyChanged(string propertyName = null) { }
    }
}
