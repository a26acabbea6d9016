/*
 * Walks the recall flow from the bump bar. The Recall command shows the recall list for the bar's
 * view, the selection moves by scrolling and by row number, and recalling sends the picked order
 * to the model and returns the bar to the order view. One KitchenState object serves as every
 * model the view models need, so all of them see view 6, its name and its two bumped orders.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;
using Pos.Kitchen.Models;
using Pos.Kitchen.ViewModel;
using Xunit;

namespace Enterprise.Tests.Kitchen
{
    /// <summary>
    /// The kitchen's recall: the bump bar's Recall opens the list of the orders bumped from its
    /// view; the row picked (by number or scrolling) is recalled onto that view and the list closes.
    /// </summary>
    public class RecallOrderViewModelTests
    {
        /// <summary>
        /// The kitchen state behind view 6, "Grill" (its repository names WPF colours, which Mono
        /// lacks): orders 31 and 35 were bumped from it; recalls are recorded.
        /// </summary>
        private sealed class KitchenState : IBumpBarModel, IBumpModel, IRecallOrderModel, ISummaryDisplayModel
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public List<string> Recalls { get; } = new List<string>();
            /// <summary>
            /// Features the recall flow does not use are turned off, so the view models take their
            /// plain paths.
            /// </summary>
            public bool IsFireEnabled => false;
            public bool IsItemModeEnabled => false;
            public bool IsSplitScreenEnabled => false;
            public int OrderCardCellCount => 4;
            public int ViewId => 6;
            public ViewOrientationType ViewOrientation => ViewOrientationType.Horizontal;
            public int AutoBumpCountdownSeconds { get; set; }
            public bool IsAutoBumpEnabled { get; set; }
            public bool IsTouchScreenEnabled => false;
            public string OrderItemFontName => "Arial";
            public double OrderItemFontSize => 18;
            public List<ISummaryItemModel> SummaryItemModels { get; } = new List<ISummaryItemModel>();

            /// <summary>
            /// Only view 6 has bumped orders; each item's Index is its row number in the list.
            /// </summary>
            public List<IRecallOrderItemModel> GetItemsForRecallOrderView(int viewId) => viewId != 6 ? new List<IRecallOrderItemModel>() : new List<IRecallOrderItemModel>
            {
                new RecallOrderItemModel { Index = 1, KitchenOrderId = 31, OrderName = "Table 4" },
                new RecallOrderItemModel { Index = 2, KitchenOrderId = 35, OrderName = "Drive 2" },
            };

            /// <summary>
            /// Supplies the view name that appears in the recall list's title.
            /// </summary>
            public string GetViewName(int viewId) => viewId == 6 ? "Grill" : null;
            public void RecallOrder(IRecallOrderItemModel orderItem, int viewId) => Recalls.Add($"order {orderItem.KitchenOrderId} on view {viewId}");
            /// <summary>
            /// Members the recall flow must not reach throw, so an unexpected fire, bump or
            /// last-order recall fails the test.
            /// </summary>
            public void FireItem(int kitchenOrderId, int orderItemId) => throw new InvalidOperationException();
            public void RecallLastOrder() => throw new InvalidOperationException();
            public void RecallLastOrderItem() => throw new InvalidOperationException();
            public void BumpOrder(int viewId, int kitchenOrderId) => throw new InvalidOperationException();
            public void BumpOrderItem(int viewId, int kitchenOrderId, int orderItemId) => throw new InvalidOperationException();
            public void UpdateProperties(bool isPrimary) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ViewId)));
            public void UpdateProperties(int viewId) => IsAutoBumpEnabled = false;
            public void UpdateProperties() { }
            public void Update() { }
            public void Dispose() { }
        }

        [Fact]
        public void TheBumpBarsRecallListsTheViewsBumpedOrdersAndRecallsThePickedOne()
        {
            var state = new KitchenState();
            var recall = new RecallOrderViewModel(NullLogger<IRecallOrderViewModel>.Instance, state);
            // The bump bar receives the recall view model, which its Recall command opens.
            var bumpBar = new BumpBarViewModel(NullLogger<IBumpBarViewModel>.Instance, state,
                new SummaryDisplayViewModel(NullLogger<ISummaryDisplayViewModel>.Instance, state), recall);
            bumpBar.Initialize(true);
            bumpBar.UpdateProperties(new BumpViewModel(NullLogger<IBumpViewModel>.Instance, state));

            // Opening the recall list selects the first row, order 31.
            bumpBar.RecallCommand.Execute(null);
            Assert.True(recall.Show);
            Assert.Equal(DisplayViewType.RecallOrderView, bumpBar.DisplayingViewType);
            Assert.Equal("Recall Order - Grill", recall.Title);
            Assert.Equal(new[] { 31, 35 }, recall.RecallOrderItemModels.Select(x => x.KitchenOrderId));
            Assert.Equal(31, recall.SelectedOrder.KitchenOrderId);

            // Two scrolls down from 31 end on 35: the first moves to the second and last row, and
            // the second leaves the selection there instead of wrapping.
            recall.ScrollDownCommand.Execute(null);
            recall.ScrollDownCommand.Execute(null);
            Assert.Equal(35, recall.SelectedOrder.KitchenOrderId);
            // Row 1 selects order 31; no item has index 3, so that call leaves the selection on
            // 31.
            recall.SelectRow(1);
            recall.SelectRow(3);
            Assert.Equal(31, recall.SelectedOrder.KitchenOrderId);

            // Recalling passes the selected order and the bar's view to the model, then hides the
            // list and switches the bar back to the order view.
            recall.RecallCommand.Execute(null);
            Assert.Equal(new[] { "order 31 on view 6" }, state.Recalls);
            Assert.False(recall.Show);
            Assert.Equal(DisplayViewType.OrderView, bumpBar.DisplayingViewType);
        }
    }
}
