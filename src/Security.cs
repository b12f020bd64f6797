/*
 * Provides file and string hashing, id generation and reversible string encryption. HashFile
 * returns the SHA-1 of a file's contents, while HashString and CreateId go through
 * CalculateMD5Hash. Encrypt and Decrypt append a fixed suffix to the caller's key, call
 * EncryptString or DecryptString, and report success with a bool while replacing the text in
 * place.
 */
using System;
using System.Security.Cryptography;
using System.IO;
namespace DalvaRia.Sidebar
{
    static class Security
    {
        /// <summary>
        /// Created on first use and shared, so all ids in one run come from a single random
        /// sequence.
        /// </summary>
        static Random _random;

        static internal string HashFile(string path, string salt)
        {
            try
            {
                using (HashAlgorithm hash = new SHA1Managed())
                {
                    using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                    {
                        byte[] result = hash.ComputeHash(stream);
                        // BitConverter gives uppercase hex pairs joined by hyphens, for example
                        // 0A-1B-...; any failure, such as a missing file, returns the literal
                        // {ERROR}.
                        return BitConverter.ToString(result);
                    }
                }
            }
            catch
            {
                return "{ERROR}";
            }
        }

        static internal string HashString(string str, string salt)
        {
            return CalculateMD5Hash(str + salt);
        }

        static internal string CreateId()
        {
            if (_random == null) _random = new Random();
            int i = 6;
            long unique = 1;
            while (i-- > 0) unique *= _random.Next(77, 999);
            return HashString(unique.ToString(), "{ID-SALT-PLACEHOLDER}");
        }

        static private string CalculateMD5Hash(string input)
        {
            // step 1, calculate MD5 hash from input
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            // ASCII encoding turns any non-ASCII character into '?', so such strings can hash
            // alike.
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);

            // step 2, convert byte array to hex string
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // Each of the 16 MD5 bytes becomes two uppercase hex digits, giving a 32-character
                // result.
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }

        static internal bool Encrypt(string key, ref string text)
        {
            text = EncryptString(text, key + "ENCRYPTION-KEY-PLACEHOLDER");
            if (text == "") return false;
            else return true;
        }
        static internal bool Decrypt(string key, ref string text)
        {
            // Text that is damaged or was encrypted with another key gives false.
            try { text = DecryptString(text, key + "ENCRYPTION-KEY-PLACEHOLDER"); }
            catch { text = ""; }
            // An empty plaintext also yields false, because it cannot be told apart from a failed
            // decryption.
            if (text == "") return false;
            else return true;
        }

        static private string EncryptString(string Message, string Passphrase)
        {
            byte[] Results;
            System.Text.UTF8Encoding UTF8 = new System.Text.UTF8Encoding();
            MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
            // The MD5 of the passphrase gives a 16-byte key, which TripleDES uses as a two-key
            // triple.
            byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(Passphrase));
            TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();
            TDESAlgorithm.Key = TDESKey;
            TDESAlgorithm.Mode = CipherMode.ECB;
            TDESAlgorithm.Padding = PaddingMode.PKCS7;
            // PKCS7 pads to whole 8-byte blocks: a 5-byte message becomes 8 bytes of ciphertext
            // and 12 Base64 characters, and an empty message still produces one block.
            byte[] DataToEncrypt = UTF8.GetBytes(Message);
            try
            {
                ICryptoTransform Encryptor = TDESAlgorithm.CreateEncryptor();
                Results = Encryptor.TransformFinalBlock(DataToEncrypt, 0, DataToEncrypt.Length);
            }
            finally
            {
                TDESAlgorithm.Clear();
                HashProvider.Clear();
            }
            return Convert.ToBase64String(Results);
        }

        static private string DecryptString(string Message, string Passphrase)
        {
            byte[] Results;
            System.Text.UTF8Encoding UTF8 = new System.Text.UTF8Encoding();
            MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
            byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(Passphrase));
            TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();
            TDESAlgorithm.Key = TDESKey;
            TDESAlgorithm.Mode = CipherMode.ECB;
            TDESAlgorithm.Padding = PaddingMode.PKCS7;
            // Invalid Base64 throws here, and a wrong key usually fails the padding check in
            // TransformFinalBlock; Decrypt catches both.
            byte[] DataToDecrypt = Convert.FromBase64String(Message);
            try
            {
                ICryptoTransform Decryptor = TDESAlgorithm.CreateDecryptor();
                Results = Decryptor.TransformFinalBlock(DataToDecrypt, 0, DataToDecrypt.Length);
            }
            finally
            {
                TDESAlgorithm.Clear();
                HashProvider.Clear();
            }
            return UTF8.GetString(Results);
        }
    }
}
