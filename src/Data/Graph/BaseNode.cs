namespace Fenratro.Data.Graph
{
    public class BaseNode
    {
        public string Id { get; set; }
    }
}
