using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using GardeRen.Utils;

namespace GardeRen.Save
{
    public class GameSaveHelper
    {
        private static JsonSerializerSettings setting = new JsonSerializerSettings()
        {
            TypeNameHandling = TypeNameHandling.All
        };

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
            setting ??= GameSaveHelper.setting;
            return JsonConvert.DeserializeObject<T>(GameSaveCrypt.DecryptByteToStr(str), setting);
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="path">保存在持久数据目录下的路径</param>
        public static void DeleteFile(string path)
        {
            path = Path.Combine(ApplicationHelper.persistentDataPath, "Save", path);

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
            if (obj == null) return;
            byte[] data = JsonSerializeObject(obj, setting);
            path = Path.Combine(ApplicationHelper.persistentDataPath, "Save", path);
            try
            {
                // 确保目录存在
                string directory = Path.GetDirectoryName(path);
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
            if (!File.Exists(path)) return default;

            return JsonDeserializeObject<T>(File.ReadAllBytes(path), setting);
        }
    }
}
