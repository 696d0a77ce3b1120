/*
 * Derives the key and IV from the Password property on every call, passes UTF-8 text through an
 * encryptor or decryptor, and converts the result to or from Base64. Each Encrypt/Decrypt pair
 * round-trips only under the same Password. MD5 does not use the password.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace VELTALIX.TEC.Framework.Component.Security
{
    /// <summary>
    /// Encryption with a password: AES (key and IV from the password's SHA-256), DES (key and IV
    /// from the password's first 8 characters), MD5 digests. Cipher text is Base64, text UTF-8.
    /// </summary>
    public class Secret
    {
        public string Password { get; set; }

        public string EncryptAES(string input)
        {
            using (Aes aes = Aes.Create())
            {
                SetAesKey(aes);
                return Transform(aes.CreateEncryptor(), input);
            }
        }

        public string DecryptAES(string input)
        {
            using (Aes aes = Aes.Create())
            {
                SetAesKey(aes);
                return Untransform(aes.CreateDecryptor(), input);
            }
        }

        public string EncryptDES(string input)
        {
            using (DES des = DES.Create())
            {
                SetDesKey(des);
                return Transform(des.CreateEncryptor(), input);
            }
        }

        public string DecryptDES(string input)
        {
            using (DES des = DES.Create())
            {
                SetDesKey(des);
                return Untransform(des.CreateDecryptor(), input);
            }
        }

        /// <summary>The MD5 digest of the text, as 32 upper-case hex digits.</summary>
        public string MD5(string input)
        {
            using (MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                return BitConverter.ToString(hash).Replace("-", "");
            }
        }

        private void SetAesKey(Aes aes)
        {
            using (SHA256 sha = SHA256.Create())
            {
                // SHA-256 gives 32 bytes, so this is AES-256. The IV is the first 16 bytes of the
                // same hash, so the same password and text always give the same cipher text.
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Password ?? ""));
                aes.Key = hash;
                byte[] iv = new byte[16];
                Array.Copy(hash, iv, 16);
                aes.IV = iv;
            }
        }

        private void SetDesKey(DES des)
        {
            byte[] key = new byte[8];
            byte[] pwd = Encoding.UTF8.GetBytes(Password ?? "");
            // Bytes, not characters, are copied, and the key is zero-padded to 8. Anything past
            // the eighth byte is dropped, so "password1" and "password2" give the same key.
            Array.Copy(pwd, key, Math.Min(8, pwd.Length));
            des.Key = key;
            des.IV = key;
        }

        private static string Transform(ICryptoTransform transform, string input)
        {
            using (transform)
            {
                byte[] data = Encoding.UTF8.GetBytes(input);
                // With the default CBC mode and PKCS7 padding, TransformFinalBlock pads the last
                // block. The transform is disposed on return.
                return Convert.ToBase64String(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        private static string Untransform(ICryptoTransform transform, string input)
        {
            using (transform)
            {
                // Input that is not Base64 throws FormatException before any decryption is done.
                byte[] data = Convert.FromBase64String(input);
                return Encoding.UTF8.GetString(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }
    }
}
