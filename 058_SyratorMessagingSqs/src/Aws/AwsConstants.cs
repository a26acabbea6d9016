/*
 * AWS string literals shared across the assembly: the FIFO queue name suffix and the string
 * data-type name for message attributes.
 */
namespace Syrator.Messaging.Sqs.Aws
{
    public static class AwsConstants
    {
        public const string FifoQueueNameSuffix = ".fifo";
        public const string MessageAttributeDataTypeString = "String";
    }
}
