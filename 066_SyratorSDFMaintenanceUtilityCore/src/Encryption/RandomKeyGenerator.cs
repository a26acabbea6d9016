/*
 * Returns a new array of the requested size filled with cryptographic random bytes.
 */
using System.Security.Cryptography;

namespace Syrator.SDFMaintenanceUtility.Core.Encryption
{
    public class RandomKeyGenerator : IRandomKeyGenerator
    {
        public byte[] Generate(int size)
        {
            using (var rng = new RNGCryptoServiceProvider())
            {
                // Size 0 gives an empty array; a negative size throws OverflowException.
                byte[] result = new byte[size];

                rng.GetBytes(result);

                return result;
            }
        }
    }
}
