/*
 * Converts a Message to and from a string or a stream, while a MessageEnvelope can only be written
 * out as a string.
 */
using System.IO;

namespace Syrator.Messaging.Sqs.Serialization
{
    public interface IMessageSerializer
    {
        Message FromStream(Stream stream);

        Message FromString(string value);
        Stream ToStream(Message message);

        string ToString(Message message);

        string ToString(MessageEnvelope messageEnvelope);
    }
}
