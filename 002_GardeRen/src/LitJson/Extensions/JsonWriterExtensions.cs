/*
 * Writes a property name and then its double value to a LitJson JsonWriter.
 */
namespace LitJson.Extensions
{
    /// <summary>
    /// 写入一个属性名和值
    /// </summary>
    public static class JsonWriterExtensions
    {
        public static void WriteProperty(this JsonWriter writer, string name, double value)
        {
            writer.WritePropertyName(name);
            writer.Write(value);
        }
    }
}
