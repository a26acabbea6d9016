/*
 * Checks that BumpViewModel passes manual order and item bumps to its model. It also checks that,
 * when the model enables auto-bump for a view, an order is bumped once after the countdown even
 * though its timer is set twice. The test pumps a nested dispatcher frame so dispatcher timers can
 * fire, and it ends once the third bump is recorded or ten seconds pass.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using System.ComponentModel;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;
using Pos.Kitchen.ViewModel;
using Xunit;

namespace Enterprise.Tests.Kitchen
{
    /// <summary>
    /// The kitchen screen's bumps: an order and an item bumped on a view, and an order auto-bumped
    /// (once) when its view's countdown runs out, reach the kitchen state.
    /// </summary>
    public class BumpViewModelTests
    {
        /// <summary>
        /// The kitchen state behind the view (its repository names WPF colours, which Mono lacks):
        /// view 6 auto-bumps after a second; bumps are recorded.
        /// </summary>
        private class KitchenState : IBumpModel
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public List<string> Bumps { get; } = new List<string>();

            public int AutoBumpCountdownSeconds { get; set; }

            public bool IsAutoBumpEnabled { get; set; }

            public void BumpOrder(int viewId, int kitchenOrderId) => Bumps.Add($"order {kitchenOrderId} on view {viewId}");

            public void BumpOrderItem(int viewId, int kitchenOrderId, int orderItemId) => Bumps.Add($"item {orderItemId} of order {kitchenOrderId} on view {viewId}");

            /// <summary>
            /// The PropertyChanged raise for IsAutoBumpEnabled is how the view model learns the new
            /// value, which UseAutoBump reflects after UpdateProperties(6).
            /// </summary>
            public void UpdateProperties(int viewId)
            {
                IsAutoBumpEnabled = viewId == 6;
                AutoBumpCountdownSeconds = 1;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsAutoBumpEnabled)));
            }

            public void Dispose()
            {
            }
        }

        [Fact]
        public void OrderAndItemAreBumpedAndTheOrderAutoBumpsWhenItsCountdownEnds()
        {
            var state = new KitchenState();
            var viewModel = new BumpViewModel(NullLogger<IBumpViewModel>.Instance, state);
            viewModel.UpdateProperties(6);
            Assert.True(viewModel.UseAutoBump);

            viewModel.BumpOrder(6, 31);
            viewModel.BumpOrderItem(6, 32, 4);
            Assert.Equal(new[] { "order 31 on view 6", "item 4 of order 32 on view 6" }, state.Bumps);

            viewModel.SetAutoBumpTimer(6, 33);
            // Setting the timer a second time for the same order must not lead to a second bump.
            viewModel.SetAutoBumpTimer(6, 33);
            var frame = new DispatcherFrame();
            var giveUp = new DispatcherTimer { Interval = TimeSpan.FromSeconds(10) };
            giveUp.Tick += (s, e) => frame.Continue = false;
            giveUp.Start();
            var watch = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };
            // Ends the pumping once a third bump is recorded; otherwise the give-up timer ends the
            // frame after ten seconds.
            watch.Tick += (s, e) => frame.Continue = state.Bumps.Count < 3;
            watch.Start();
            Dispatcher.PushFrame(frame);
            watch.Stop();
            giveUp.Stop();

            // Exactly one bump follows the two manual ones, and no timer is left behind for the
            // order.
            Assert.Equal("order 33 on view 6", Assert.Single(state.Bumps.GetRange(2, state.Bumps.Count - 2)));
            Assert.Empty(viewModel.AutoBumpTimersByKitchenOrderId);
        }
    }
}
