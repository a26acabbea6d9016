/*
 * String keys for settings dictionaries such as the additionalParameters argument of
 * IMessageQueueTransportFactory; each constant's value is identical to its own name, covering SQS
 * queue settings and an SNS filter policy.
 */
namespace Syrator.Messaging.Sqs
{
    public static class AdditionalParameterName
    {
        public const string SqsDefaultVisibilityTimeoutSeconds = "SqsDefaultVisibilityTimeoutSeconds";
        public const string SqsDeliveryDelaySeconds = "SqsDeliveryDelaySeconds";
        public const string SqsIsFifoQueue = "SqsIsFifoQueue";
        public const string SqsMessageRetentionPeriodSeconds = "SqsMessageRetentionPeriodSeconds";
        public const string SqsRedrivePolicy = "SqsRedrivePolicy";
        public const string SnsFilterPolicy = "SnsFilterPolicy";
    }
}
