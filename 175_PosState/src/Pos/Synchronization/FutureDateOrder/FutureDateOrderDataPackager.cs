/*
 * Converts future-date order add and update data to and from byte arrays with the binary
 * serializer. Add and update payloads have different layouts, so bytes from PackAdd must be
 * unpacked with UnpackAdd and bytes from PackUpdate with UnpackUpdate; mixing them reads fields in
 * the wrong shape.
 */
using Pos.State.Ordering;
using Syrator.Foundation.Serialization;

namespace Pos.Synchronization.FutureDateOrder
{
    public static class FutureDateOrderDataPackager
    {
        #region Methods

        #region Static Methods

        public static byte[] PackAdd(FutureDateOrderAddData addData)
        {
            return BinarySerializer.WriteObject(addData);
        }

        public static byte[] PackUpdate(FutureDateOrderUpdateData updateData)
        {
            return BinarySerializer.WriteObject(updateData);
        }

        public static FutureDateOrderAddData UnpackAdd(byte[] data)
        {
            return BinarySerializer.ReadObject<FutureDateOrderAddData>(data);
        }

        public static FutureDateOrderUpdateData UnpackUpdate(byte[] data)
        {
            return BinarySerializer.ReadObject<FutureDateOrderUpdateData>(data);
        }

        #endregion

        #endregion
    }
}
