namespace Syrator.InStoreFrontendService.Contracts.Alert
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The alert notifications a terminal raised on one business date.
    /// </summary>
    public class BusinessDateNotifications
    {
        public DateTime BusinessDate { get; set; }

        public List<Notification> Notifications { get; set; }
    }
}
