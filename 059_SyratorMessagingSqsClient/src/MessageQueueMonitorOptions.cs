/*
 * Holds three integer settings for queue monitoring, each defaulting to 1.
 */
namespace Syrator.Messaging.Sqs.Client
{
    public class MessageQueueMonitorOptions
    {
        public int ConcurrentSqsReceiveCount { get; set; } = 1;
        public int MaxConcurrentTaskCount { get; set; } = 1;
        public int MaxNumberOfMessages { get; set; } = 1;        
    }
}
