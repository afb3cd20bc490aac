namespace Fenratro.Flow
{
    /// <summary>Starts a group of members under this heading in the data editor.</summary>
    public class SegmentAttribute : System.Attribute
    {
        public string Name { get; }

        public SegmentAttribute(string name)
        {
            Name = name;
        }
    }
}
