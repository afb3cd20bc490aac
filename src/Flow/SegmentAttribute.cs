namespace Fenratro.Flow
{
    public class SegmentAttribute : System.Attribute
    {
        public SegmentAttribute(string name) { }
    }
}
