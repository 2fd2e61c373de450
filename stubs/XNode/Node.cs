// Stand-in for xNode's Node: a ScriptableObject whose ports are its [Input]/[Output] fields (inherited
// too, named by the field) plus dynamic ports added at run time; GetInputValue reads the connected
// output's node.GetValue(port). Ports are built on first use from the node's type.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace XNode
{
    public abstract class Node : ScriptableObject
    {
        public enum ConnectionType { Multiple, Override }

        public enum TypeConstraint { None, Strict = 2 }

        public NodeGraph graph;

        [NonSerialized] private Dictionary<string, NodePort> _ports;

        public virtual object GetValue(NodePort port)
        {
            Debug.LogWarning("No GetValue(NodePort port) override defined for " + GetType());
            return null;
        }

        public NodePort GetOutputPort(string fieldName) => GetPort(fieldName) is { direction: NodePort.IO.Output } p ? p : null;

        public NodePort GetInputPort(string fieldName) => GetPort(fieldName) is { direction: NodePort.IO.Input } p ? p : null;

        internal NodePort GetPort(string fieldName) => fieldName != null && Ports.TryGetValue(fieldName, out var p) ? p : null;

        /// <summary>
        /// xNode records the value type and constraint on the new port, but this stub ignores the
        /// type and typeConstraint arguments and keeps only direction, connection type and name.
        /// </summary>
        public NodePort AddDynamicInput(Type type, ConnectionType connectionType = ConnectionType.Multiple, TypeConstraint typeConstraint = TypeConstraint.None, string fieldName = null)
            => AddDynamicPort(NodePort.IO.Input, connectionType, fieldName);

        public NodePort AddDynamicOutput(Type type, ConnectionType connectionType = ConnectionType.Multiple, TypeConstraint typeConstraint = TypeConstraint.None, string fieldName = null)
            => AddDynamicPort(NodePort.IO.Output, connectionType, fieldName);

        private NodePort AddDynamicPort(NodePort.IO direction, ConnectionType connectionType, string fieldName)
        {
            for (int i = 0; fieldName == null; i++)
                if (!Ports.ContainsKey("dynamicInput_" + i)) fieldName = "dynamicInput_" + i;
            if (Ports.TryGetValue(fieldName, out var existing))
            {
                Debug.LogWarning($"Port '{fieldName}' already exists in {name}");
                return existing;
            }
            return Ports[fieldName] = new NodePort(fieldName, direction, connectionType, this);
        }

        public T GetInputValue<T>(string fieldName, T fallback = default)
        {
            var from = GetPort(fieldName)?.Connection;
            if (from == null) return fallback;
            return from.node.GetValue(from) is T value ? value : default;
        }

        private Dictionary<string, NodePort> Ports
        {
            get
            {
                if (_ports != null) return _ports;
                _ports = new Dictionary<string, NodePort>();
                for (var t = GetType(); t != typeof(Node); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (_ports.ContainsKey(f.Name)) continue;
                        if (f.GetCustomAttribute<InputAttribute>() is { } input)
                            _ports[f.Name] = new NodePort(f.Name, NodePort.IO.Input, input.connectionType, this);
                        else if (f.GetCustomAttribute<OutputAttribute>() is { } output)
                            _ports[f.Name] = new NodePort(f.Name, NodePort.IO.Output, output.connectionType, this);
                    }
                return _ports;
            }
        }

        [AttributeUsage(AttributeTargets.Field)]
        public class InputAttribute : Attribute
        {
            public ConnectionType connectionType;
            public TypeConstraint typeConstraint;
        }

        [AttributeUsage(AttributeTargets.Field)]
        public class OutputAttribute : Attribute
        {
            public ConnectionType connectionType;
            public TypeConstraint typeConstraint;
        }

        [AttributeUsage(AttributeTargets.Class)]
        public class CreateNodeMenuAttribute : Attribute
        {
            public string menuName;

            public CreateNodeMenuAttribute(string menuName) => this.menuName = menuName;
        }

        [AttributeUsage(AttributeTargets.Class)]
        public class NodeWidthAttribute : Attribute
        {
            public int width;

            public NodeWidthAttribute(int width) => this.width = width;
        }
    }
}
