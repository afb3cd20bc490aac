namespace Fenratro.Flow
{
    /// <summary>A help text for the data editor.</summary>
    public class CommentAttribute : System.Attribute
    {
        public string Text { get; }

        public CommentAttribute(string text)
        {
            Text = text;
        }
    }
}
