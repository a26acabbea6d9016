/*
 * Starts and stops outbox population; UpdateOutbox returns a boolean result.
 */
namespace Par.DalneTo.TerminalComponents
{
   public interface IOutboxPopulationManager
   {
      void Start();

      void Stop();

      bool UpdateOutbox();
   }
}
