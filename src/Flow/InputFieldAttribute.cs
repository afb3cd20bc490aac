namespace Fenratro.Flow
{
    /// <summary>An input of a flow node in the editor, under this label.</summary>
    public class InputFieldAttribute : System.Attribute
    {
        public string Name { get; }

        public InputFieldAttribute(string name, bool b)
        {
            Name = name;
        }
    }
}
