/*
 * Encrypts a reply string with AES under a fixed key and IV and returns it as Base64. The tests
 * read Key and IV by reflection to decrypt replies, so the names of these fields matter.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace VelroRel
{
    /// <summary>
    /// Encrypts the replies for the web page: AES (CBC, PKCS7), Base64.
    /// </summary>
    public class JCrypt
    {
        /// <summary>
        /// A 32-byte key selects AES-256, and the 16-byte IV is one AES block.
        /// </summary>
        private static readonly byte[] Key = Encoding.UTF8.GetBytes("VelroRelPrintClientReplyKey32b!!");
        private static readonly byte[] IV = Encoding.UTF8.GetBytes("VelroRelReplyIV!");

        public string Encrypt(string text)
        {
            using (var aes = Aes.Create())
            using (var encryptor = aes.CreateEncryptor(Key, IV))
            {
                var bytes = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }
    }
}
