/*
 * Turns any non-blank name into a queue name by replacing each character that is not a letter,
 * digit or underscore with '_', keeping the length; for example "my.queue-1" becomes "my_queue_1".
 */
using System;

namespace Syrator.Messaging.Sqs
{
    public static class MessageQueueTransportUtilities
    {
        public static string GetValidMessageQueueName(string originalName)
        {
            // Null, empty or whitespace-only input throws. " a" is accepted and becomes "_a".
            if (string.IsNullOrWhiteSpace(originalName))
                throw new ArgumentException("A valid original name must be specified.", nameof(originalName));

            var chars = new char[originalName.Length];
            for (var i = 0; i < originalName.Length; ++i)
            {
                chars[i] = char.IsLetterOrDigit(originalName[i]) || originalName[i] == '_'
                    ? originalName[i]
                    : '_';
            }
            return new string(chars);
        }
    }
}
