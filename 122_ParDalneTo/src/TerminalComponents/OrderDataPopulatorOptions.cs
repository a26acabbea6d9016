/*
 * Holds the error delay for order population, which defaults to 3 seconds. Validation rejects a
 * zero or negative delay.
 */
using System;

namespace Par.DalneTo.TerminalComponents
{
    internal class OrderDataPopulatorOptions : OptionsBase
    {
        public override void Validate(string name)
        {
            if (ErrorDelay <= TimeSpan.Zero)
            {
                throw CreateException(name, "Error delay must be greater than 00:00:00.");
            }
        }

        public TimeSpan ErrorDelay { get; set; } = TimeSpan.FromSeconds(3);
    }
}
