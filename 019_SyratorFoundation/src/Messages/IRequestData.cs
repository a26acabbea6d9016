namespace Syrator.Foundation.Messages
{
    /// <summary> Serialized data sent with a request. </summary>
    public interface IRequestData : IMessageData
    {
    }
}
