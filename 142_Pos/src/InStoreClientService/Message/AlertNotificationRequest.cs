/*
 * Request carrying a business date and a list of notifications for the location passed to the JSON
 * constructor. The list starts empty rather than null, and this class adds neither field to a Read
 * or Write override.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.InStoreClientService.Data;
using System;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class AlertNotificationRequest : RequestBase
    {
        public DateTime BusinessDate;
        public List<Notification> Notifications { get; set; } = new List<Notification>();

        [JsonConstructor]
        public AlertNotificationRequest(Guid locationId)
        {
            LocationId = locationId;
        }
    }
}
