/*
 * Declares a data-free attribute, applied at most once per field or property.
 */
using System;


namespace LitJson.Extensions
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class JsonIgnore : System.Attribute
    {
        public JsonIgnore()
        {
        }
    }
}
