namespace Fenratro.Flow
{
    public class DescriptionAttribute : System.Attribute
    {
        public DescriptionAttribute(string text) { }
    }
}
