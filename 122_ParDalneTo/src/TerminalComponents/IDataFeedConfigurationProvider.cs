/*
 * Supplies the data feed configuration through a single getter method.
 */
namespace Par.DalneTo.TerminalComponents
{
   public interface IDataFeedConfigurationProvider
   {
      DataFeedConfiguration GetDataFeedConfiguration();
   }
}
