/*
 * A named list of TransportSession records that adds no behaviour of its own.
 */
using System.Collections.Generic;
namespace Syrator.Foundation.Connections
{
    internal class TransportSessions : List<TransportSession>
    {
    }
}
