// Stand-in for xNode's NodeGraph: a ScriptableObject holding its nodes. A graph asset is one JSON file
// read by UnityEngine.AssetReader; nodes sit inside it by value, connections name "node.port" pairs:
//   {"$type": "GardeRen4unity.DialogSystem.DialogSystemNodeGraph", "name": "Demo",
//    "nodes": [{"$type": "GardeRen4unity.DialogSystem.DialogSystemStartNode", "name": "start"},
//              {"$type": "GardeRen4unity.DialogSystem.DialogSystemEndNode", "name": "end"}],
//    "connections": [["start.next", "end.last"]]}
// A node is filled like any asset ("$type", "name", its serialized fields); node names are unique in
// the graph; a port is a field marked [Input]/[Output]; each pair joins an output and an input, in
// either order. After reading, every node's graph is set and the pairs are connected.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace XNode
{
    public abstract class NodeGraph : ScriptableObject, ISerializationCallbackReceiver
    {
        public List<Node> nodes = new List<Node>();

        [SerializeField] private List<string[]> connections = new List<string[]>();

        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            foreach (var node in nodes)
                if (node != null) node.graph = this;
            foreach (var pair in connections)
            {
                if (pair.Length != 2) throw new FormatException($"{name}: a connection is two ports, not {pair.Length}");
                Port(pair[0]).Connect(Port(pair[1]));
            }
        }

        private NodePort Port(string path)
        {
            int dot = path.LastIndexOf('.');
            var node = dot > 0 ? nodes.Find(n => n != null && n.name == path[..dot]) : null;
            return node?.GetPort(path[(dot + 1)..]) ?? throw new FormatException($"{name}: no port '{path}'");
        }
    }
}
