namespace Fenratro.Flow
{
    /// <summary>The name of a data table or flow node in the editor, e.g. "流程控制/SequenceNode".</summary>
    public class DescriptionAttribute : System.Attribute
    {
        public string Text { get; }

        public DescriptionAttribute(string text)
        {
            Text = text;
        }
    }
}
