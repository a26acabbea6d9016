using System;
using System.Collections.Generic;
using Pos.State;
using Pos.Windows;

namespace Pos.Register.Interfaces
{
   /// <summary>
   /// Recovers orders kept locally when the register closed, so they can be restored and saved on
   /// the next start.
   /// </summary>
   public interface IPersistedRegisterOrderZalnenorService
   {
      /// <summary>
      /// Deletes the persisted order items that are not present in an order.
      /// </summary>
      void DeleteOrderItems(List<Order> orders, IClientInterface client);

      /// <summary>
      ///  Processes the orders that were persisted before closing the application.
      /// </summary>
      void PersistRegisterOrdersOnRegisterStart();

      /// <summary>
      /// Processes the orders and saves the order on the Db.
      /// </summary>
      void SavePersistedOrders(DateTime businessDate, List<Order> orders);
   }
}
