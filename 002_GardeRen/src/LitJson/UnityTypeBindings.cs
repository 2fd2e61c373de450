/*
 * Registers JSON writers with LitJson's JsonMapper for System.Type and a set of Unity value types,
 * plus one reader that turns a string back into a Type. The static constructor calls Register the
 * first time the class is touched, and a static flag makes any later call return at once, so these
 * registrations run only once through this class. Each Unity exporter writes a flat JSON object
 * named after the type's fields. Bounds reuses the Vector3 writer for its nested objects. No
 * importers are added for the Unity types, so those objects are written here but not read back.
 */
using System;
using LitJson;
using UnityEngine;
using LitJson.Extensions;
 
namespace LitJson
{
    public static class UnityTypeBindings
    {
        /// <summary>
        /// Set before any exporter is added, so registration is attempted at most once even if a
        /// later step throws.
        /// </summary>
        static bool registerd;
 
        /// <summary>
        /// Runs before the first access to any member, so the mapper is set up even if Register is
        /// never called explicitly.
        /// </summary>
        static UnityTypeBindings()
        {
            Register();
        }
 
        public static void Register()
        {
            if (registerd)
            {
                return;
            }
 
            registerd = true;
 
            // A Type is written as its FullName string, for example typeof(int) becomes
            // "System.Int32", with no assembly name attached.
            JsonMapper.RegisterExporter<System.Type>((obj, writer) => writer.Write(obj.FullName));
            // Type.GetType with a name that is not assembly-qualified searches only the executing
            // assembly and mscorlib and returns null when nothing matches. A Unity type written by
            // the exporter above can therefore read back as null.
            JsonMapper.RegisterImporter<string, System.Type>(type => System.Type.GetType(type));
 
            // Kept as a local delegate so the Vector2 exporter can call it; new Vector2(1, 2) is
            // written as {"x":1,"y":2}.
            Action<Vector2, JsonWriter> writeVector2 = (vector, writer) =>
            {
                writer.WriteObjectStart();
                writer.WriteProperty("x", vector.x);
                writer.WriteProperty("y", vector.y);
                writer.WriteObjectEnd();
            };
            JsonMapper.RegisterExporter<Vector2>((obj, writer) => writeVector2(obj, writer));
 
            // Kept as a local delegate because the Bounds exporter below reuses it for both nested
            // vectors. It must therefore be declared before that exporter.
            Action<Vector3, JsonWriter> writeVector3 = (vector, writer) =>
            {
                writer.WriteObjectStart();
                writer.WriteProperty("x", vector.x);
                writer.WriteProperty("y", vector.y);
                writer.WriteProperty("z", vector.z);
                writer.WriteObjectEnd();
            };
            JsonMapper.RegisterExporter<Vector3>((obj, writer) => writeVector3(obj, writer));
 
            JsonMapper.RegisterExporter<Vector4>(
                                                (vector, writer) =>
                                                    {
                                                        writer.WriteObjectStart();
                                                        writer.WriteProperty("x", vector.x);
                                                        writer.WriteProperty("y", vector.y);
                                                        writer.WriteProperty("z", vector.z);
                                                        writer.WriteProperty("w", vector.w);
                                                        writer.WriteObjectEnd();
                                                    });
 
            // Writes the raw quaternion components, not Euler angles; Quaternion.identity becomes
            // {"x":0,"y":0,"z":0,"w":1}.
            JsonMapper.RegisterExporter<Quaternion>(
                                                   (vector, writer) =>
                                                        {
                                                            writer.WriteObjectStart();
                                                            writer.WriteProperty("x", vector.x);
                                                            writer.WriteProperty("y", vector.y);
                                                            writer.WriteProperty("z", vector.z);
                                                            writer.WriteProperty("w", vector.w);
                                                            writer.WriteObjectEnd();
                                                        });
 
            // Color components are floats, normally in the range 0 to 1, so opaque red is written
            // as {"r":1,"g":0,"b":0,"a":1}.
            JsonMapper.RegisterExporter<Color>(
                                              (color,writer) =>
                                                  {
                                                      writer.WriteObjectStart();
                                                      writer.WriteProperty("r", color.r);
                                                      writer.WriteProperty("g", color.g);
                                                      writer.WriteProperty("b", color.b);
                                                      writer.WriteProperty("a", color.a);
                                                      writer.WriteObjectEnd();
                                                  });
 
            // Color32 components are bytes, so the same opaque red is written as
            // {"r":255,"g":0,"b":0,"a":255}, not as 0 to 1 floats.
            JsonMapper.RegisterExporter<Color32>(
                                                (color, writer) =>
                                                    {
                                                        writer.WriteObjectStart();
                                                        writer.WriteProperty("r", color.r);
                                                        writer.WriteProperty("g", color.g);
                                                        writer.WriteProperty("b", color.b);
                                                        writer.WriteProperty("a", color.a);
                                                        writer.WriteObjectEnd();
                                                    });
 
            // WritePropertyName opens each key and writeVector3 supplies its object value. A
            // Bounds with centre (0,0,0) and size (2,2,2) becomes
            // {"center":{"x":0,"y":0,"z":0},"size":{"x":2,"y":2,"z":2}}. Size is the full size,
            // not the extents.
            JsonMapper.RegisterExporter<Bounds>((bounds, writer) =>
                                                {
                                                    writer.WriteObjectStart();
                                                    writer.WritePropertyName("center");
                                                    writeVector3(bounds.center, writer);
                                                    writer.WritePropertyName("size");
                                                    writeVector3(bounds.size, writer);
                                                    writer.WriteObjectEnd();
                                                });
            // Stores the origin plus width and height rather than min and max corners. Rect(1, 2,
            // 3, 4) becomes {"x":1,"y":2,"width":3,"height":4}.
            JsonMapper.RegisterExporter<Rect>((rect, writer) =>
                                              {
                                                  writer.WriteObjectStart();
                                                  writer.WriteProperty("x", rect.x);
                                                  writer.WriteProperty("y", rect.y);
                                                  writer.WriteProperty("width", rect.width);
                                                  writer.WriteProperty("height", rect.height);
                                                  writer.WriteObjectEnd();
                                              });
            // Writes the integer padding values in top, left, bottom, right order.
            JsonMapper.RegisterExporter<RectOffset>((rect, writer) =>
                                                    {
                                                        writer.WriteObjectStart();
                                                        writer.WriteProperty("top", rect.top);
                                                        writer.WriteProperty("left", rect.left);
                                                        writer.WriteProperty("bottom", rect.bottom);
                                                        writer.WriteProperty("right", rect.right);
                                                        writer.WriteObjectEnd();
                                                    });
        }
    }
}
