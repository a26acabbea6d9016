/*
 * Read-only view of AWS credentials, data feed configuration and the feature flag value.
 */
namespace Par.DalneTo.TerminalComponents
{
   interface IExternalConfigurationProvider
   {
      AwsCredentials AwsCredentials { get; }

      DataFeedConfiguration DataFeedConfiguration { get; }

      bool FeatureFlagValue { get; }
   }
}
