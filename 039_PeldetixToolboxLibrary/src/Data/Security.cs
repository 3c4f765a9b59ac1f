/*
 * Encrypts and decrypts strings with Rijndael in CBC mode, using a 32-byte key derived by
 * Rfc2898DeriveBytes from fixed password and salt constants and a fixed IV. A ciphertext from
 * Encrypt can be read back by Decrypt only while those three constants stay the same.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace Peldetix.Toolbox.Library.Data
{
    public static class Security
    {
        private const string PASSWORD_HASH = "PASSWORD_PLACEHOLDER";
        private const string SALT_KEY = "SALT_PLACEHOLDER";
        private const string VI_KEY = "IV_PLACEHOLDER16";

        /// <summary>
        /// Encrypts a string. Returns the cipher text Base64 encoded
        /// </summary>
        /// <param name="plainText">String to be encrypted</param>
        /// <returns>Encrypted plain text</returns>
        public static string Encrypt(string plainText)
        {
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            // Each call derives the key afresh. Decrypt repeats this derivation with the same
            // inputs and default iteration count, so both methods get identical key bytes.
            var pdb = new Rfc2898DeriveBytes(PASSWORD_HASH, Encoding.ASCII.GetBytes(SALT_KEY));
            var keyBytes = pdb.GetBytes(32);
            // Zero padding fills the last block with 0 bytes: a 5-byte UTF-8 plaintext becomes one
            // 16-byte block, which Base64 turns into 24 characters.
            using (var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC, Padding = PaddingMode.Zeros })
            {
                // The ASCII bytes of VI_KEY serve as the IV and must number 16 to match Rijndael's
                // default 128-bit block.
                var encryptor = symmetricKey.CreateEncryptor(keyBytes, Encoding.ASCII.GetBytes(VI_KEY));
                using(var memStream = new System.IO.MemoryStream())
                {
                    using (var cryptoStream = new CryptoStream(memStream, encryptor, CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                        cryptoStream.FlushFinalBlock();
                        byte[] cipherTextBytes = memStream.ToArray();
                        return Convert.ToBase64String(cipherTextBytes);
                    }
                }
            }
        }

        public static string Decrypt(string encryptedText)
        {
            string decryptedString = null;
            byte[] cipherTextBytes = Convert.FromBase64String(encryptedText);
            var pdb = new Rfc2898DeriveBytes(PASSWORD_HASH, Encoding.ASCII.GetBytes(SALT_KEY));
            var keyBytes = pdb.GetBytes(32);
            // No padding is stripped by the cipher here, so the zero bytes added by Encrypt come
            // back as trailing NUL characters and are trimmed below.
            using (var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC, Padding = PaddingMode.None })
            {
                using (var decryptor = symmetricKey.CreateDecryptor(keyBytes, Encoding.ASCII.GetBytes(VI_KEY)))
                {
                    using (var memStream = new System.IO.MemoryStream(cipherTextBytes))
                    {
                        using (var cryptoStream = new CryptoStream(memStream, decryptor, CryptoStreamMode.Read))
                        {
                            byte[] plainTextBytes = new byte[cipherTextBytes.Length];
                            int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
                            // Continuing the 5-byte example, 16 bytes are decoded and the 11
                            // trailing NULs are trimmed. A plaintext that itself ends in NUL
                            // characters loses them too.
                            decryptedString = Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount).TrimEnd("\0".ToCharArray());
                        }
                    }

                }
            }

            return decryptedString;
        }
    }
}
