/*
 * Encrypts and decrypts save bytes with AES, using one static key and IV pair, so only Decrypt
 * with the same pair restores what Encrypt produced. The string methods add UTF-8 conversion,
 * which GameSaveHelper uses to turn JSON text into file bytes and back.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GardeRen.Save
{
    public class GameSaveCrypt
    {
        /// <summary>
        /// Aes accepts only 16, 24 or 32 byte keys and a 16 byte IV, so another encoded length
        /// makes the assignments below throw, and any change leaves existing saves unreadable.
        /// </summary>
        private static readonly byte[] AesKey = Encoding.UTF8.GetBytes("SAVE_KEY_16BYTES");
        private static readonly byte[] AesIV = Encoding.UTF8.GetBytes("SAVE_IV_16_BYTES");
        
        /// <summary>
        /// 对字符串加密
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] EncryptStrToByte(string data)
        {
            return Encrypt(Encoding.UTF8.GetBytes(data));
        }

        /// <summary>
        /// 对文本进行解密
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string DecryptByteToStr(byte[] str)
        {
            var result = Decrypt(str);
            return Encoding.UTF8.GetString(result);
        }
        
        // AES加密
        public static byte[] Encrypt(byte[] data)
        {
            using (var aesAlg = Aes.Create())
            {
                // 创建加密器
                aesAlg.Key = AesKey;
                aesAlg.IV = AesIV;
                var encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);
                // 创建流
                using (var msEncrypt = new MemoryStream())
                {
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        csEncrypt.Write(data, 0, data.Length);
                    }

                    // ToArray runs only after the CryptoStream is disposed, which writes the final
                    // padded block; with the default PKCS7 padding, 5 input bytes give 16 and 16
                    // give 32.
                    return msEncrypt.ToArray();
                }
            }
        }

        // AES解密
        public static byte[] Decrypt(byte[] data)
        {
            using (var aesAlg = Aes.Create())
            {
                // 创建解密器
                aesAlg.Key = AesKey;
                aesAlg.IV = AesIV;
                var decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);
                // 创建流
                using (MemoryStream msDecrypt = new MemoryStream(data))
                {
                    using (CryptoStream csDecrypt =
                           new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        // Padding makes the plaintext shorter than the ciphertext, so data.Length
                        // always fits it; ReadAtLeast returns the real count, e.g. 32 input bytes
                        // give 16, which the segment trims to.
                        var tempByte = new byte[data.Length];
                        var readLength = csDecrypt.ReadAtLeast(tempByte, tempByte.Length, false);

                        var trimedByte = new ArraySegment<byte>(tempByte, 0, readLength);
                        return trimedByte.ToArray();
                    }
                }
            }
        }
    }
}
