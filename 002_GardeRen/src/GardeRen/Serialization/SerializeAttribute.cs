/*
 * Declares marker attributes for custom serialization and deserialization, plus a plain marker
 * named Serialize, none of which carries data, and one sealed attribute that stores a
 * Newtonsoft.Json MemberSerialization mode.
 */
using Newtonsoft.Json;

namespace GardeRen.Serialization
{
    /// <summary>
    /// 自定义序列化属性
    /// </summary>
    public class CustomSerializeAttribute: System.Attribute
    {
    }

    /// <summary>
    /// 自定义反序列化属性
    /// </summary>
    public class CustomDeserializeAttribute: System.Attribute
    {
    }

    /// <summary>
    /// 序列化配置属性
    /// </summary>
    public sealed class SerializationConfigAttribute : System.Attribute
    {
        /// <summary>
        /// The mode passed here is stored unchanged and can be reassigned later through the public
        /// setter.
        /// </summary>
        public SerializationConfigAttribute(MemberSerialization memberSerialization)
        {
            this.MemberSerialization = memberSerialization;
        }

        public MemberSerialization MemberSerialization { get; set; }
    }
    
    
    public class SerializeAttribute: System.Attribute
    {
    }
}
