/*
 * Holds the two timings for non-order population. Validation rejects either value when it is zero
 * or negative, so leaving a value unset, which gives TimeSpan.Zero, also fails.
 */
using System;
using Microsoft.Extensions.Options;

namespace Par.DalneTo.TerminalComponents
{
    internal class NonOrderDataPopulatorOptions : OptionsBase
    {
        public TimeSpan ErrorDelay { get; set; }
        public TimeSpan PopulationInterval { get; set; }
        public override void Validate(string name)
        {
            if (ErrorDelay <= TimeSpan.Zero)
            {
                throw CreateException(name, "Error delay must be greater than 00:00:00.");
            }

            if (PopulationInterval <= TimeSpan.Zero)
            {
                throw CreateException(name, "Population interval must be greater than 00:00:00.");
            }
        }
    }
}
