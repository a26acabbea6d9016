/*
 * Maps register orders to the data mesh order contract and attaches kitchen bump records to each
 * order and its items. Bumped kitchen orders are collected once from every kitchen queue. For each
 * order, the ones with the same OrderId become order bumps. Each item's bumped kitchen items with
 * a matching Id become item bumps, stamped with the kitchen order's queue and send number.
 */
using System.Collections.Generic;
using System.Linq;
using Pos.State.Interfaces;
using SyratorInStoreDataMeshContracts = Syrator.InStoreDataMesh.Contracts;
using PosState = Pos.State;

namespace Pos.Register.DataLake
{
  public partial class InStoreDataMapper
  {
    /// <inheritdoc/>
    public List<SyratorInStoreDataMeshContracts.Order> MapOrders(IEnumerable<PosState.Order> orders, IEnumerable<PosState.KitchenQueueState> kitchenQueues)
    {
      // The order maps ignore Bumps: they come from the bumped kitchen orders of each order.
      List<PosState.Kitchen.KitchenOrder> bumpedKitchenOrders = kitchenQueues.SelectMany(i => i.KitchenOrders.Values).Where(i => i.IsBumped).ToList();
      List<SyratorInStoreDataMeshContracts.Order> mappedOrders = new List<SyratorInStoreDataMeshContracts.Order>();
      foreach (PosState.Order order in orders)
      {
        var mappedOrder = _mapper.Map<SyratorInStoreDataMeshContracts.Order>(order);
        // An order with no bumped kitchen orders gets an empty Bumps list, not null; an order
        // bumped in two queues yields two bumps.
        List<PosState.Kitchen.KitchenOrder> kitchenOrders = bumpedKitchenOrders.Where(i => i.OrderId == order.Id).ToList();
        mappedOrder.Bumps = kitchenOrders.Select(i => _mapper.Map<IKitchenOrder, SyratorInStoreDataMeshContracts.OrderBump>(i)).ToList();
        // A null Items list is walked as empty, so nothing throws and no item bumps are set.
        foreach (SyratorInStoreDataMeshContracts.OrderItem item in mappedOrder.Items ?? new List<SyratorInStoreDataMeshContracts.OrderItem>())
        {
          // The item bump map leaves queue, item and send number to be set from the kitchen order.
          item.Bumps = kitchenOrders.SelectMany(k => k.Items.Where(i => i.IsBumped && i.Id == item.Id).Select(i =>
          {
            var bump = _mapper.Map<SyratorInStoreDataMeshContracts.OrderItemBump>(i);
            // An item bumped through two kitchen orders, for example a first send and a resend,
            // gets two bumps, each with its own queue and SendNumber.
            bump.KitchenQueueId = k.KitchenQueueId;
            bump.OrderItemId = item.Id;
            bump.SendNumber = k.SendNumber;
            return bump;
          })).ToList();
        }
        mappedOrders.Add(mappedOrder);
      }
      return mappedOrders;
    }
  }
}
