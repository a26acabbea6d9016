/*
 * Refreshes configuration asynchronously, reporting success; exposes a refresh interval and an
 * error delay.
 */
using System;
using System.Threading.Tasks;

namespace Par.DalneTo.TerminalComponents
{
   interface IConfigurationRefresher
   {
      TimeSpan ErrorDelay { get; }

      TimeSpan RefreshInterval { get; }

      Task<bool> RefreshConfigurationAsync();
   }
}
