/*
 * Attaches a dead-letter redrive policy to a caller's queue-creation parameters. The dead-letter
 * queue is named by appending "_dlq" to the queue name and gets the maximum retention period.
 */
using System.Collections.Generic;

namespace Syrator.Messaging.Sqs
{
    public class AwsQueueCreationUtilities
    {
        public static Dictionary<string, object> AddDeadLetterQueue(string queueName, Dictionary<string, object> queueCreationParameters, int maxReceiveCount = 20)
        {
            var parameters = new Dictionary<string, object>
            {
                // The maximum allowed is 14 days.
                { "SqsMessageRetentionPeriodSeconds", AdditionalParameterValue.SqsMessageRetentionPeriodSecondsMax }
            };

            var redrivePolicy = new SqsRedrivePolicy
            {
                DeadLetterQueueName = $"{queueName}_dlq",
                DeadLetterQueueAdditionalParameters = parameters,
                MaxReceiveCount = maxReceiveCount
            };

            // Add throws if the dictionary already holds an SqsRedrivePolicy key. The caller's
            // dictionary is changed in place and then returned.
            queueCreationParameters.Add("SqsRedrivePolicy", redrivePolicy);
            return queueCreationParameters;
        }
    }
}
