using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Fenratro.Flow
{
    /// <summary>
    /// A flow graph: its nodes run in order until one fails. GetValue() returns the Status; GetValue&lt;bool&gt;()
    /// is true when every node succeeded (an empty graph is true).
    /// Serialized form (a table cell, read by BaseFlowGraphConverter through Parse; an empty cell is no graph):
    /// a JSON array of nodes, each an object whose "node" names an IFlowNode class of Fenratro.Flow or
    /// Fenratro.FlowScript and whose other members fill that class's fields, e.g.
    /// [{"node":"FlagCondition","flagName":"metTeacher","op":"GreaterThen","value":1},{"node":"SetMoneyAction","method":"Add","value":100}]
    /// </summary>
    public class BaseFlowGraph
    {
        readonly List<IFlowNode> nodes = new List<IFlowNode>();

        string text;

        // the node classes by name, looked up once: Parse runs for every flow cell of the tables
        static readonly Dictionary<string, Type> nodeTypes = typeof(BaseFlowGraph).Assembly.GetTypes()
            .Where(t => (t.Namespace == "Fenratro.Flow" || t.Namespace == "Fenratro.FlowScript") && typeof(IFlowNode).IsAssignableFrom(t))
            .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());

        public static BaseFlowGraph Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;

            var graph = new BaseFlowGraph { text = text };
            foreach (JObject node in JArray.Parse(text))
            {
                string name = (string)node["node"];
                if (name == null || !nodeTypes.TryGetValue(name, out Type type))
                    throw new FormatException($"Unknown flow node '{name}'");
                node.Remove("node");
                graph.nodes.Add((IFlowNode)node.ToObject(type));
            }
            return graph;
        }

        public object GetValue()
        {
            foreach (IFlowNode node in nodes)
            {
                if (node.GetValue() == Status.Failure)
                    return Status.Failure;
            }
            return Status.Success;
        }

        public T GetValue<T>()
        {
            var status = (Status)GetValue();
            object value = typeof(T) == typeof(bool) ? status == Status.Success : status;
            return value is T t ? t : default;
        }

        public override string ToString()
        {
            return text;
        }
    }
}
