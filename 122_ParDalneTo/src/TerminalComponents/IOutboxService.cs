/*
 * Outbox operations in terms of outgoing orders and non-orders: saving them by business date,
 * reading them, deleting them by record id, and reading the last effective modified time.
 */
using Par.DalneTo.Models.Version1;
using System;
using System.Collections.Generic;

namespace Par.DalneTo.TerminalComponents
{
   interface IOutboxService
   {
      void DeleteNonOrders(IReadOnlyList<Guid> recordIds);

      void DeleteOrdersAndEvents(IReadOnlyList<Guid> orderRecordIds, IReadOnlyList<Guid> eventRecordIds);

      DateTimeOffset? GetOrdersLastEffectiveModifiedTime(DateTime businessDate);

      List<OutgoingNonOrder> GetOutgoingNonOrders();

      List<OutgoingOrder> GetOutgoingOrders();

      void SaveNonOrders(object nonOrders, DateTime businessDate);

      void SaveOrders(Order[] orders, DateTime businessDate);
   }
}
