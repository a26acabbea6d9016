namespace Syrator.Foundation.Messages
{
    /// <summary> Serialized data sent with an event raise. </summary>
    public interface IEventData : IMessageData
    {
    }
}
