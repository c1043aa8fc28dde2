/*
 * Encrypts and decrypts with AES, deriving both key and IV by PBKDF2 from a password and salt. The
 * overloads without these use the calling assembly's public key as the password and its public key
 * token as the salt, so decryption needs the same key material as the encrypting caller's
 * assembly. The string overloads wrap the byte overloads with UTF-8 and Base64 in both directions.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using RaldeRen.Extensions;

namespace RaldeRen.Runtime.Security
{
    public class CryptoHelper
    {
        public static string Decrypt(string strData)
        {
            if (strData == null)
            {
                return null;
            }

            // GetCallingAssembly is read here, in the public overload, so it names the caller's
            // assembly; reading it from a helper inside this class would name this assembly
            // instead.
            var publicKey = Assembly.GetCallingAssembly().GetName().GetPublicKey();
            var publicKeyToken = Assembly.GetCallingAssembly().GetName().GetPublicKeyToken();
            return Decrypt(strData, publicKey, publicKeyToken);
        }

        public static string Decrypt(string strData, byte[] password, byte[] salt)
        {
            // Expects Base64 text as produced by the string Encrypt; invalid Base64 throws
            // FormatException before any decryption.
            return Encoding.UTF8.GetString(Decrypt(Convert.FromBase64String(strData), password, salt));
        }

        public static byte[] Decrypt(byte[] strData)
        {
            var publicKey = Assembly.GetCallingAssembly().GetName().GetPublicKey();
            var publicKeyToken = Assembly.GetCallingAssembly().GetName().GetPublicKeyToken();
            return Decrypt(strData, publicKey, publicKeyToken);
        }

        public static byte[] Decrypt(byte[] strData, byte[] password, byte[] salt)
        {
            // Input that IsNullOrEmpty flags is returned as is, before password and salt are
            // checked.
            if (strData.IsNullOrEmpty())
            {
                return strData;
            }

            if (password == null)
            {
                throw new ArgumentNullException(nameof(password));
            }

            if (salt == null)
            {
                throw new ArgumentNullException(nameof(salt));
            }

            //Derive Bytes, create instance of Rfc2898DeriveBytes and create encryption key.
            using var key = new Rfc2898DeriveBytes(password, salt, 1234);
            using var ms = new MemoryStream();
            //Create instance of AES Managed and set key and block size and initialize Initialization Vector
            using var aes = new AesManaged();
            // Key and IV come in sequence from one derivation: first KeySize/8 bytes (32 for the
            // default 256-bit key), then BlockSize/8 bytes (16). Encrypt takes them the same way,
            // so changing the iteration count or this order stops existing data from decrypting.
            aes.Key = key.GetBytes(aes.KeySize / 8);
            aes.IV = key.GetBytes(aes.BlockSize / 8);

            using var cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(strData, 0, strData.Length);
            // FlushFinalBlock checks and removes padding, so a wrong password, a wrong salt or
            // damaged input usually surfaces here as a CryptographicException.
            cs.FlushFinalBlock();

            return ms.ToArray();
        }

        public static string Encrypt(string strData)
        {
            if (strData == null)
            {
                return null;
            }

            var publicKey = Assembly.GetCallingAssembly().GetName().GetPublicKey();
            var publicKeyToken = Assembly.GetCallingAssembly().GetName().GetPublicKeyToken();
            return Encrypt(strData, publicKey, publicKeyToken);
        }

        public static string Encrypt(string strData, byte[] password, byte[] salt)
        {
            // Five UTF-8 bytes pad to one 16-byte block, which becomes 24 Base64 characters.
            return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(strData), password, salt));
        }

        public static byte[] Encrypt(byte[] strData)
        {
            var publicKey = Assembly.GetCallingAssembly().GetName().GetPublicKey();
            var publicKeyToken = Assembly.GetCallingAssembly().GetName().GetPublicKeyToken();
            return Encrypt(strData, publicKey, publicKeyToken);
        }

        public static byte[] Encrypt(byte[] strData, byte[] password, byte[] salt)
        {
            if (strData.IsNullOrEmpty())
            {
                return strData;
            }

            if (password == null)
            {
                throw new ArgumentNullException(nameof(password));
            }

            if (salt == null)
            {
                throw new ArgumentNullException(nameof(salt));
            }

            //Derive Bytes, create instance of Rfc2898DeriveBytes and create encryption key.
            using var key = new Rfc2898DeriveBytes(password, salt, 1234);
            using var ms = new MemoryStream();
            //Create instance of AES Managed and set key and block size and initialize Initialization Vector
            using var aes = new AesManaged();
            aes.Key = key.GetBytes(aes.KeySize / 8);
            aes.IV = key.GetBytes(aes.BlockSize / 8);

            using var cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(strData, 0, strData.Length);
            // Writes the final padded block, without which ms would lack the last block. Padding
            // always adds bytes, so 16 input bytes give 32 output bytes.
            cs.FlushFinalBlock();

            return ms.ToArray();
        }
    }
}
