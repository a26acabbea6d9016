/*
 * Entry point for schema checks, outbox purge and update, and background service start and stop.
 */
namespace Par.DalneTo.TerminalComponents
{
   public interface IDataFeedController
   {
      void EnsureSchemaIsCurrent();

      void PurgeOutbox();

      void StartBackgroundServices();

      void StopBackgroundServices();

      bool UpdateOutbox();
   }
}
