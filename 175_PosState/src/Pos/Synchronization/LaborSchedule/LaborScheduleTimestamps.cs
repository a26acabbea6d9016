using System.Collections.Generic;

namespace Pos.Synchronization.LaborSchedule
{
    /// <summary>
    /// Used by folks to pass around labor schedule timestamps, and used to encode/decode delta syncs for labor schedules
    /// </summary>
    public class LaborScheduleTimestamps : List<LaborScheduleTimestamp>
    {
        #region ctor

        /// <summary>
        /// Plain list without serialisation; it is not sent over the wire itself.
        /// </summary>
        public LaborScheduleTimestamps()
        {
        }

        public LaborScheduleTimestamps(IEnumerable<LaborScheduleTimestamp> collection)
            : base(collection)
        {
        }

        #endregion
    }
}
