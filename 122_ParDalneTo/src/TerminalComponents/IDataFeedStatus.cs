/*
 * Reports through one boolean property whether the data feed is enabled.
 */
namespace Par.DalneTo.TerminalComponents
{
   public interface IDataFeedStatus
   {
      bool IsEnabled { get; }
   }
}
