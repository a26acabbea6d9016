using System;

namespace Pos.Windows.Ordering.Service
{
    /// <summary>
    /// Cash skimmed from a till's drawer, as the excess cash audit service lists it; checkout adds
    /// the skims of the till since it was assigned to the drawer's skimmed cash.
    /// </summary>
    public class SkimEvent
    {
        public int TillNumber { get; set; }

        public DateTime TransactionTime { get; set; }

        public decimal Amount { get; set; }

        public int EmployeeId { get; set; }

        public int TransactionNumber { get; set; }
    }
}
