using System;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Both times are null until the first attempt or first success.
    /// </summary>
    public class HeartbeatStatus
    {
        public DateTimeOffset? LastHeartbeatAttempt { get; set; }

        public DateTimeOffset? LastSuccessfulHeartbeat { get; set; }
    }
}
