using System;
using Par.DalneTo.Models.Version1;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// The location's data other than orders, as the in-store data provider reads it for one
    /// business date. A null set is not saved to the outbox.
    /// </summary>
    public class NonOrderData
    {
        public DateTime BusinessDate { get; set; }
        public CashDrawer[]? CashDrawers { get; set; }
        public Employee[]? Employees { get; set; }
        public ExcessCashNotification[]? ExcessCashNotifications { get; set; }
        public Item[]? Items { get; set; }
        public PermissionOverride[]? PermissionOverrides { get; set; }
        public Scalars? Scalars { get; set; }
        public SkimEvent[]? SkimEvents { get; set; }
        public Till[]? Tills { get; set; }
    }
}
