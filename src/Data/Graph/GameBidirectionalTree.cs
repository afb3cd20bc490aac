using System.Collections.Generic;

namespace Fenratro.Data.Graph
{
    public class GameBidirectionalTree<T> where T : BaseNode
    {
        public IEnumerable<TreeEdge<T>> Edges { get; }
        public IEnumerable<TreeEdge<T>> InEdges(T node) { return default; }
        public IEnumerable<TreeEdge<T>> OutEdges(T node) { return default; }
        public static GameBidirectionalTree<T> Load(string path, object settings) { return default; }
        public IEnumerable<T> Vertices { get; }
        public int InDegree(T node) { return default; }
    }
}
