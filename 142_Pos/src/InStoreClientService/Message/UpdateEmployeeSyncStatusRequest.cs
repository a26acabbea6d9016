/*
 * Request reporting the sync status of one employee entity: start and completion times, status
 * text, correlation id, message type and optional validation error details. Most properties are
 * getter-only and set once by the JSON constructor; Status and ValidationProperties can be changed
 * later. There is no Read or Write override here.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Pos.InStoreClientService.Data;
using Pos.State;
using Pos.State.Data;
using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class UpdateEmployeeSyncStatusRequest : RequestBase
    {
        public DateTimeOffset Completed { get; }
        public string CorrelationId { get; }
        public Guid EntityId { get; }
        public string MessageType { get; }
        public DateTimeOffset Started { get; }
        public string Status { get; set; }
        public string ValidationError { get; }
        public IEnumerable<string> ValidationProperties { get; set; }

        [JsonConstructor]
        public UpdateEmployeeSyncStatusRequest(Guid entityId,
                                               string messageType,
                                               DateTimeOffset started,
                                               DateTimeOffset completed,
                                               string status,
                                               string correlationId,
                                               string validationError = null,
                                               IEnumerable<string> validationProperties = null)
        {
            Completed = completed;
            CorrelationId = correlationId;
            EntityId = entityId;
            MessageType = messageType;
            Started = started;
            Status = status;
            ValidationError = validationError;
            // A null validationProperties argument becomes an empty list, so readers need no null
            // check unless the property is later set to null.
            ValidationProperties = validationProperties ?? new List<string>();
        }
    }
}
