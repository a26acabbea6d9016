/*
 * Persists future-dated orders in a key-value store keyed by order id. Each record holds the order
 * serialized as XML plus separate fields (status, pickup time, total, item count, timestamps), so
 * queries can filter on those fields before any XML is parsed. Every read deserializes through one
 * private helper that hands the stored status to the XML reader. Upsert inserts a new record or
 * rewrites an existing one, while the status update touches only status and modified time. Closed
 * orders can be purged in bulk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Microsoft.Extensions.Logging;
using Pos.Common.Data.DataAccess;
using Pos.Register.Data.Models;
using Pos.Register.Data.Schema;
using Pos.State;
using Pos.State.Ordering;
using Pos.State.Persistence;
using Pos.Synchronization.FutureDateOrder;

namespace Pos.Register.Data.DataAccess
{
    public class FutureDateOrderRepository : KeyValueRepository<long, FutureDateOrderModel, IRegisterKeyValueSchemaManager>, IFutureDateOrderRepository
    {
        private const string StatusParam = "Status";

        public FutureDateOrderRepository(IRegisterKeyValueSchemaManager schemaManager, ILogger<IRepository<long, FutureDateOrderModel>> logger) : base(schemaManager, logger)
        {
        }

        public void DeleteClosedFutureDateOrders()
        {
            // Only the stored Status field is checked, so closed orders are found without reading
            // their XML.
            var orderIds = GetAll().Where(o => o.Status == FutureDateOrderStatus.Closed).Select(o => o.OrderId);
            foreach (var id in orderIds)
            {
                Delete(id);
            }
        }

        public void DeleteFutureDateOrder(long orderId)
        {
            Delete(orderId);
        }

        public Order GetFutureDateOrder(long orderId)
        {
            var futureDateOrderModel = GetById(orderId);
            // A missing record yields null rather than an exception.
            return futureDateOrderModel == null ? null : ReadOrderFromModel(futureDateOrderModel);
        }

        public FutureOrderInfo GetFutureDateOrderInfo(long orderId)
        {
            var futureDateOrderModel = GetById(orderId);
            if (futureDateOrderModel == null)
            {
                return null;
            }
            // CreatedBusinessDate and ModifiedTime come from the record's own fields, not from the
            // order XML.
            return new FutureOrderInfo
            {
                CreatedBusinessDate = futureDateOrderModel.CreatedBusinessDate,
                ModifiedTime = futureDateOrderModel.ModifiedTime,
                Order = ReadOrderFromModel(futureDateOrderModel)
            };
        }

        public Orders GetFutureDateOrders(DateTime fromTime, DateTime toTime, List<FutureDateOrderStatus> statuses)
        {
            Orders orders = new Orders();
            IEnumerable<FutureDateOrderModel> models = GetAll();

            // With no statuses every stored order is returned and both times are ignored.
            // Otherwise the status must match, and DateTime.MinValue marks a bound as unset. For
            // example, fromTime 09:00 with toTime MinValue returns matching orders picked up at
            // 09:00 or later. A set toTime without a set fromTime is ignored and only the status
            // filter applies.
            if (statuses.IsNullOrEmpty())
            {
                models.ForEach(x => orders.Add(x.OrderId, ReadOrderFromModel(x)));
            }
            else if (fromTime != DateTime.MinValue && toTime != DateTime.MinValue)
            {
                // Both bounds are inclusive on PickupTime.
                models.Where(x => statuses.Contains(x.Status) && x.PickupTime >= fromTime && x.PickupTime <= toTime).
                       ForEach(y => orders.Add(y.OrderId, ReadOrderFromModel(y)));
            }
            else if (fromTime != DateTime.MinValue)
            {
                models.Where(x => statuses.Contains(x.Status) && x.PickupTime >= fromTime).
                       ForEach(y => orders.Add(y.OrderId, ReadOrderFromModel(y)));
            }
            else
            {
                models.Where(x => statuses.Contains(x.Status)).
                       ForEach(y => orders.Add(y.OrderId, ReadOrderFromModel(y)));
            }

            return orders;
        }

        public FutureDateOrderTimestamps GetFutureDateOrderTimestamps()
        {
            FutureDateOrderTimestamps futureDateOrderTimestamps = new FutureDateOrderTimestamps();
            // One entry per stored record, built from the id and modified time fields without
            // parsing the XML.
            GetAll().ForEach(i => futureDateOrderTimestamps.Add(new FutureDateOrderTimestamp(i.OrderId, i.ModifiedTime)));
            return futureDateOrderTimestamps;
        }

        public void UpsertFutureDateOrder(Order order, DateTime createdBusinessDate, DateTime modifiedTime)
        {
            // For a new record, CreatedTime comes from the order's OpenTime and
            // CreatedBusinessDate from the caller. The update branch leaves both untouched, so
            // they keep the values from the first save.
            var futureDateOrderModel = GetById(order.Id);
            if (futureDateOrderModel == null)
            {
                // ItemCount counts only entries of type OrderItem. Other entry types do not add to
                // it.
                var newModel = new FutureDateOrderModel
                {
                    OrderId = order.Id,
                    OrderXml = StatePersister.WriteFutureDateOrderToXml(order),
                    Status = order.FutureOrder.FutureDateStatus,
                    CreatedTime = order.OpenTime,
                    ModifiedTime = modifiedTime,
                    PickupTime = order.FutureOrder.PickupTime,
                    Total = order.Total,
                    ItemCount = order.Entries.OfType<OrderItem>().Count(),
                    CreatedBusinessDate = createdBusinessDate
                };

                Insert(order.Id, newModel);
            }
            else
            {
                // The order XML, status, pickup time, total, item count and modified time are all
                // rewritten from the current order.
                futureDateOrderModel.OrderXml = StatePersister.WriteFutureDateOrderToXml(order);
                futureDateOrderModel.Status = order.FutureOrder.FutureDateStatus;
                futureDateOrderModel.PickupTime = order.FutureOrder.PickupTime;
                futureDateOrderModel.Total = order.Total;
                futureDateOrderModel.ItemCount = order.Entries.OfType<OrderItem>().Count();
                futureDateOrderModel.ModifiedTime = modifiedTime;

                Update(order.Id, futureDateOrderModel);
            }
        }

        public void UpdateFutureDateOrderStatus(long orderId, FutureDateOrderStatus status, DateTime modifiedTime)
        {
            var futureDateOrderModel = GetById(orderId);
            if (futureDateOrderModel != null)
            {
                // The XML is left as it was, so later reads pass this new status to the XML reader
                // alongside the older XML.
                futureDateOrderModel.Status = status;

                futureDateOrderModel.ModifiedTime = modifiedTime;

                Update(orderId, futureDateOrderModel);
            }
            else
            {
                // A missing order is only logged at information level; nothing is thrown and
                // nothing is inserted.
                _logger.LogInformation($"Cannot find order {orderId} when trying to update future date order status.");
            }
        }

        private Order ReadOrderFromModel(FutureDateOrderModel model)
        {
            // The record's Status field is supplied to the reader together with the XML on every
            // read path in this class.
            return StatePersister.ReadFutureDateOrderFromXml(model.OrderXml, model.Status);
        }
    }
}
