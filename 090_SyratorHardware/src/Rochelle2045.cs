/*
 * Serial caller id server that accepts reported line numbers one through six only.
 */
using Syrator;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware
{
    public class Rochelle2045 : RochelleCTI
    {
        public Rochelle2045(ILogger logger)
            : base(logger, 6)
        { }
    }
}
