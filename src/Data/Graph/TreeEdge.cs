/*
 * Directed edge type for QuickGraph that links two BaseNode-derived nodes and has an Id built from
 * both node Ids, which JSON serialization skips.
 */
using Newtonsoft.Json;

namespace Fenratro.Data.Graph
{
    public class TreeEdge<T> : QuickGraph.IEdge<T> where T : BaseNode
	{
        public TreeEdge()
        {

        }

        public TreeEdge(T source, T target)
        {
            Source = source;
            Target = target;
        }

        public T Source { get; set; }

        public T Target { get; set; }

        [JsonIgnore]
        public string Id => Source?.Id + "->" + Target?.Id;
	}
}
