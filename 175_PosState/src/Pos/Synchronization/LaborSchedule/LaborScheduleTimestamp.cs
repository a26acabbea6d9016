/*
 * Immutable pair of a business date and a timestamp, set in the constructor and exposed read-only.
 * LaborScheduleTimestamps collects these, and the type has no serialization of its own.
 */
using System;

namespace Pos.Synchronization.LaborSchedule
{
    public class LaborScheduleTimestamp
    {
        #region Fields

        private readonly DateTime _businessDate;

        private readonly DateTime _timestamp;

        #endregion

        #region Properties

        public DateTime BusinessDate
        {
            get
            {
                return _businessDate;
            }
        }

        public DateTime Timestamp
        {
            get
            {
                return _timestamp;
            }
        }

        #endregion

        public LaborScheduleTimestamp(DateTime businessDate, DateTime timestamp)
        {
            _businessDate = businessDate;
            _timestamp = timestamp;
        }
    }
}
