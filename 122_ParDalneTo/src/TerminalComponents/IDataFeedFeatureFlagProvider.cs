/*
 * Supplies the data feed's feature flag as a single boolean value.
 */
namespace Par.DalneTo.TerminalComponents
{
   public interface IDataFeedFeatureFlagProvider
   {
      bool GetFeatureFlagValue();
   }
}
