namespace Fenratro
{
    public class DisplayNameAttribute : System.Attribute
    {
        public DisplayNameAttribute(string name) { }
    }
}
