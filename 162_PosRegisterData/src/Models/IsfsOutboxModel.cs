/*
 * Describes one outbox entry: a command of some IsfsOutboxCommandType about the entity numbered
 * UpdatedEntityId, with a Type and a string Payload, plus how many attempts were made and when the
 * last one happened. It is stored in the IsfsOutbox table.
 */
using System;
using Pos.Register.Data.Enums;

namespace Pos.Register.Data.Models
{
    public class IsfsOutboxModel
    {
        public string Id { get; set; }
        public DateTime BusinessDate { get; set; }
        public IsfsOutboxCommandType CommandType { get; set; }
        public int UpdatedEntityId { get; set; }
        public Type Type { get; set; }
        public string Payload { get; set; }
        public int CommandAttempts { get; set; }
        public DateTimeOffset LastAttemptDateTimeUtc { get; set; }

        /// <summary>
        /// Copies each argument as given; none is checked, so id, type and payload may be null.
        /// </summary>
        public IsfsOutboxModel(
            string id, 
            int updatedEntityId, 
            DateTime businessDate,
            IsfsOutboxCommandType commandType, 
            Type type, 
            string payload,
            int commandAttempts,
            DateTimeOffset lastAttemptDateTimeUtc)
        {
            Id = id;
            UpdatedEntityId = updatedEntityId;
            BusinessDate = businessDate;
            CommandType = commandType;
            Type = type;
            Payload = payload;
            CommandAttempts = commandAttempts;
            LastAttemptDateTimeUtc = lastAttemptDateTimeUtc;
        }
    }
}
