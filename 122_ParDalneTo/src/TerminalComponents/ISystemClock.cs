/*
 * Supplies the current UTC time as a DateTimeOffset through one property.
 */
using System;

namespace Par.DalneTo.TerminalComponents
{
   interface ISystemClock
   {
      DateTimeOffset UtcNow { get; }
   }
}
