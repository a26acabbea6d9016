/*
 * Converts FingerprintData to and from a byte array with the binary serializer, so it can travel
 * as a byte payload; Unpack expects bytes produced by Pack.
 */
using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos.Synchronization.Fingerprint
{
    public static class FingerprintDataPackager
    {
        #region Methods

        #region Static Methods

        public static byte[] Pack(FingerprintData data)
        {
            return BinarySerializer.WriteObject(data);
        }

        public static FingerprintData Unpack(byte[] data)
        {
            return BinarySerializer.ReadObject<FingerprintData>(data);
        }

        #endregion

        #endregion
    }
}
