// Stand-in for the outside library Services.Encryption.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Services.Encryption
{
    /// <summary>
    /// Symmetric (AES-CBC) encryption of texts, keyed from a pass phrase and salt; the output is base64 text
    /// carrying an HMAC-SHA256 so that a text from another key or a corrupted one is refused.
    /// </summary>
    public static class EncryptionService
    {
        private const Int32 MacSize = 32;

        /// <summary>
        /// Encrypts a text.
        /// </summary>
        /// <param name="plainText">The text to encrypt.</param>
        /// <param name="passPhrase">The pass phrase the key is derived from.</param>
        /// <param name="salt">The salt of the key derivation.</param>
        /// <param name="hashAlgorithm">The hash of the key derivation (e.g. "SHA1").</param>
        /// <param name="iterations">The iteration count of the key derivation.</param>
        /// <param name="initVector">The string the initialization vector is derived from.</param>
        /// <param name="keySize">The key size in bits.</param>
        /// <returns>The cipher text, base64 encoded.</returns>
        public static String Encrypt(String plainText, String passPhrase, String salt, String hashAlgorithm, Int32 iterations, String initVector, Int32 keySize)
        {
            using (Aes aes = CreateAes(passPhrase, salt, hashAlgorithm, iterations, initVector, keySize, out Byte[] macKey))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            using (HMACSHA256 hmac = new HMACSHA256(macKey))
            {
                Byte[] plain = Encoding.UTF8.GetBytes(plainText);
                Byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                return Convert.ToBase64String(cipher.Concat(hmac.ComputeHash(cipher)).ToArray());
            }
        }

        /// <summary>
        /// Decrypts a text made by <see cref="Encrypt"/> with the same parameters.
        /// </summary>
        /// <returns>The plain text.</returns>
        /// <exception cref="CryptographicException">The text is not a cipher text of this key.</exception>
        public static String Decrypt(String cipherText, String passPhrase, String salt, String hashAlgorithm, Int32 iterations, String initVector, Int32 keySize)
        {
            Byte[] data;
            try
            {
                data = Convert.FromBase64String(cipherText);
            }
            catch (FormatException exception)
            {
                throw new CryptographicException("The text is not base64.", exception);
            }

            using (Aes aes = CreateAes(passPhrase, salt, hashAlgorithm, iterations, initVector, keySize, out Byte[] macKey))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            using (HMACSHA256 hmac = new HMACSHA256(macKey))
            {
                Int32 length = data.Length - MacSize;
                if (length <= 0 || !hmac.ComputeHash(data, 0, length).SequenceEqual(data.Skip(length)))
                {
                    throw new CryptographicException("The text is not a cipher text of this key.");
                }

                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, length));
            }
        }

        private static Aes CreateAes(String passPhrase, String salt, String hashAlgorithm, Int32 iterations, String initVector, Int32 keySize, out Byte[] macKey)
        {
            using (PasswordDeriveBytes derived = new PasswordDeriveBytes(passPhrase, Encoding.UTF8.GetBytes(salt), hashAlgorithm, iterations))
            using (SHA256 sha = SHA256.Create())
            {
                Aes aes = Aes.Create();
                aes.Mode = CipherMode.CBC;
                aes.Key = derived.GetBytes(keySize / 8);
                macKey = derived.GetBytes(MacSize);
                aes.IV = sha.ComputeHash(Encoding.UTF8.GetBytes(initVector)).Take(aes.BlockSize / 8).ToArray();
                return aes;
            }
        }
    }
}
