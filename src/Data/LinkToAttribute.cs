namespace Fenratro.Data
{
    public class LinkToAttribute : System.Attribute
    {
        public LinkToAttribute(string name) { }
    }
}
