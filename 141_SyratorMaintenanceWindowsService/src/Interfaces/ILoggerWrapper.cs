/*
 * Extends ILogger with Distinct methods that each take a log id, such as those in LoggingIds;
 * ResetLog takes the same id.
 */
using System;
using Microsoft.Extensions.Logging;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface ILoggerWrapper<out T> : ILogger<T>
    {
        void LogDiagnosticDistinct(int logId, string message);
        void LogErrorDistinct(int logId, string message, Exception exception);
        void LogInformationDistinct(int logId, string message);
        void LogWarningDistinct(int logId, string message, Exception exception);
        void ResetLog(int logId);
    }
}
