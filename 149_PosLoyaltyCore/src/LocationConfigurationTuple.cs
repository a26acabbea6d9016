using System;
using System.Collections.Generic;

namespace Pos.Loyalty.Core
{
    /// <summary>
    /// A location's loyalty configuration as last read from the service: the receipt header and
    /// trailers, whether barcodes are printed, the short key of the receipt codes and when to read
    /// it again.
    /// </summary>
    public class LocationConfigurationTuple
    {
        public DateTime Expiration { get; set; }

        public string Header { get; set; }

        public bool PrintBarcodes { get; set; }

        public ulong ShortKey { get; set; }

        public List<string> Trailers { get; } = new List<string>();
    }
}
