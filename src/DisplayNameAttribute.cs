namespace Fenratro
{
    /// <summary>The label of a column or member in the data editor (System.ComponentModel's does not allow fields).</summary>
    public class DisplayNameAttribute : System.Attribute
    {
        public string Name { get; }

        public DisplayNameAttribute(string name)
        {
            Name = name;
        }
    }
}
