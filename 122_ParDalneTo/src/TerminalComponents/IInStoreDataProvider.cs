/*
 * Reads non-order data, and order data given an optional effective last-modified date.
 */
using System;

namespace Par.DalneTo.TerminalComponents
{
   public interface IInStoreDataProvider
   {
      NonOrderData GetNonOrderData();

      OrderData GetOrderData(DateTimeOffset? effectiveLastModifiedDate);
   }
}
