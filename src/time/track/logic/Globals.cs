using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace time.track.logic
{
    public class Globals
    {
        /// <summary>
        /// The text of AppDatabase.txt: the plain text encrypted with AES under a key made from the
        /// site path, written as Base64 of the IV followed by the cipher text. The path is taken
        /// without trailing separators, so "C:\site" and "C:\site\" give the same key.
        /// </summary>
        public static string Encode(string plain, string path)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Key(path);
                aes.GenerateIV();
                using (var encryptor = aes.CreateEncryptor())
                {
                    byte[] data = Encoding.UTF8.GetBytes(plain);
                    byte[] cipher = encryptor.TransformFinalBlock(data, 0, data.Length);
                    byte[] result = new byte[aes.IV.Length + cipher.Length];
                    Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
                    Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
                    return Convert.ToBase64String(result);
                }
            }
        }

        /// <summary>
        /// The plain text of an AppDatabase.txt written by Encode for the same site path.
        /// </summary>
        public static string Decode(string encoded, string path)
        {
            byte[] data = Convert.FromBase64String(encoded.Trim());
            using (var aes = Aes.Create())
            {
                aes.Key = Key(path);
                byte[] iv = new byte[aes.BlockSize / 8];
                Buffer.BlockCopy(data, 0, iv, 0, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        private static byte[] Key(string path)
        {
            string normalised = (path ?? "").TrimEnd('\\', '/');
            using (var sha = SHA256.Create())
            {
                return sha.ComputeHash(Encoding.UTF8.GetBytes(normalised));
            }
        }
    }
}
