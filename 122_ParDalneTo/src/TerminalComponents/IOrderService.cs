/*
 * Saves one order model together with its list of order events.
 */
using Par.DalneTo.Models.Version1;
using System.Collections.Generic;

namespace Par.DalneTo.TerminalComponents
{
   public interface IOrderService
   {
      void SaveOrder(Order order, List<OrderEvent> events);
   }
}
