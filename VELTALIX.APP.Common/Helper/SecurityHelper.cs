/*
 * Maps an EncryType code string to the matching Secret method and runs it with the given key as
 * Secret.Password. Unknown or NULL codes leave the text unchanged.
 */
using System;
using VELTALIX.TEC.Framework.Component.Security;

namespace VELTALIX.APP.Common.Helper
{
    public class SecurityHelper
    {
        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="input"></param>
        /// <param name="encryType"></param>
        /// <param name="encryKey"></param>
        /// <returns></returns>
        public static string Encrypt(string input, string encryType, string encryKey)
        {
            // A null or empty type returns the input untouched; CreateRequestJson relies on this
            // by passing "".
            if (string.IsNullOrEmpty(encryType))
            {
                return input;
            }
            string text = input;
            Secret secret = new Secret();
            secret.Password = encryKey;
            // Enum.Parse accepts names and numeric text, so "3" and "AES" both select AES. An
            // unknown name throws ArgumentException; an undefined number falls to the default
            // branch.
            EncryType crype = (EncryType)Enum.Parse(typeof(EncryType), encryType);
            switch (crype)
            {
                case EncryType.AES:
                    text = secret.EncryptAES(input);
                    break;
                case EncryType.DES:
                    text = secret.EncryptDES(input);
                    break;
                // MD5 is a one-way hash, and Decrypt has no MD5 case, so decrypting returns the
                // hash unchanged.
                case EncryType.MD5:
                    text = secret.MD5(input);
                    break;
                // SSL also lands here, so it returns the input unchanged.
                case EncryType.NULL:
                default:
                    text = input;
                    break;
            }
            return text;
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="input"></param>
        /// <param name="encryType"></param>
        /// <param name="encryKey"></param>
        /// <returns></returns>
        public static string Decrypt(string input, string encryType, string encryKey = "")
        {
            if (string.IsNullOrEmpty(encryType))
            {
                return input;
            }
            string text = input;
            Secret secret = new Secret();
            secret.Password = encryKey;
            EncryType crype = (EncryType)Enum.Parse(typeof(EncryType), encryType);
            switch (crype)
            {
                case EncryType.SSL:
                    text = input;
                    break;
                case EncryType.AES:
                    text = secret.DecryptAES(input);
                    break;
                case EncryType.DES:
                    //DES的密钥
                    secret.Password = encryKey.Substring(0, Math.Min(8, encryKey.Length));
                    text = secret.DecryptDES(input);
                    break;
                default:
                    text = input;
                    break;
            }
            return text;
        }
    }
}
