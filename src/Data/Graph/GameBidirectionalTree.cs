using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Fenratro.Data.Graph
{
    /// <summary>
    /// A tree of nodes (skills, talents) over QuikGraph's bidirectional graph, read from
    /// <c>Config/{path}.json</c>: <c>{"Vertices":[{"Id":"a", ...}], "Edges":[{"Source":"a","Target":"b"}]}</c>.
    /// A vertex's <c>Item</c> is its data row, looked up by the settings' converters (by default from its Id).
    /// </summary>
    public class GameBidirectionalTree<T> : QuickGraph.BidirectionalGraph<T, TreeEdge<T>> where T : BaseNode
    {
        public static GameBidirectionalTree<T> Load(string path, JsonSerializerSettings settings)
        {
            string json = Game.Resource?.LoadString($"Config/{path}.json");
            if (string.IsNullOrEmpty(json))
            {
                Logger.LogError($"找不到樹狀圖 {path}");
                return null;
            }

            var serializer = JsonSerializer.Create(settings);
            var root = JObject.Parse(json);
            var tree = new GameBidirectionalTree<T>();
            var nodes = new Dictionary<string, T>();

            foreach (JObject vertex in root["Vertices"] ?? new JArray())
            {
                if (vertex["Item"] == null)
                    vertex["Item"] = vertex["Id"];
                T node = vertex.ToObject<T>(serializer);
                tree.AddVertex(node);
                nodes[node.Id] = node;
            }

            foreach (JToken edge in root["Edges"] ?? new JArray())
            {
                string source = NodeId(edge["Source"]);
                string target = NodeId(edge["Target"]);
                if (source == null || target == null || !nodes.ContainsKey(source) || !nodes.ContainsKey(target))
                {
                    Logger.LogError($"樹狀圖 {path} 的連線 {source}->{target} 沒有對應的節點");
                    continue;
                }
                tree.AddEdge(new TreeEdge<T>(nodes[source], nodes[target]));
            }
            return tree;
        }

        static string NodeId(JToken token)
        {
            if (token == null) return null;
            return token.Type == JTokenType.Object ? (string)token["Id"] : (string)token;
        }
    }
}
