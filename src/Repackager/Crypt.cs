using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Repackager
{
    /// <summary>
    /// The cipher of the value list: EncryptString/DecryptString use AES, encryptString/decryptString
    /// the older TripleDES. Text goes in, base64 text comes out, and the other method of the pair
    /// turns it back.
    /// </summary>
    public class Crypt
    {
        #region Private Fields

        private const string _passPhrase = "Repackager.xrs.val";
        private static readonly byte[] _salt = Encoding.ASCII.GetBytes("xrs.val salt");

        #endregion

        #region Public Methods

        public string EncryptString(string plainText)
        {
            using (Aes aes = Aes.Create())
                return Encrypt(aes, plainText);
        }

        public string DecryptString(string cipherText)
        {
            using (Aes aes = Aes.Create())
                return Decrypt(aes, cipherText);
        }

        public string encryptString(string plainText)
        {
            using (TripleDES tripleDes = TripleDES.Create())
                return Encrypt(tripleDes, plainText);
        }

        public string decryptString(string cipherText)
        {
            using (TripleDES tripleDes = TripleDES.Create())
                return Decrypt(tripleDes, cipherText);
        }

        #endregion

        #region Private Methods

        private static string Encrypt(SymmetricAlgorithm algorithm, string plainText)
        {
            byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(Transform(algorithm, plainBytes, true));
        }

        private static string Decrypt(SymmetricAlgorithm algorithm, string cipherText)
        {
            byte[] cipherBytes = Convert.FromBase64String(cipherText.Trim());
            return Encoding.UTF8.GetString(Transform(algorithm, cipherBytes, false));
        }

        /// <summary>
        /// Key and IV are derived from the pass phrase, so the same text always gives the same
        /// ciphertext for a given algorithm.
        /// </summary>
        private static byte[] Transform(SymmetricAlgorithm algorithm, byte[] input, bool encrypt)
        {
            using (Rfc2898DeriveBytes keyBytes = new Rfc2898DeriveBytes(_passPhrase, _salt, 1000))
            {
                algorithm.Key = keyBytes.GetBytes(algorithm.KeySize / 8);
                algorithm.IV = keyBytes.GetBytes(algorithm.BlockSize / 8);
            }
            ICryptoTransform transform = encrypt ? algorithm.CreateEncryptor() : algorithm.CreateDecryptor();
            using (MemoryStream output = new MemoryStream())
            {
                using (CryptoStream cryptoStream = new CryptoStream(output, transform, CryptoStreamMode.Write))
                    cryptoStream.Write(input, 0, input.Length);
                return output.ToArray();
            }
        }

        #endregion
    }
}
