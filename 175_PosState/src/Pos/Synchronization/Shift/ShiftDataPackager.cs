/*
 * Converts shift synchronization criteria, which are a set of shift timestamps, and individual
 * shift records to and from byte arrays with the binary serializer.
 */
using Pos.State.Labor;
using Pos.State.Synchronization.Shift;
using Syrator.Foundation.Serialization;

namespace Pos.Synchronization.Shift
{
    public static class ShiftDataPackager
    {
        #region Categories

        #region Methods

        #region Static Methods

        #region CAPS LOCK

        public static byte[] PackCriteria(ShiftSyncTimestamps criteria)
        {
            return BinarySerializer.WriteObject(criteria);
        }

        /// <summary>
        /// Fully qualified because the enclosing namespace is also named Shift, and inside it the
        /// bare name would refer to that namespace instead of the labor Shift type.
        /// </summary>
        public static byte[] PackData(Pos.State.Labor.Shift data)
        {
            return BinarySerializer.WriteObject(data);
        }

        public static ShiftSyncTimestamps UnpackCriteria(byte[] criteria)
        {
            return BinarySerializer.ReadObject<ShiftSyncTimestamps>(criteria);
        }

        public static Pos.State.Labor.Shift UnpackData(byte[] data)
        {
            return BinarySerializer.ReadObject<Pos.State.Labor.Shift>(data);
        }

        #endregion

        #endregion

        #endregion

        #endregion
    }
}
