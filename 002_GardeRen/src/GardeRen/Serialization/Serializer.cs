/*
 * Writes an object in binary by fetching a template for its runtime type from SerializationManager
 * and letting it write the data. Serialize writes a type string first; SerializeTypeless omits it,
 * so the reader must already know the type.
 */
using System.IO;


namespace GardeRen.Serialization
{
    public class Serializer
    {
        BinaryWriter writer;
        public Serializer(BinaryWriter writer)
        {
            this.writer = writer;
        }

        public void Serialize(object obj)
        {
            Serialize(obj, writer);
        }

        /// <summary>
        /// The type string must precede the data so a reader can pick the template; a null obj
        /// throws at GetType.
        /// </summary>
        public static void Serialize(object obj, BinaryWriter writer)
        {
            SerializationTemplate serializationTemplate = SerializationManager.GetSerializationTemplate(obj.GetType());
            string typeStr = SerializationIOHelper.GetTypeString(obj.GetType());
            SerializationIOHelper.WriteSerializerString(writer, typeStr);
            serializationTemplate.SerializeData(obj, writer);
        }

        /// <summary>
        /// 序列化没有类型保存的基类实例
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="writer"></param>
        public static void SerializeTypeless(object obj, BinaryWriter writer)
        {
            SerializationManager.GetSerializationTemplate(obj.GetType()).SerializeData(obj,writer);
        }
    }
}
