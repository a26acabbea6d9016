/*
 * Logging contract for kitchen handlers: order id, message, level, and an optional exception.
 */
using System;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.Kitchen.External.Logger
{
    public interface IExternalKitchenManagerLogger
    {
        void Log(string orderIdString, string message, LogLevel logLevel, Exception ex = null);
    }
}
