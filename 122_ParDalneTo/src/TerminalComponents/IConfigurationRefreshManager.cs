/*
 * Starts and stops configuration refreshing through a Start and Stop pair.
 */
namespace Par.DalneTo.TerminalComponents
{
   public interface IConfigurationRefreshManager
   {
      void Start();
      void Stop();
   }
}
