/*
 * Provides the two startup checks ApplicationUtility relies on: a sanity test of the system clock
 * and a limit on how many processes share this executable's name.
 */
using Microsoft.Extensions.Logging;
using Pos.Windows.Constants;
using Pos.Windows.Interfaces;
using System;
using System.Diagnostics;

namespace Pos.Windows.Utilities
{
   public class ApplicationValidator : IApplicationValidator
   {
      private ILogger<IApplicationValidator> _logger;

      public ApplicationValidator(ILogger<IApplicationValidator> logger)
      {
         _logger = logger;
      }

      public bool IsValidLocalDateTime()
      {
         // Any UTC year before 2019 is treated as an unset clock.
         return DateTime.UtcNow.Year >= 2019;
      }

      public bool IsValidNumberOfProcessesRunning(int maxNumberOfRunningProcesses)
      {
         var currentProcessName = Process.GetCurrentProcess().ProcessName;
         // The count includes this process, so a limit of 1 passes only when no other copy is
         // running.
         var currentProcessesCount = Process.GetProcessesByName(currentProcessName).Length;
         if (currentProcessesCount > maxNumberOfRunningProcesses)
         {
            return false;
         }
         return true;
      }
   }
}
