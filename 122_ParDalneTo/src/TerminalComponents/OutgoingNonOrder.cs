/*
 * Holds one business date's newest usable snapshot of each non-order type. Each snapshot is
 * wrapped with the creation time of the record it came from, alongside the ids of the outbox
 * records it covers. A null property means no record of that type could be used.
 */
using Par.DalneTo.Models.Version1;
using System;

namespace Par.DalneTo.TerminalComponents
{
    public class OutgoingNonOrder
    {
        public DateTime BusinessDate { get; set; }
        public Guid[] RecordIds { get; set; } = Array.Empty<Guid>();
        public Property<CashDrawer[]> CashDrawers { get; set; }
        public Property<Employee[]> Employees { get; set; }
        public Property<ExcessCashNotification[]> ExcessCashNotifications { get; set; }
        public Property<Item[]> Items { get; set; }
        public Property<PermissionOverride[]> PermissionOverrides { get; set; }
        public Property<Scalars> Scalars { get; set; }
        public Property<SkimEvent[]> SkimEvents { get; set; }
        public Property<Till[]> Tills { get; set; }

        /// <summary>
        /// True only when no type property is set; OutboxService drops such a result.
        /// </summary>
        internal bool IsEmpty()
        {
            return CashDrawers == null
                && Employees == null
                && ExcessCashNotifications == null
                && Items == null
                && PermissionOverrides == null
                && Scalars == null
                && SkimEvents == null
                && Tills == null;
        }

        /// <summary>
        /// Pairs a deserialized value with the CreatedTime of its source record.
        /// </summary>
        public class Property<T> where T : class
        {
            public Property(T value, DateTimeOffset createdTime)
            {
                Value = value;
                CreatedTime = createdTime;
            }

            public DateTimeOffset CreatedTime { get; set; }
            public T Value { get; set; }
        }
    }
}
