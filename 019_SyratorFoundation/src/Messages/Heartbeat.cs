namespace Syrator.Foundation.Messages
{
    /// <summary> Sent by a client to periodically verify the connection is still up.  This message is used becase a socket does not provide a way
    /// to periodically determine that the connection is still up. </summary>

    internal class Heartbeat : RequestBase
    {
      
        internal Heartbeat()
            : base(MessageType.Heartbeat)
        {
        }
    }

}
