/*
 * Saves orders and non-order snapshots as serialized outbox records, and later reads them back as
 * outgoing batches that carry the record ids they cover. Each save serializes the data, stores the
 * hash in Base64 next to it, gives the record a new Guid and upserts it through the repository.
 * Each read returns null if the repository read threw and an empty list if there are no records.
 * Otherwise orders are grouped by order id, and non-orders by business date and then type. From
 * each group, the newest record that deserializes is used. A record that fails to deserialize is
 * deleted at once. The ids in the outgoing objects are the ones DeleteOrdersAndEvents and
 * DeleteNonOrders take.
 */
using Microsoft.Extensions.Logging;
using Par.DalneTo.Models.Version1;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Par.DalneTo.TerminalComponents
{
    internal class OutboxService : IOutboxService, IOrderService
    {
        /// <summary>
        /// Event id for the non-order read failure; the other log calls pass their own literal ids.
        /// </summary>
        private const int LogEventId = 25190;

        private readonly ILogger<OutboxService> _logger;
        private readonly IOutboxRepository _repository;
        private readonly IOutboxSerializer _serializer;

        [ExcludeFromCodeCoverage]
        public OutboxService(IOutboxRepository repository, IOutboxSerializer serializer, ILogger<OutboxService> logger)
        {
            // A missing dependency throws here rather than at first use.
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _serializer = serializer ?? throw new ArgumentNullException(nameof(serializer));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public void DeleteNonOrders(IReadOnlyList<Guid> recordIds)
        {
            _repository.DeleteNonOrders(recordIds);
        }

        public void DeleteOrdersAndEvents(IReadOnlyList<Guid> orderRecordIds, IReadOnlyList<Guid> eventRecordIds)
        {
            _repository.DeleteOrdersAndEvents(orderRecordIds, eventRecordIds);
        }

        /// <summary>
        /// Takes the latest of ModifiedTime and every bump time, at order level and on each item.
        /// For example, ModifiedTime 10:00, an order bump at 10:05 and an item bump at 10:07 give
        /// 10:07. This value is stored as OrderModifiedTime, which PrepareOrders sorts by.
        /// </summary>
        private static DateTimeOffset GetEffectiveModifiedTime(Order order)
        {
            var effectiveModifiedTime = order.ModifiedTime;

            foreach (var bump in order.Bumps)
            {
                if (bump.BumpTime > effectiveModifiedTime)
                    effectiveModifiedTime = bump.BumpTime;
            }

            foreach (var bump in order.Items.SelectMany(i => i.Bumps))
            {
                if (bump.BumpTime > effectiveModifiedTime)
                    effectiveModifiedTime = bump.BumpTime;
            }

            return effectiveModifiedTime;
        }

        /// <summary>
        /// Swallows and logs the exception and returns null, so GetOutgoingNonOrders can tell a
        /// failed read (null) from an empty outbox (empty list).
        /// </summary>
        private List<NonOrderRecord> GetNonOrdersFromOutbox()
        {
            try
            {
                return _repository.GetNonOrders();
            }
            catch (Exception error)
            {
                _logger.LogError(LogEventId, error, "Error retrieving non-orders from the outbox.");
                return null;
            }
        }

        /// <summary>
        /// Same pattern as the non-order read: null means the repository threw, not that nothing
        /// was stored.
        /// </summary>
        private (List<OrderRecord> OrderRecords, List<OrderEventRecord> EventRecords)? GetOrdersFromOutbox()
        {
            try
            {
                return _repository.GetOrdersAndEvents();
            }
            catch (Exception error)
            {
                _logger.LogError(25191, error, "Error retrieving orders and events from the outbox.");
                return null;
            }
        }

        public DateTimeOffset? GetOrdersLastEffectiveModifiedTime(DateTime businessDate)
        {
            return _repository.GetOrdersLastEffectiveModifiedTime(businessDate);
        }

        public List<OutgoingNonOrder> GetOutgoingNonOrders()
        {
            var nonOrderRecords = GetNonOrdersFromOutbox();

            if (nonOrderRecords == null)
                return null;

            if (nonOrderRecords.Count == 0)
                return new List<OutgoingNonOrder>();

            return PrepareNonOrders(nonOrderRecords);
        }

        public List<OutgoingOrder> GetOutgoingOrders()
        {
            var fromDb = GetOrdersFromOutbox();

            (List<OrderRecord> OrderRecords, List<OrderEventRecord> EventRecords) dbRecords;

            if (fromDb.HasValue)
                dbRecords = fromDb.GetValueOrDefault();
            else
                return null;

            // With no order records the result is empty even when event records were read; those
            // events are not returned.
            if (dbRecords.OrderRecords.Count == 0)
                return new List<OutgoingOrder>();

            return PrepareOrders(dbRecords.OrderRecords, dbRecords.EventRecords);
        }

        /// <summary>
        /// Builds one OutgoingNonOrder for a single business date. Sorting by CreatedTime before
        /// grouping leaves each type's group newest first, because grouping keeps source order
        /// within a group. Records in a group are tried newest first until one deserializes into
        /// its property.
        /// </summary>
        private OutgoingNonOrder PrepareNonOrderForBusinessDate(IGrouping<DateTime, NonOrderRecord> grouping)
        {
            var recordIds = new List<Guid>();
            var nonOrder = new OutgoingNonOrder
            {
                BusinessDate = grouping.Key
            };

            var byType = from i in grouping
                         orderby i.CreatedTime descending
                         group i by i.Type into g
                         select new
                         {
                             Type = g.Key,
                             Group = g
                         };

            foreach (var item in byType)
            {
                foreach (var record in item.Group)
                {
                    var prepared = TryPrepareNonOrder(nonOrder, record);

                    if (prepared)
                    {
                        // All ids in the type group are taken, not just the chosen record's, so
                        // older snapshots of that type are covered along with it.
                        recordIds.AddRange(item.Group.Select(i => i.Id));
                        break;
                    }
                }
            }

            // Null when no type yielded a value; PrepareNonOrders then skips this date, and none
            // of its record ids are returned.
            if (nonOrder.IsEmpty())
                return null;

            nonOrder.RecordIds = recordIds.ToArray();

            return nonOrder;
        }

        private List<OutgoingNonOrder> PrepareNonOrders(List<NonOrderRecord> records)
        {
            var nonOrders = new List<OutgoingNonOrder>(1);

            // One OutgoingNonOrder per distinct BusinessDate.
            var byBusinessDate = records.ToLookup(i => i.BusinessDate);

            foreach (var grouping in byBusinessDate)
            {
                var prepared = PrepareNonOrderForBusinessDate(grouping);

                if (prepared != null)
                    nonOrders.Add(prepared);
            }

            return nonOrders;
        }

        /// <summary>
        /// Deserializes the stored order and replaces its Events with the given event records (type
        /// and time only). On failure it logs, tries to delete that order record, and returns null,
        /// so PrepareOrders moves on to the next older record for the same order id.
        /// </summary>
        internal Order PrepareOrder(OrderRecord orderRecord, OrderEventRecord[] eventRecords)
        {
            try
            {
                var order = _serializer.Deserialize<Order>(orderRecord.OrderData);
                order.Events = eventRecords.Select(i => new OrderEvent(i.EventType, i.EventTime)).ToArray();
                return order;
            }
            catch (Exception error)
            {
                _logger.LogError(
                    25192,
                    error,
                    "Error deserializing order record {Id} order ID {OrderId}.",
                    orderRecord.Id,
                    orderRecord.OrderId);

                // A failing delete is only logged, so one bad record cannot abort the whole batch.
                try
                {
                    _repository.DeleteOrder(orderRecord.Id);
                }
                catch (Exception deleteError)
                {
                    _logger.LogError(
                        25193,
                        deleteError,
                        "Error deleting corrupt order record {Id} order ID {OrderId}.",
                        orderRecord.Id,
                        orderRecord.OrderId);
                }

                return null;
            }
        }

        private List<OutgoingOrder> PrepareOrders(List<OrderRecord> orderRecords, List<OrderEventRecord> eventRecords)
        {
            // Ordering before ToLookup keeps each order id's records newest first by effective
            // modified time. The first record that deserializes is therefore the latest usable
            // one.
            var orders = orderRecords.OrderByDescending(i => i.OrderModifiedTime).ToLookup(i => i.OrderId);
            var events = eventRecords.ToLookup(i => i.OrderId);

            var outgoingOrders = new List<OutgoingOrder>(orders.Count);

            foreach (var group in orders)
            {
                // The same event array is attached to whichever record succeeds; it is empty when
                // the order has no events.
                var orderEvents = events.Contains(group.Key) ? events[group.Key].ToArray() : Array.Empty<OrderEventRecord>();
                Order order = null;

                foreach (var orderRecord in group)
                {
                    var prepared = PrepareOrder(orderRecord, orderEvents);

                    if (prepared != null)
                    {
                        order = prepared;
                        break;
                    }
                }

                // When every record failed, the order is left out and none of its record ids are
                // returned; each failed record already had a delete attempt.
                if (order == null)
                {
                    _logger.LogError(
                        25194,
                        "All records related to order ID {OrderId} were corrupt.",
                        group.Key);
                }
                else
                {
                    // OrderRecordIds lists every record for this order id, including the older
                    // ones that were not published.
                    var outgoing = new OutgoingOrder
                    {
                        EventRecordIds = orderEvents.Length == 0 ? Array.Empty<Guid>() : orderEvents.Select(i => i.Id).ToArray(),
                        OrderToPublish = order,
                        OrderRecordIds = group.Select(i => i.Id).ToArray()
                    };

                    outgoingOrders.Add(outgoing);
                }
            }

            return outgoingOrders;
        }

        /// <summary>
        /// Derives the type name from the runtime type, for example a List&lt;Employee&gt; gives
        /// "Employees". These strings must match the cases in TryPrepareNonOrder, or the record is
        /// treated as unreadable and deleted when read. An unrecognized type throws before anything
        /// is serialized.
        /// </summary>
        public void SaveNonOrders(object nonOrders, DateTime businessDate)
        {
            var type = nonOrders switch
            {
                IEnumerable<CashDrawer> _ => nameof(CashDrawer) + "s",
                IEnumerable<Employee> _ => nameof(Employee) + "s",
                IEnumerable<ExcessCashNotification> _ => nameof(ExcessCashNotification) + "s",
                IEnumerable<Item> _ => nameof(Item) + "s",
                IEnumerable<PermissionOverride> _ => nameof(PermissionOverride) + "s",
                Scalars _ => nameof(Scalars),
                IEnumerable<SkimEvent> _ => nameof(SkimEvent) + "s",
                IEnumerable<Till> _ => nameof(Till) + "s",
                _ => throw new ArgumentException("Unrecognized non-order type.", nameof(nonOrders))
            };

            var (data, hashBytes) = _serializer.Serialize(nonOrders);

            var record = new NonOrderRecord
            {
                BusinessDate = businessDate,
                CreatedTime = DateTimeOffset.UtcNow,
                Data = data,
                Hash = Convert.ToBase64String(hashBytes),
                Id = Guid.NewGuid(),
                Type = type
            };

            _repository.UpsertNonOrder(record);
        }

        /// <summary>
        /// Takes the business date from the order itself, unlike SaveOrders. Each event gets its
        /// own record keyed by the order id.
        /// </summary>
        public void SaveOrder(Order order, List<OrderEvent> events)
        {
            var (data, hashBytes) = _serializer.Serialize(order);

            var record = new OrderRecord
            {
                BusinessDate = order.BusinessDate,
                OrderData = data,
                OrderDataHash = Convert.ToBase64String(hashBytes),
                Id = Guid.NewGuid(),
                OrderId = order.Id,
                OrderModifiedTime = GetEffectiveModifiedTime(order)
            };

            // Stays null when events is null, so the repository receives null rather than an empty
            // list.
            List<OrderEventRecord> eventRecords = null;

            if (events != null)
            {
                eventRecords = new List<OrderEventRecord>(events.Count);

                foreach (var orderEvent in events)
                {
                    var eventRecord = new OrderEventRecord
                    {
                        EventTime = orderEvent.Time,
                        EventType = orderEvent.Type,
                        Id = Guid.NewGuid(),
                        OrderId = order.Id,
                    };

                    eventRecords.Add(eventRecord);
                }
            }

            _repository.UpsertOrder(record, eventRecords);
        }

        /// <summary>
        /// Every record gets the businessDate passed in, and the batch's greatest effective
        /// modified time goes to UpsertOrders. For example, orders at 9:00, 9:30 and 9:10 pass
        /// 9:30. An empty array passes DateTimeOffset.MinValue.
        /// </summary>
        public void SaveOrders(Order[] orders, DateTime businessDate)
        {
            var orderRecords = new List<OrderRecord>(orders.Length);
            var lastEffectiveModifiedTime = DateTimeOffset.MinValue;

            foreach (var incomingOrder in orders)
            {
                var effectiveModifiedTime = GetEffectiveModifiedTime(incomingOrder);

                if (lastEffectiveModifiedTime < effectiveModifiedTime)
                    lastEffectiveModifiedTime = effectiveModifiedTime;

                var (data, hashBytes) = _serializer.Serialize(incomingOrder);

                var record = new OrderRecord
                {
                    BusinessDate = businessDate,
                    OrderData = data,
                    OrderDataHash = Convert.ToBase64String(hashBytes),
                    Id = Guid.NewGuid(),
                    OrderId = incomingOrder.Id,
                    OrderModifiedTime = effectiveModifiedTime
                };

                orderRecords.Add(record);
            }

            _repository.UpsertOrders(orderRecords, businessDate, lastEffectiveModifiedTime);
        }

        /// <summary>
        /// Maps the record's Type string to one property of nonOrder. On success it sets that
        /// property and returns true. An unknown type or a deserialization failure returns false
        /// after trying to delete the record; a delete failure is only logged.
        /// </summary>
        internal bool TryPrepareNonOrder(OutgoingNonOrder nonOrder, NonOrderRecord record)
        {
            var prepared = record.Type switch
            {
                (nameof(CashDrawer) + "s") => Set<CashDrawer[]>(
                    (i, p) => i.CashDrawers = p),

                (nameof(Employee) + "s") => Set<Employee[]>(
                            (i, p) => i.Employees = p),

                (nameof(ExcessCashNotification) + "s") => Set<ExcessCashNotification[]>(
                            (i, p) => i.ExcessCashNotifications = p),

                (nameof(Item) + "s") => Set<Item[]>(
                            (i, p) => i.Items = p),

                (nameof(PermissionOverride) + "s") => Set<PermissionOverride[]>(
                            (i, p) => i.PermissionOverrides = p),

                nameof(Scalars) => Set<Scalars>(
                            (i, p) => i.Scalars = p),

                (nameof(SkimEvent) + "s") => Set<SkimEvent[]>(
                            (i, p) => i.SkimEvents = p),

                (nameof(Till) + "s") => Set<Till[]>(
                            (i, p) => i.Tills = p),

                _ => false
            };

            if (prepared)
                return true;

            try
            {
                _repository.DeleteNonOrder(record.Id);
            }
            catch (Exception error)
            {
                _logger.LogError(
                    25195,
                    error,
                    "Error deleting corrupt non-order record {Id} type {NonOrderType}.",
                    record.Id,
                    record.Type);
            }

            return false;

            // Captures record and nonOrder from the enclosing method. It deserializes Data as T
            // and wraps it with the record's CreatedTime before assigning it; any exception gives
            // false.
            bool Set<T>(Action<OutgoingNonOrder, OutgoingNonOrder.Property<T>> setter) where T : class
            {
                try
                {
                    var setValue = new OutgoingNonOrder.Property<T>(_serializer.Deserialize<T>(record.Data), record.CreatedTime);
                    setter.Invoke(nonOrder, setValue);
                    return true;
                }
                catch (Exception error)
                {
                    _logger.LogError(
                        25196,
                        error,
                        "Error deserializing non-order record {Id} type {Type}.",
                        record.Id,
                        record.Type);

                    return false;
                }
            }
        }
    }
}
