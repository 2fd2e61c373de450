// Stand-in for Odin Inspector (Sirenix.OdinInspector, Sirenix.Utilities): the inspector attributes do
// nothing; the Serialized* bases are the plain Unity bases (the asset reader already fills dictionaries
// and [SerializeReference] fields); the value-dropdown lists are plain lists of text and value.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class ShowIfAttribute : Attribute
    {
        /// <summary>
        /// The condition is dropped, as are the arguments of the other attributes in this
        /// namespace; Odin's attributes keep them in public members such as Condition and Text.
        /// </summary>
        public ShowIfAttribute(string condition) { }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class LabelTextAttribute : Attribute
    {
        public LabelTextAttribute(string text) { }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class VerticalGroupAttribute : Attribute
    {
        public VerticalGroupAttribute(string groupId) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class HideLabelAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ValueDropdownAttribute : Attribute
    {
        public ValueDropdownAttribute(string valuesGetter) { }
    }

    public struct ValueDropdownItem
    {
        public string Text;
        public object Value;

        public ValueDropdownItem(string text, object value)
        {
            Text = text;
            Value = value;
        }
    }

    public struct ValueDropdownItem<T>
    {
        public string Text;
        public T Value;

        public ValueDropdownItem(string text, T value)
        {
            Text = text;
            Value = value;
        }
    }

    public class ValueDropdownList<T> : List<ValueDropdownItem<T>>
    {
        public void Add(string text, T value) => Add(new ValueDropdownItem<T>(text, value));
    }

    public abstract class SerializedMonoBehaviour : MonoBehaviour { }

    public abstract class SerializedScriptableObject : ScriptableObject { }
}

namespace Sirenix.Utilities
{
    public static class TypeExtensions
    {
        public static T GetCustomAttribute<T>(this Type type) where T : Attribute => type.GetCustomAttribute<T>(false);
    }
}
