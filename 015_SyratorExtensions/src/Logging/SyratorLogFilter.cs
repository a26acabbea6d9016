/*
 * Level override for sources whose context starts with SourceContext.
 */
using Serilog.Events;

namespace Syrator.Extensions.Logging
{
    public class SyratorLogFilter
    {
        public LogEventLevel OverridenLevel { get; set; }

        public string SourceContext { get; set; }
    }
}
