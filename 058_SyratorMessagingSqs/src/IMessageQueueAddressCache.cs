/*
 * Declares a string cache for SQS queue URLs and SNS topic ARNs stored by name, with GetCacheKey
 * taking an isSqs flag alongside the name, plus generic add, lookup and per-name clear operations.
 */
namespace Syrator.Messaging.Sqs
{
    public interface IMessageQueueAddressCache
    {
        void AddCacheValue(string key, string value);
        void CacheSnsTopicArn(string topicName, string topicArn);
        void CacheSqsMessageQueueUrl(string name, string messageQueueUrl);
        void ClearCachedSnsTopicArn(string topicName);
        void ClearCachedSqsMessageQueueUrl(string name);
        string GetCacheKey(string name, bool isSqs);
        bool TryGetCachedValue(string key, out string value);
    }
}
