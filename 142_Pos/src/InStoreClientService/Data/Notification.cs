/*
 * A plain settable record of an alert: its id, its details, when it was created and last sent, and
 * how many sends have happened.
 */
using System;

namespace Pos.InStoreClientService.Data
{
    public class Notification
    {
        public Notification()
        {

        }

        public Int32 AlertId { get; set; }
        public DateTime CreatedTime { get; set; }
        public String Details { get; set; }
        public DateTime LastSendTime { get; set; }
        public Int32 SendCount { get; set; }
    }
}
