namespace Pos.State.ErrorReportingInterface
{
    /// <summary>
    /// Holds the name of the state notification (error) queue.
    /// </summary>
    public interface IMessagingNameProvider
    {
        string QueueName { get; set; }
    }
}
