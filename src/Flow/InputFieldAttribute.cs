namespace Fenratro.Flow
{
    public class InputFieldAttribute : System.Attribute
    {
        public InputFieldAttribute(string name, bool b) { }
    }
}
