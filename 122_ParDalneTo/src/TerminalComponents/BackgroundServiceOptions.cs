using System;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// Timing of a background loop: how long it waits before its first run and before it restarts
    /// after failing.
    /// </summary>
    internal class BackgroundServiceOptions : OptionsBase
    {
        public TimeSpan AutoRestartDelay { get; set; }
        public TimeSpan InitialDelay { get; set; }

        public override void Validate(string name)
        {
            if (AutoRestartDelay <= TimeSpan.Zero)
            {
                throw CreateException(name, "Auto restart delay must be greater than 00:00:00.");
            }

            if (InitialDelay < TimeSpan.Zero)
            {
                throw CreateException(name, "Initial delay must not be negative.");
            }
        }
    }
}
