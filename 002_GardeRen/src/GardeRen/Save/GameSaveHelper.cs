/*
 * Saves objects as type-tagged JSON, encrypted by GameSaveCrypt, to files under the persistent
 * data path's Save folder, and loads them back. Saving uses the shared settings; loading with no
 * settings given builds a binder that limits which types the $type tags may name. All paths passed
 * in are relative to the Save folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using GardeRen.Utils;

namespace GardeRen.Save
{
    public class GameSaveHelper
    {
        /// <summary>
        /// TypeNameHandling.All writes a $type tag for every object, which lets loading rebuild
        /// derived and interface-typed members.
        /// </summary>
        private static JsonSerializerSettings setting = new JsonSerializerSettings()
        {
            TypeNameHandling = TypeNameHandling.All
        };

        /// <summary>
        /// 读档时只还原存档根类型与本程序集中的类型，以及由它们组成的泛型集合
        /// </summary>
        private class SaveSerializationBinder : DefaultSerializationBinder
        {
            private readonly Assembly[] _assemblies;

            public SaveSerializationBinder(params Assembly[] assemblies)
            {
                _assemblies = assemblies;
            }

            /// <summary>
            /// Throwing here aborts the whole deserialization, so one disallowed $type fails the
            /// entire load.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = base.BindToType(assemblyName, typeName);
                if (!IsSaveType(type))
                {
                    throw new JsonSerializationException($"存档中的类型 {typeName} 不能读取");
                }
                return type;
            }

            /// <summary>
            /// Arrays are judged by element type, and generic types need both an allowed definition
            /// and allowed arguments. For example, Dictionary&lt;string, List&lt;int&gt;&gt; passes
            /// via the collections namespace, string and int, while int? fails because Nullable
            /// lives in System and is neither a collection nor primitive; decimal is also not
            /// primitive.
            /// </summary>
            private bool IsSaveType(Type type)
            {
                if (type.IsArray) return IsSaveType(type.GetElementType());
                if (type.IsGenericType)
                    return (type.Namespace == "System.Collections.Generic" || _assemblies.Contains(type.Assembly))
                           && type.GetGenericArguments().All(IsSaveType);
                return type.IsPrimitive || type == typeof(string) || type == typeof(object) || _assemblies.Contains(type.Assembly);
            }
        }

        /// <summary>
        /// 序列化对象并加密
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="setting"></param>
        public static byte[] JsonSerializeObject(object obj, JsonSerializerSettings setting = null)
        {
            setting ??= GameSaveHelper.setting;
            return GameSaveCrypt.EncryptStrToByte(JsonConvert.SerializeObject(obj, Formatting.Indented, setting));
        }

        /// <summary>
        /// 反序列化对象
        /// </summary>
        /// <param name="str"></param>
        /// <param name="setting"></param>
        /// <typeparam name="T"></typeparam>
        public static T JsonDeserializeObject<T>(byte[] str, JsonSerializerSettings setting = null)
        {
            // The binder applies only when no settings are passed; a caller's settings are used as
            // given.
            setting ??= new JsonSerializerSettings()
            {
                TypeNameHandling = TypeNameHandling.All,
                SerializationBinder = new SaveSerializationBinder(typeof(T).Assembly, typeof(GameSaveHelper).Assembly)
            };
            return JsonConvert.DeserializeObject<T>(GameSaveCrypt.DecryptByteToStr(str), setting);
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="path">保存在持久数据目录下的路径</param>
        public static void DeleteFile(string path)
        {
            // If path is rooted, Path.Combine returns it unchanged and the Save folder is ignored.
            path = Path.Combine(ApplicationHelper.persistentDataPath, "Save", path);

            // A missing file is a silent no-op, and delete errors are logged rather than thrown.
            try
            {
                // 检查文件是否存在
                if (File.Exists(path))
                {
                    // 删除文件
                    File.Delete(path);
                    Debug.Log("File deleted successfully at: " + path);
                }
            }
            catch (System.Exception ex)
            {
                // 捕获并记录任何异常
                Debug.LogError("Failed to delete file at: " + path + ". Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="path"></param>
        /// <param name="setting"></param>
        public static void SaveFile(object obj, string path, JsonSerializerSettings setting = null)
        {
            // A null object writes nothing, leaving any previous file in place.
            if (obj == null) return;
            // Serialization and encryption run outside the try, so their exceptions reach the
            // caller while file errors are only logged.
            byte[] data = JsonSerializeObject(obj, setting);
            path = Path.Combine(ApplicationHelper.persistentDataPath, "Save", path);
            try
            {
                // 确保目录存在
                string directory = Path.GetDirectoryName(path);
                // Creates nested folders for paths like "slot1/player.sav".
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                // 将数据保存到文件
                File.WriteAllBytes(path, data);

                Debug.Log("File saved successfully at: " + path);
            }
            catch (System.Exception ex)
            {
                Debug.LogError("Failed to save file at: " + path + ". Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="setting"></param>
        /// <returns></returns>
        public static T LoadFile<T>(string path, JsonSerializerSettings setting = null) where T : class
        {
            path = Path.Combine(ApplicationHelper.persistentDataPath, "Save", path);
            // A missing file returns null; unreadable or undecryptable content throws to the
            // caller.
            if (!File.Exists(path)) return default;

            return JsonDeserializeObject<T>(File.ReadAllBytes(path), setting);
        }
    }
}
