/*
 * Message carrying one server time value.
 */
using System;
using System.Runtime.Serialization;

namespace Pos.InterprocessCommunication.Messages
{
    [DataContract]
    public class TimeSynchronizationMessage : InterprocessMessage
    {
        [DataMember]
        public DateTime ServerTime { get; set; }

        public TimeSynchronizationMessage(DateTime serverTime)
        {
            ServerTime = serverTime;
        }

        /// <summary>
        /// Leaves ServerTime at default(DateTime), which is DateTime.MinValue, until it is set.
        /// </summary>
        public TimeSynchronizationMessage()
        {
        }
    }
}
