// Stand-in for the AWS SDK's Kinesis request and response classes (see AmazonKinesisClient.cs).
using System.Collections.Generic;
using System.IO;
using Amazon.Runtime;

namespace Amazon.Kinesis.Model
{
    /// <summary>
    /// The SDK's request classes carry more members, such as ExplicitHashKey and
    /// SequenceNumberForOrdering on PutRecordRequest, which are absent here.
    /// </summary>
    public class PutRecordRequest
    {
        public MemoryStream Data { get; set; }
        public string PartitionKey { get; set; }
        public string StreamName { get; set; }
    }

    public class PutRecordResponse : AmazonWebServiceResponse
    {
        public string SequenceNumber { get; set; }
        public string ShardId { get; set; }
    }

    public class PutRecordsRequest
    {
        public List<PutRecordsRequestEntry> Records { get; set; } = new List<PutRecordsRequestEntry>();
        public string StreamName { get; set; }
    }

    public class PutRecordsRequestEntry
    {
        public MemoryStream Data { get; set; }
        public string PartitionKey { get; set; }
    }

    public class PutRecordsResponse : AmazonWebServiceResponse
    {
        public int FailedRecordCount { get; set; }
        public List<PutRecordsResultEntry> Records { get; set; } = new List<PutRecordsResultEntry>();
    }

    public class PutRecordsResultEntry
    {
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public string SequenceNumber { get; set; }
        public string ShardId { get; set; }
    }
}
