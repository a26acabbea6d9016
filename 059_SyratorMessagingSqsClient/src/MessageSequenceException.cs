/*
 * Defines an exception carrying a flag that says whether the failed operation should be retried.
 */
using System;
using System.Data.SqlTypes;

namespace Syrator.Messaging.Sqs.Client
{
    public class MessageSequenceException : Exception
    {
        public bool ShouldRetry { get; }

        public MessageSequenceException(string message, bool shouldRetry, Exception innerException = null) : base(message, innerException)
        {
            ShouldRetry = shouldRetry;
        }

        /// <summary>
        /// Builds an instance with no inner exception and stores both ids in the exception's Data
        /// dictionary under the keys locationId and shiftId.
        /// </summary>
        public static MessageSequenceException Create(string message, bool shouldRetry, Guid locationId, Guid shiftId)
        {
            var exception = new MessageSequenceException(message, shouldRetry);
            exception.Data["locationId"] = locationId;
            exception.Data["shiftId"] = shiftId;

            return exception;
        }
    }
}
