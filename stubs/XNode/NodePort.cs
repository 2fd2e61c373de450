// Stand-in for xNode's NodePort: a named input or output of a node and its connections to ports of
// the other direction (on any node, in any graph); an Override port keeps one connection.
using System.Collections.Generic;
using UnityEngine;

namespace XNode
{
    public class NodePort
    {
        public enum IO { Input, Output }

        private readonly List<NodePort> _connections = new List<NodePort>();
        private readonly Node.ConnectionType _connectionType;

        public string fieldName { get; }
        public Node node { get; }
        public IO direction { get; }

        public bool IsConnected => _connections.Count != 0;

        /// <summary>The first connected port.</summary>
        public NodePort Connection => IsConnected ? _connections[0] : null;

        internal NodePort(string fieldName, IO direction, Node.ConnectionType connectionType, Node node)
        {
            this.fieldName = fieldName;
            this.direction = direction;
            _connectionType = connectionType;
            this.node = node;
        }

        public void Connect(NodePort port)
        {
            if (port == null) { Debug.LogWarning("Cannot connect to null port"); return; }
            if (port == this) { Debug.LogWarning("Cannot connect port to self."); return; }
            if (_connections.Contains(port)) { Debug.LogWarning("Port already connected."); return; }
            if (direction == port.direction) { Debug.LogWarning($"Cannot connect two {direction} connections"); return; }
            if (port._connectionType == Node.ConnectionType.Override) port.ClearConnections();
            if (_connectionType == Node.ConnectionType.Override) ClearConnections();
            _connections.Add(port);
            port._connections.Add(this);
        }

        public void ClearConnections()
        {
            foreach (var other in _connections) other._connections.Remove(this);
            _connections.Clear();
        }
    }
}
