using System;
using System.Security.Cryptography;
using System.Text;

namespace Renvolin.Utilities
{
    /// <summary>
    /// SolidWorksBatchGUI's own members of the shared Crypto class (Renvolin/Utilities/Crypto.cs).
    /// </summary>
    public static partial class Crypto
    {
        /// <summary>
        /// Forgets the computed identifier of this computer, so the next call computes it again.
        /// </summary>
        public static void ClearUniqueKey()
        {
            uniqueKey = null;
        }

        /// <summary>
        /// The first version of the identifier (the old licence file): a hash of the machine name.
        /// </summary>
        public static string GetComputerUniqueIdentifer()
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName));
                return BitConverter.ToString(hash, 0, 12).Replace("-", "");
            }
        }
    }
}
