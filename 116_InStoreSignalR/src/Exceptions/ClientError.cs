/*
 * Exception types raised by the hub client. The four parameterless ones signal their condition by
 * type alone. HubProxyInvokeException wraps any failure of the proxy call in SendRequest, and
 * HubReplyErrorDeserializeException wraps a failure to parse or type-check a reply's error text. A
 * HubRequestTimeoutException can also arrive deserialized from that error text and be thrown as it
 * is.
 */
using System;

namespace InStore.SignalR.Exceptions
{
    public class MessageSerializationException : Exception
    {
        public MessageSerializationException()
            : base()
        {
        }
    }

    public class NotConnectedToHubException : Exception
    {
        public NotConnectedToHubException()
            : base()
        {
        }
    }

    public class PrimaryNotConnectedException : Exception
    {
        public PrimaryNotConnectedException()
            : base()
        {
        }
    }

    public class HubRequestTimeoutException : Exception
    {
        public HubRequestTimeoutException()
            : base()
        {
        }
    }

    public class HubProxyInvokeException : Exception
    {
        public HubProxyInvokeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public class HubReplyErrorDeserializeException : Exception
    {
        public HubReplyErrorDeserializeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
