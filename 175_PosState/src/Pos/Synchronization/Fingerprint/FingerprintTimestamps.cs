using System.Collections.Generic;

namespace Pos.Synchronization.Fingerprint
{
    /// <summary>
    /// Used by folks to pass around Fingerprint timestamps, and used to encode/decode delta syncs for Fingerprint
    ///     data.
    /// </summary>
    public class FingerprintTimestamps : List<FingerprintTimestamp>
    {
        #region ctor

        /// <summary>
        /// Plain list with no serialisation of its own.
        /// </summary>
        public FingerprintTimestamps()
        {
        }

        public FingerprintTimestamps(
            IEnumerable<FingerprintTimestamp> collection)
            : base(collection)
        {
        }

        #endregion
    }
}
