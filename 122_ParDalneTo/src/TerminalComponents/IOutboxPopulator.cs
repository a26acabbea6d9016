/*
 * Populates the outbox, exposing a population interval and an error delay.
 */
using System;

namespace Par.DalneTo.TerminalComponents
{
   public interface IOutboxPopulator
   {
      TimeSpan ErrorDelay { get; }

      TimeSpan PopulationInterval { get; }

      bool PopulateOutbox();
   }
}
