namespace Syrator.Foundation.Messages
{
    /// <summary> Serialized data sent back with a reply. </summary>
    public interface IReplyData : IMessageData
    {
    }
}
