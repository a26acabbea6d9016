/*
 * Exposes when a queue was last polled, visible only inside this assembly.
 */
using System;

namespace Syrator.Messaging.Sqs
{
    internal interface IMessageQueueInternal
    {
        DateTime LastPollDateTime { get; }
    }
}
