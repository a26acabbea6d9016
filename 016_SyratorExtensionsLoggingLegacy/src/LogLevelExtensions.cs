using System;
using Microsoft.Extensions.Logging;
using Serilog.Events;

namespace Syrator.Extensions.Logging.Legacy;

/// <summary>
/// Extensions for converting <see cref="LogLevel"/> to <see cref="LogEventLevel"/>.
/// </summary>
public static class LogLevelExtensions {
    /// <summary>
    /// Converts <see cref="LogLevel"/> to <see cref="LogEventLevel"/>.
    /// </summary>
    /// <param name="logLevel">The <see cref="LogLevel"/> to be converted.</param>
    /// <returns>The converted <see cref="LogEventLevel"/>.</returns>
    public static LogEventLevel ToSiriLogEventLevel(this LogLevel logLevel) => logLevel switch {
        LogLevel.Trace => LogEventLevel.Verbose,
        LogLevel.None => (LogEventLevel)((int)LogEventLevel.Fatal + 1),
        LogLevel.Debug => LogEventLevel.Debug,
        LogLevel.Information => LogEventLevel.Information,
        LogLevel.Warning => LogEventLevel.Warning,
        LogLevel.Error => LogEventLevel.Error,
        LogLevel.Critical => LogEventLevel.Fatal,
        _ => throw new InvalidOperationException($"{typeof(LogLevel).FullName}:{logLevel} can't be converted to {typeof(LogEventLevel).FullName}")
    };
}
