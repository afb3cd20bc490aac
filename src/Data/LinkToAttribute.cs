namespace Fenratro.Data
{
    /// <summary>
    /// On an id column: once all the tables are read, the member named here is filled with the item of that id
    /// (found in the table of the member's type or of its subclasses). A List member takes comma-separated ids.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
    public class LinkToAttribute : System.Attribute
    {
        public string Name { get; }

        public LinkToAttribute(string name)
        {
            Name = name;
        }
    }
}
