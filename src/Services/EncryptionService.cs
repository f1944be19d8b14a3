/*
 * Encrypts and decrypts strings, byte arrays and files with Rijndael in CBC mode. Each call
 * derives the key from the password and salt fields using PasswordDeriveBytes with one iteration,
 * and the vector field is the IV. Ciphertext is carried as Base64 text, and files hold that text.
 * EncryptFile and DecryptFile therefore round-trip through Encrypt and Decrypt(string).
 * Decrypt(byte[]) expects raw cipher bytes, not Base64.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace MIROVIO.Saints.Mobile.Services
{
    internal class EncryptionService
    {
        private static EncryptionService instance;
        public static EncryptionService Instance => instance ?? (instance = new EncryptionService());

        public string Encrypt(byte[] bytes)
        {
            if (bytes == null)
            {
                return null;
            }

            var result = string.Empty;
            // keySize is in bits, so keySize / 8 key bytes are requested. Repeating the same
            // derivation in every method gives encryption and decryption the same key.
            var key = new PasswordDeriveBytes(password, salt, hashName, 1);
            var crypto = new RijndaelManaged();
            crypto.Mode = CipherMode.CBC;
            var transform = crypto.CreateEncryptor(key.GetBytes(keySize / 8), vector);

            using (var memoryStream = new MemoryStream())
            {
                using (var cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(bytes, 0, bytes.Length);
                    // FlushFinalBlock writes the padded last block, so the memory stream must be
                    // read only after it.
                    cryptoStream.FlushFinalBlock();
                    result = System.Convert.ToBase64String(memoryStream.ToArray());
                }
            }
            return result;
        }

        public string Encrypt(string data)
        {
            // An empty string also yields null rather than an encrypted empty payload.
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }
            return Encrypt(Encoding.UTF8.GetBytes(data));
        }

        public string Decrypt(byte[] cipherBytes)
        {
            if (cipherBytes == null)
            {
                return null;
            }
            var result = string.Empty;
            var key = new PasswordDeriveBytes(password, salt, hashName, 1);
            var crypto = new RijndaelManaged();
            crypto.Mode = CipherMode.CBC;
            var transform = crypto.CreateDecryptor(key.GetBytes(keySize / 8), vector);

            using (var memoryStream = new MemoryStream(cipherBytes))
            {
                using (var cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Read))
                {
                    // With block padding the plaintext is never longer than the ciphertext, so a
                    // cipher-sized buffer suffices. The loop keeps reading because one Read may
                    // return fewer bytes than asked.
                    var plainBytes = new byte[cipherBytes.Length];
                    var count = 0;
                    int read;
                    while ((read = cryptoStream.Read(plainBytes, count, plainBytes.Length - count)) > 0)
                    {
                        count += read;
                    }
                    result = Encoding.UTF8.GetString(plainBytes, 0, count);
                }

            }
            return result;
        }

        public string Decrypt(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }
            var result = string.Empty;
            var key = new PasswordDeriveBytes(password, salt, hashName, 1);
            var crypto = new RijndaelManaged();
            crypto.Mode = CipherMode.CBC;
            var transform = crypto.CreateDecryptor(key.GetBytes(keySize / 8), vector);
            // Convert.FromBase64String throws FormatException when the text is not valid Base64.
            var cipherBytes = System.Convert.FromBase64String(data);

            using (var memoryStream = new MemoryStream(cipherBytes))
            {
                using (var cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Read))
                {
                    var plainBytes = new byte[cipherBytes.Length];
                    var count = 0;
                    int read;
                    while ((read = cryptoStream.Read(plainBytes, count, plainBytes.Length - count)) > 0)
                    {
                        count += read;
                    }
                    result = Encoding.UTF8.GetString(plainBytes, 0, count);
                }

            }
            return result;
        }

        public void EncryptFile(string path, byte[] bytes)
        {
            var encodedString = Encrypt(bytes);
            File.WriteAllText(path, encodedString);
        }

        public void EncryptFile(string path, string data)
        {
            var encodedString = Encrypt(data);
            File.WriteAllText(path, encodedString);
        }

        public string DecryptFile(string path)
        {
            // The file holds Base64 text, so the string overload decodes it before decrypting; an
            // empty file yields null.
            var encodedString = File.ReadAllText(path);
            return Decrypt(encodedString);
        }

        private byte[] password = new byte[32];
        private byte[] salt = new byte[32];
        /// <summary>
        /// The 16-byte vector matches RijndaelManaged's default 128-bit block size, which is the IV
        /// length CreateEncryptor and CreateDecryptor expect.
        /// </summary>
        private byte[] vector = new byte[16];
        private string hashName = Constants.Encryption.HashNameSHA256;
        private int keySize = Constants.Encryption.KeySizeSHA256;
    }
}
