/*
 * Inclusive bounds, in seconds, that ValidateAdditionalParameters enforces on
 * SqsMessageRetentionPeriodSeconds.
 */
namespace Syrator.Messaging.Sqs
{
    public class AdditionalParameterValue
    {
        public const int SqsMessageRetentionPeriodSecondsMax = 1209600;
        public const int SqsMessageRetentionPeriodSecondsMin = 60;
    }
}
