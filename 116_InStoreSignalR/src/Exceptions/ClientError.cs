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
}
