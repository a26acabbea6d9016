/*
 * Supplies terminal state: a business date and whether the terminal is primary.
 */
using System;

namespace Par.DalneTo.TerminalComponents
{
   public interface IDataFeedTerminalStateProvider
   {
      DateTime GetBusinessDate();

      bool GetIsPrimary();
   }
}
