/*
 * Message that posts a batch of Notification contracts for a location and business date; the list
 * starts empty, so items can be added directly.
 */
using System;
using System.Collections.Generic;
using Syrator.InStoreFrontendService.Contracts.Alert;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class PostNotificationRequest
    {
        public DateTime BusinessDate { get; set; }
        public Guid LocationId { get; set; }
        public List<Notification> Notifications { get; set; } = new List<Notification>();
    }
}
