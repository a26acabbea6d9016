/*
 * Purges the outbox through a single method taking no arguments.
 */
namespace Par.DalneTo.TerminalComponents
{
   interface IOutboxPurger
   {
      void PurgeOutbox();
   }
}
