namespace Syrator.Messaging.Sqs
{
    /// <summary>
    /// Options for one send; no option is set by the callers today, so a send without options and one
    /// with default options are the same.
    /// </summary>
    public class SendOptions
    {
    }
}
