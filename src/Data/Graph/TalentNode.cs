namespace Fenratro.Data.Graph
{
    public class TalentNode : Fenratro.Data.Graph.BaseNode
    {
        public eSkillNodeType CurrentState { get; set; }
        public TalentItem Item { get; set; }
        public bool IsStart { get; set; }
    }
}
