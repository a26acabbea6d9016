using System;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// How often each refresher reads its configuration again, and how soon after a failure.
    /// </summary>
    internal class ConfigurationRefresherOptions : OptionsBase
    {
        public TimeSpan ErrorDelay { get; set; }
        public TimeSpan RefreshInterval { get; set; }

        public override void Validate(string name)
        {
            if (ErrorDelay <= TimeSpan.Zero)
            {
                throw CreateException(name, "Error delay must be greater than 00:00:00.");
            }

            if (RefreshInterval <= TimeSpan.Zero)
            {
                throw CreateException(name, "Refresh interval must be greater than 00:00:00.");
            }
        }
    }
}
