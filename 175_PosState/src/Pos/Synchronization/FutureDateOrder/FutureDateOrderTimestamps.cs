using System.Collections.Generic;

namespace Pos.Synchronization.FutureDateOrder
{
    /// <summary>
    /// Used by folks to pass around FutureDateOrder timestamps, and used to encode/decode delta syncs for FutureDateOrder data.
    /// </summary>
    public class FutureDateOrderTimestamps : List<FutureDateOrderTimestamp>
    {
        #region ctor

        /// <summary>
        /// Plain list with no serialisation of its own.
        /// </summary>
        public FutureDateOrderTimestamps()
        {
        }

        public FutureDateOrderTimestamps(
            IEnumerable<FutureDateOrderTimestamp> collection)
            : base(collection)
        {
        }

        #endregion
    }
}
