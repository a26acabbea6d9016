/*
 * Records one connected period of a transport. The UTC start time is taken at construction; End
 * fills in the UTC end time, the length in milliseconds and the DisconnectReason. Until End runs,
 * EndTime is DateTime's default value, Duration is 0 and Reason is the enum's default.
 */
using System;
namespace Syrator.Foundation.Connections
{
    internal class TransportSession
    {
        #region Private Fields
        private double _duration;
        private DateTime _endTime;
        private DisconnectReason _reason;
        private readonly DateTime _startTime;
        #endregion |Private Fields

        #region Internal Properties

        internal double Duration
        {
            get
            {
                return _duration;
            }
        }
        internal DateTime EndTime
        {
            get
            {
                return _endTime;
            }
        }
        internal DisconnectReason Reason { get { return _reason; } }
        internal DateTime StartTime
        {
            get
            {
                return _startTime;
            }
        }

        #endregion
        #region Constructors

        internal TransportSession()
        {
            _startTime = DateTime.UtcNow;
        }

        #endregion

        #region Methods

        internal void End(DisconnectReason reason)
        {
            _endTime = DateTime.UtcNow;
            // TotalMilliseconds of the span: a session ended 90 seconds after it started gives
            // 90000.
            _duration = (_endTime - _startTime).TotalMilliseconds;
            _reason = reason;
        }

        #endregion
    }
}
