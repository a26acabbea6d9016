/*
 * Immutable pair of an employee id and a timestamp, set once in the constructor and exposed
 * through read-only properties. FingerprintTimestamps collects these, and unlike FingerprintData
 * this type has no serialization of its own.
 */
using System;

namespace Pos.Synchronization.Fingerprint
{
    public class FingerprintTimestamp
    {
        #region Fields

        private readonly int _employeeId;

        private readonly DateTime _timestamp;

        #endregion

        #region Properties

        public int EmployeeId
        {
            get
            {
                return _employeeId;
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

        public FingerprintTimestamp(int employeeId, DateTime timestamp)
        {
            _employeeId = employeeId;
            _timestamp = timestamp;
        }
    }
}
