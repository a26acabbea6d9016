using System;

namespace Pos.Windows.Ordering.Service
{
    /// <summary>
    /// A notice that a till's drawer holds more cash than allowed, as the excess cash audit
    /// service lists it.
    /// </summary>
    public class ExcessCashNotification
    {
        public int TillNumber { get; set; }

        public int EmployeeId { get; set; }

        public decimal ExcessCashAmount { get; set; }

        public DateTime PromptInitiated { get; set; }
    }
}
