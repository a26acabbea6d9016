using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Pos.State.Processing
{
    /// <summary>
    /// What the event processors share while an event is processed: the logger their timings go to.
    /// </summary>
    public static class EventProcessingContext
    {
        public static ILogger Logger { get; set; } = NullLogger.Instance;
    }
}
