using System;
using System.Security.Cryptography;
using System.Text;

namespace time.track.logic
{
    /// <summary>
    /// Encrypts the personal data kept in the database (birth date, fiscal number, e-mails ...) with
    /// AES; the text is stored as Base64. Empty text stays empty, and text that is not such a
    /// cipher (e.g. written in plain by a script) is returned as it is.
    /// </summary>
    public static class CryptorEngine
    {
        private const string Passphrase = "time.track.CryptorEngine";
        private static readonly byte[] Salt = Encoding.UTF8.GetBytes("time.track.personal.data");

        public static string Encrypt(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            using (Aes aes = CreateAes())
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(value);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        public static string Decrypt(this string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            try
            {
                using (Aes aes = CreateAes())
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] cipher = Convert.FromBase64String(value);
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
                }
            }
            catch (FormatException)
            {
                return value;
            }
            catch (CryptographicException)
            {
                return value;
            }
        }

        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            using (var keyBytes = new Rfc2898DeriveBytes(Passphrase, Salt, 1000))
            {
                aes.Key = keyBytes.GetBytes(32);
                aes.IV = keyBytes.GetBytes(16);
            }
            return aes;
        }
    }
}
