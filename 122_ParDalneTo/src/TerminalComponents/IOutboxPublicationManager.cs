/*
 * Starts and stops outbox publication through a Start and Stop pair.
 */
namespace Par.DalneTo.TerminalComponents
{
   public interface IOutboxPublicationManager
   {
      void Start();

      void Stop();
   }
}
