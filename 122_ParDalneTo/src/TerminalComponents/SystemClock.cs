using System;

namespace Par.DalneTo.TerminalComponents
{
    internal class SystemClock : ISystemClock
    {
        public DateTimeOffset UtcNow => DateTimeOffset.UtcNow;
    }
}
