using System;
using Par.DalneTo.Models.Version1;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// The orders the in-store data provider read for one business date.
    /// </summary>
    public class OrderData
    {
        public DateTime BusinessDate { get; set; }
        public Order[]? Orders { get; set; }
    }
}
