namespace Syrator.InStoreFrontendService.Contracts.Alert
{
    using System;

    /// <summary>
    /// One notification of an alert: what was found and how often it was sent.
    /// </summary>
    public class Notification
    {
        public int AlertId { get; set; }

        public DateTime CreatedTime { get; set; }

        public string Details { get; set; }

        public DateTime LastSendTime { get; set; }

        public int SendCount { get; set; }
    }
}
