/*
 * Stores outbox orders, order events and non-orders by record Guid, with reads, upserts, single
 * and batch deletes, and purging by business date.
 */
using System;
using System.Collections.Generic;

namespace Par.DalneTo.TerminalComponents
{
   interface IOutboxRepository
   {
      void DeleteNonOrder(Guid recordId);

      void DeleteNonOrders(IReadOnlyList<Guid> recordIds);

      void DeleteOrder(Guid recordId);

      /// <summary>
      /// Order and event ids come as separate lists but are deleted in one call.
      /// </summary>
      void DeleteOrdersAndEvents(IReadOnlyList<Guid> orderRecordIds, IReadOnlyList<Guid> orderEventRecordIds);

      List<NonOrderRecord> GetNonOrders();

      /// <summary>
      /// The nullable return lets callers receive no time for a business date.
      /// </summary>
      DateTimeOffset? GetOrdersLastEffectiveModifiedTime(DateTime businessDate);

      (List<OrderRecord> orders, List<OrderEventRecord> orderEvents) GetOrdersAndEvents();

      void PurgeOldData(DateTime maxBusinessDate);

      void UpsertEvents(List<OrderEventRecord> events);

      void UpsertOrder(OrderRecord order, List<OrderEventRecord> events);

      void UpsertOrders(List<OrderRecord> orders, DateTime businessDate, DateTimeOffset effectiveLastModifiedTime);

      void UpsertNonOrder(NonOrderRecord nonOrder);
   }
}
