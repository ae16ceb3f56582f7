using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Renvolin.Utilities
{
    /// <summary>
    /// The encryption of the program's own licence file (AES, one line of Base64 per value, the IV in front)
    /// and the identifier of this computer. Depends on no other class of the program: SolidWorksBatchGUI
    /// compiles this file too and adds its own members in a partial of its own.
    /// </summary>
    public static partial class Crypto
    {
        private const string programSecret = "Garterel.LicenseFile.V2";

        /// <summary>
        /// The identifier of this computer, computed once.
        /// </summary>
        private static string uniqueKey;

        public static string Encrpt(string text)
        {
            return EncryptWithSecret(text, programSecret);
        }

        public static string Decrypt(string text)
        {
            return DecryptWithSecret(text, programSecret);
        }

        /// <summary>
        /// The same encryption as Encrpt: both programs of the product keep one licence file
        /// (licenseV2.Gw), so each must read what the other wrote.
        /// </summary>
        public static string EncrptUsingKeyCombination(string text)
        {
            return Encrpt(text);
        }

        public static string DecryptUsingKeyCombination(string text)
        {
            return Decrypt(text);
        }

        /// <summary>
        /// A hash of stable facts of this machine (its name, processors, operating system and, where there is one,
        /// the system's machine id). WMI is not used: it does not exist under Mono.
        /// </summary>
        public static string GetComputerUniqueIdentifer_V2()
        {
            if (uniqueKey == null)
            {
                string facts = Environment.MachineName + "|" + Environment.ProcessorCount + "|" +
                    Environment.OSVersion.Platform + "|" + Environment.Is64BitOperatingSystem;
                if (System.IO.File.Exists("/etc/machine-id"))
                {
                    facts += "|" + System.IO.File.ReadAllText("/etc/machine-id").Trim();
                }
                using (SHA256 sha = SHA256.Create())
                {
                    byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(facts));
                    uniqueKey = BitConverter.ToString(hash, 0, 12).Replace("-", "");
                }
            }
            return uniqueKey;
        }

        private static string EncryptWithSecret(string text, string secret)
        {
            using (Aes aes = CreateAes(secret))
            using (MemoryStream ms = new MemoryStream())
            {
                aes.GenerateIV();
                ms.Write(aes.IV, 0, aes.IV.Length);
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] plain = Encoding.UTF8.GetBytes(text);
                    cs.Write(plain, 0, plain.Length);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        private static string DecryptWithSecret(string text, string secret)
        {
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = CreateAes(secret))
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        private static Aes CreateAes(string secret)
        {
            Aes aes = Aes.Create();
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(secret));
            }
            return aes;
        }
    }
}
