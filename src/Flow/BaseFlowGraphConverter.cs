using FileHelpers;

namespace Fenratro.Flow
{
    /// <summary>Cell: a flow graph in the JSON form that BaseFlowGraph.Parse reads (a JSON array of nodes).</summary>
    public class BaseFlowGraphConverter : ConverterBase
    {
        public override object StringToField(string from)
        {
            return BaseFlowGraph.Parse(from);
        }
    }
}
