/*
 * Encrypts and decrypts strings with AES in ECB mode with PKCS7 padding. Text goes in as UTF-8
 * bytes and ciphertext comes out as Base64. Both methods turn the key string into key bytes the
 * same way, so text encrypted with a key string comes back when decrypted with that same string.
 * Decryption reports every failure as an empty string, and callers test for it by length.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace pellalia
{
    class AesClass
    {
        /// <summary>
        /// Returns null for null or empty input, and otherwise the Base64 ciphertext. ECB uses no
        /// IV, so the same text and key always give the same output; callers rely on this to find
        /// stored records by encrypting again.
        /// </summary>
        public static string AesEncrypt(string str, string key)//加密
        {
            if (string.IsNullOrEmpty(str)) return null;
            // Pads a short key with '0' characters, then cuts it to 32 characters. For example,
            // "abc" becomes "abc" followed by 29 zeros, and a 40-character key keeps its first 32.
            // A null key throws here.
            if (key.Length <= 32)
            {
                key += "00000000000000000000000000000000";
            }
            key = key.Substring(0, 32);
            Byte[] toEncryptArray = Encoding.UTF8.GetBytes(str);//转成UTF-8      
            // Each of the 32 characters encodes to at least one UTF-8 byte, so Take(32) always
            // yields exactly 32 bytes, which is an AES-256 key. With non-ASCII characters, the
            // bytes past 32 are dropped.
            RijndaelManaged rm = new RijndaelManaged
            {
                Key = Encoding.UTF8.GetBytes(key).Take(32).ToArray(),
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            };
            ICryptoTransform cTransform = rm.CreateEncryptor();
            Byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }
        /// <summary>
        /// Reverses AesEncrypt: it decodes the Base64, decrypts with the same key derivation and
        /// reads the bytes as UTF-8. It returns null for null or empty input.
        /// </summary>
        public static string AesDecrypt(string str, string key)//解密
        {
            try {
                if (string.IsNullOrEmpty(str)) return null;
                if (key.Length <= 32)
                {
                    key += "00000000000000000000000000000000";
                }
                key = key.Substring(0, 32);
                Byte[] toEncryptArray = Convert.FromBase64String(str);
                RijndaelManaged rm = new RijndaelManaged
                {
                    Key = Encoding.UTF8.GetBytes(key).Take(32).ToArray(),
                    Mode = CipherMode.ECB,
                    Padding = PaddingMode.PKCS7
                };
                ICryptoTransform cTransform = rm.CreateDecryptor();
                Byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
                String mss = Encoding.UTF8.GetString(resultArray);
                return mss;
            }catch(Exception ess)
            {
                
                // Bad Base64, a null key, or a wrong key that fails the padding check all end here
                // and give an empty string.
                return "";
            }
            

        }
    }
}
