/*
 * Terminal identity the Kinesis request factory stamps on every envelope, filled by
 * OptionsConfigurer from DataFeedOptions. Validate rejects an empty location GUID or a zero
 * terminal ID; TerminalVersion may stay null.
 */
using System;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// Identity stamped on every non-order record.
    /// </summary>
    internal class NonOrderDataKinesisRequestFactoryOptions : OptionsBase
    {
        public Guid LocationId { get; set; }
        public int TerminalId { get; set; }
        public string? TerminalVersion { get; set; }

        public override void Validate(string name)
        {
            if (LocationId == Guid.Empty)
            {
                throw CreateException(name, "A valid location ID must be specified.");
            }

            if (TerminalId == 0)
            {
                throw CreateException(name, "A valid terminal ID must be specified.");
            }
        }
    }
}
