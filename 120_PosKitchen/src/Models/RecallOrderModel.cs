/*
 * Lists a view's bumped orders for the recall screen and sends a chosen one back through the
 * kitchen state repository. It keeps no state of its own, so each call reads the repository
 * afresh.
 */
using System.Collections.Generic;
using Pos.Kitchen.Interfaces.DataAccess;
using Pos.Kitchen.Interfaces.Models;

namespace Pos.Kitchen.Models
{
    /// <summary>
    /// The orders bumped from a view, as the recall list shows them, and their recall.
    /// </summary>
    public class RecallOrderModel : IRecallOrderModel
    {
        private readonly IKitchenStateRepository _stateRepository;

        public RecallOrderModel(IKitchenStateRepository stateRepository)
        {
            _stateRepository = stateRepository;
        }

        public List<IRecallOrderItemModel> GetItemsForRecallOrderView(int viewId)
        {
            var items = new List<IRecallOrderItemModel>();
            // Rows keep the order in which the repository returns them and are numbered from 1;
            // the destination id is turned into its name here.
            foreach (var kitchenOrder in _stateRepository.GetBumpedOrdersBySentTime(viewId))
            {
                items.Add(new RecallOrderItemModel
                {
                    Index = items.Count + 1,
                    KitchenOrderId = kitchenOrder.Id,
                    OrderName = kitchenOrder.OrderName,
                    DestinationName = _stateRepository.GetDestinationName(kitchenOrder.DestinationId),
                    OpenTime = kitchenOrder.OpenTime,
                    Total = kitchenOrder.Total,
                });
            }

            return items;
        }

        public string GetViewName(int viewId)
        {
            return _stateRepository.GetKitchenViewState(viewId).KitchenViewName;
        }

        public void RecallOrder(IRecallOrderItemModel orderItem, int viewId)
        {
            // Only the row's order id and the view id reach the repository; the row's other fields
            // are for display only.
            _stateRepository.RecallOrder(viewId, orderItem.KitchenOrderId);
        }

        public void Dispose()
        {
        }
    }
}
