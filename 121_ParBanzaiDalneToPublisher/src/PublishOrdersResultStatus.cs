/*
 * PartialSuccess means some Kinesis records still failed after every retry.
 */
namespace Par.Banzai.DalneTo.Publisher
{
    public enum PublishOrdersResultStatus
    {
        Success,

        PartialSuccess,
        
        Failure
    }
}
