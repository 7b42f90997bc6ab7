using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Base;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Helpers;

namespace VelneNix.Shared.BusinessLayer.Principals
{
    /// <summary>
    /// The cryptography the shared layers use: the one-way password form stored on users, RSA for
    /// texts exchanged with the keys of Keys.config, and DES, keyed by DESKey.config, for values
    /// and settings files kept encrypted.
    /// </summary>
    public static class ProxyProvider
    {
        /// <summary>
        /// The stored form of a password: Base64 of the SHA-256 of the username followed by the
        /// password (UTF-8), so equal passwords of two users differ.
        /// </summary>
        public static string EncryptPassword(String username, String password)
        {
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes((username ?? string.Empty) + (password ?? string.Empty))));
            }
        }

        /// <summary>
        /// RSA (PKCS#1 v1.5) with a key of size bits given as XML; text longer than one block is
        /// encrypted block by block and the blocks are joined. Returns Base64.
        /// </summary>
        public static string EncryptText(String text, Int32 size, String publicXmlKey)
        {
            using (var rsa = new RSACryptoServiceProvider(size))
            {
                rsa.FromXmlString(publicXmlKey);
                var bytes = Encoding.UTF8.GetBytes(text);
                var blockSize = rsa.KeySize / 8 - 11;
                var result = new List<byte>();
                for (var offset = 0; offset < bytes.Length || offset == 0; offset += blockSize)
                {
                    var block = new byte[Math.Min(blockSize, bytes.Length - offset)];
                    Array.Copy(bytes, offset, block, 0, block.Length);
                    result.AddRange(rsa.Encrypt(block, false));
                }
                return Convert.ToBase64String(result.ToArray());
            }
        }

        /// <summary>
        /// Reverses EncryptText with the private key.
        /// </summary>
        public static string DecryptText(String text, Int32 size, String privateAndPublicXmlKey)
        {
            using (var rsa = new RSACryptoServiceProvider(size))
            {
                rsa.FromXmlString(privateAndPublicXmlKey);
                var bytes = Convert.FromBase64String(text);
                var blockSize = rsa.KeySize / 8;
                var result = new List<byte>();
                for (var offset = 0; offset < bytes.Length; offset += blockSize)
                {
                    var block = new byte[blockSize];
                    Array.Copy(bytes, offset, block, 0, blockSize);
                    result.AddRange(rsa.Decrypt(block, false));
                }
                return Encoding.UTF8.GetString(result.ToArray());
            }
        }

        /// <summary>
        /// DES (CBC, PKCS7) under the key of DESKey.config; returns Base64.
        /// </summary>
        public static String EncryptDES(String toEncrypt)
        {
            using (var des = CreateDES())
            using (var encryptor = des.CreateEncryptor())
            {
                var bytes = Encoding.UTF8.GetBytes(toEncrypt);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        public static String DecryptDES(String toDecrypt)
        {
            using (var des = CreateDES())
            using (var decryptor = des.CreateDecryptor())
            {
                var bytes = Convert.FromBase64String(toDecrypt);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        /// <summary>
        /// The decrypted content of a file written by EncryptDESToFile; null when the file is empty
        /// or is not DES text (a plain settings file), so the caller reads it as plain XML.
        /// </summary>
        public static string DecryptDESFromFile(string path)
        {
            var content = File.ReadAllText(path).Trim();
            if (content.Length == 0 || content.StartsWith("<"))
            {
                return null;
            }
            try
            {
                return DecryptDES(content);
            }
            catch (FormatException)
            {
                return null;
            }
            catch (CryptographicException)
            {
                return null;
            }
        }

        public static bool EncryptDESToFile(string text, string path)
        {
            File.WriteAllText(path, EncryptDES(text));
            return true;
        }

        public static object XmlDeserializeFromString(string xml, Type type)
        {
            using (var reader = new XmlTextReader(new StringReader(xml)) { XmlResolver = null })
            {
                return new XmlSerializer(type).Deserialize(reader);
            }
        }

        /// <summary>
        /// DESKey.config, beside the application settings, holds the 8-byte key in Base64; the key
        /// is also the IV.
        /// </summary>
        private static DES CreateDES()
        {
            var key = Convert.FromBase64String(File.ReadAllText(SettingsHelper.CreateFullPath(ShSettingsBase.DESFileName, true)).Trim());
            var des = DES.Create();
            des.Key = key;
            des.IV = key;
            return des;
        }
    }
}
