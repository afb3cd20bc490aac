namespace Fenratro.Flow
{
    public class CommentAttribute : System.Attribute
    {
        public CommentAttribute(string text) { }
    }
}
