/*
 * Selects inbound or outbound use, passed as the direction argument of
 * IMessageQueueFactory.CreateAsync.
 */
namespace Syrator.Messaging.Sqs
{
    public enum MessageQueueDirection
    {
        Inbound,
        Outbound
    }
}
