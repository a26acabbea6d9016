/*
 * Queue of interprocess messages: any message type can be enqueued, while dequeue and emptiness
 * checks work per message type. MessageReceived tells listeners that something has arrived.
 */
using Pos.InterprocessCommunication.Messages;
using System;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    internal interface IInterprocessMessageQueue
    {
        event EventHandler MessageReceived;

        TValue DequeueInterprocessMessage<TValue>() where TValue : InterprocessMessage;

        void EnqueueInterprocessMessage(InterprocessMessage message);

        bool IsEmpty<TValue>();
    }
}
