using System;
using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace Pos.State.Processing
{
    /// <summary>
    /// Runs a step of an event processor and logs how long it took.
    /// </summary>
    public static class Profiling
    {
        public static void LogMethodAndTiming(ILogger logger, string name, Action method)
        {
            var stopwatch = Stopwatch.StartNew();
            method();
            logger.LogDebug("{Name}.{Method} took {Milliseconds} ms", name, method.Method.Name, stopwatch.ElapsedMilliseconds);
        }
    }
}
