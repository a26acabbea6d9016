/*
 * Supplies the AWS credentials the data feed uses, through one getter.
 */
namespace Par.DalneTo.TerminalComponents
{
   public interface IDataFeedAwsCredentialsProvider
   {
      AwsCredentials GetAwsCredentials();
   }
}
