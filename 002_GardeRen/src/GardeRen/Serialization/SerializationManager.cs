/*
 * Writes objects to a BinaryWriter using one reflection template per type. SerializationManager
 * builds each template the first time its type is asked for and reuses it afterwards. A template
 * holds the chosen fields and an optional custom method. SerializeData passes each field's value
 * to SerializationIOHelper.WriteValue and then calls the custom method. Objects that WriteValue
 * has no case for go to Serializer.Serialize.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace GardeRen.Serialization
{
    /// <summary>
    /// 每个类型缓存一个序列化模板
    /// </summary>
    public static class SerializationManager
    {
        private static readonly Dictionary<Type, SerializationTemplate> _templates = new Dictionary<Type, SerializationTemplate>();

        public static SerializationTemplate GetSerializationTemplate(Type type)
        {
            // A template is built only on a cache miss, so the reflection work runs once per type.
            if (!_templates.TryGetValue(type, out var template))
            {
                template = new SerializationTemplate(type);
                _templates.Add(type, template);
            }
            return template;
        }
    }

    /// <summary>
    /// OptIn只写[Serialize]成员，OptOut(默认)写公有字段和[Serialize]成员；之后调用[CustomSerialize]方法
    /// </summary>
    public class SerializationTemplate
    {
        private readonly List<FieldInfo> _fields = new List<FieldInfo>();
        private readonly MethodInfo _customSerialize;

        public SerializationTemplate(Type type)
        {
            // The config attribute is searched with inherit set to true, so an attribute on a base
            // class can also set the opt-in mode of a subclass.
            var config = type.GetCustomAttribute<SerializationConfigAttribute>(true);
            bool optIn = config != null && config.MemberSerialization == MemberSerialization.OptIn;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            // The loop walks from the type itself up through its base classes and stops at object.
            // DeclaredOnly makes each level report only its own fields, private ones included, so
            // no field is added twice. Fields of the most-derived class come before those of its
            // bases.
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(flags))
                {
                    bool marked = field.IsDefined(typeof(SerializeAttribute), true);
                    if (optIn ? marked : field.IsPublic || marked)
                        _fields.Add(field);
                }
            }
            // Because DeclaredOnly is in the flags, only methods declared on the type itself are
            // searched, and the first one marked [CustomSerialize] is used. That method must
            // accept exactly one argument, the writer, or Invoke throws.
            _customSerialize = type.GetMethods(flags | BindingFlags.FlattenHierarchy).FirstOrDefault(m => m.IsDefined(typeof(CustomSerializeAttribute), true));
        }

        public void SerializeData(object obj, BinaryWriter writer)
        {
            foreach (var field in _fields)
            {
                SerializationIOHelper.WriteValue(writer, field.GetValue(obj));
            }
            // The custom method runs after all field values, so its output comes at the end of the
            // object's data.
            _customSerialize?.Invoke(obj, new object[] { writer });
        }
    }

    public static class SerializationIOHelper
    {
        public static string GetTypeString(Type type)
        {
            return type.FullName;
        }

        public static void WriteSerializerString(BinaryWriter writer, string value)
        {
            // A presence flag comes first, because BinaryWriter.Write(string) does not accept
            // null. A null string becomes a single false byte.
            writer.Write(value != null);
            if (value != null)
                writer.Write(value);
        }

        /// <summary>
        /// 先写是否为空，再按类型写值；其他对象连同类型一起写
        /// </summary>
        public static void WriteValue(BinaryWriter writer, object value)
        {
            // Every value starts with a presence flag. For example, int 5 is written as a true
            // byte plus an 8-byte long, which is 9 bytes.
            writer.Write(value != null);
            switch (value)
            {
                case null:
                    break;
                case bool b:
                    writer.Write(b);
                    break;
                case string s:
                    writer.Write(s);
                    break;
                case Enum e:
                    writer.Write(Convert.ToInt64(e));
                    break;
                // All four integer types are widened to Int64, and float is widened to double. The
                // bytes therefore do not record the original type, so a reader must know it from
                // the field. uint, ulong, sbyte, ushort, char and decimal match no case here and
                // fall through to the default.
                case int or long or short or byte:
                    writer.Write(Convert.ToInt64(value));
                    break;
                case float or double:
                    writer.Write(Convert.ToDouble(value));
                    break;
                // This case comes before IList, so a type that implements both is written as a
                // dictionary: an int32 count followed by key and value pairs, each written through
                // WriteValue in enumeration order.
                case IDictionary dictionary:
                    writer.Write(dictionary.Count);
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        WriteValue(writer, entry.Key);
                        WriteValue(writer, entry.Value);
                    }
                    break;
                // Arrays implement IList, so they are written here as an int32 count followed by
                // each element.
                case IList list:
                    writer.Write(list.Count);
                    foreach (var item in list)
                        WriteValue(writer, item);
                    break;
                default:
                    Serializer.Serialize(value, writer);
                    break;
            }
        }
    }
}
