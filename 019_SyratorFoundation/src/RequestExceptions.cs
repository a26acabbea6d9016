namespace Syrator.Foundation
{
    /// <summary>
    /// Thrown when a request times out.
    /// </summary>
    public class RequestTimeoutException : CommunicationException
    {
        /// <summary>
        /// Only this assembly constructs it; the inner cause is always null.
        /// </summary>
        internal RequestTimeoutException(string address)
            : base(address, null)
        {
        }
    }

    /// <summary>
    /// Thrown when a transport has disconnected ungracefully
    /// </summary>
    public class TransportDisconnectedException : CommunicationException
    {
        /// <summary>
        /// Likewise internal, with no inner cause.
        /// </summary>
        internal TransportDisconnectedException(string address)
            : base(address, null)
        {
        }
    }
}
