/*
 * Logging contract in which every entry carries the order id and its no-location form. Errors,
 * warnings and debug entries can also attach an exception.
 */
using System;

namespace Pos.Loyalty.Paytronix.Logger
{
    public interface IPaytronixLogger
    {
        void LogError(string orderIdString, string orderIdNoLocation, string message, Exception ex = null);

        void LogWarning(string orderIdString, string orderIdNoLocation, string message, Exception ex = null);

        void LogInformation(string orderIdString, string orderIdNoLocation, string message);

        void LogDebug(string orderIdString, string orderIdNoLocation, string message, Exception ex = null);
    }
}
