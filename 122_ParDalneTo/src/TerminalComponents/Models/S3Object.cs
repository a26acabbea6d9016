namespace Par.DalneTo.TerminalComponents.Models
{
    /// <summary>
    /// Where an order too large for one Kinesis record was put in S3.
    /// </summary>
    public class S3Object
    {
        public string? BucketName { get; set; }
        public string? Key { get; set; }
    }
}
