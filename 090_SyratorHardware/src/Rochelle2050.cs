/*
 * Serial caller id server that accepts reported line numbers one through four only.
 */
using Syrator;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware
{
    public class Rochelle2050 : RochelleCTI
    {
        public Rochelle2050(ILogger logger)
            : base(logger, 4)
        { }
    }
}
