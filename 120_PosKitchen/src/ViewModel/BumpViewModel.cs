/*
 * Wraps the bump model: forwards order and item bumps to it, and logs any exception instead of
 * rethrowing it. It also runs one-shot auto-bump countdowns, one dispatcher timer per kitchen
 * order id. A timer is created only when the order has none and the model's countdown is positive.
 * When the timer fires, it bumps the order only if auto-bump is still enabled, then unhooks, stops
 * and removes itself. Disposal stops and unhooks every pending timer before disposing the model.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;


namespace Pos.Kitchen.ViewModel
{
    /// <inheritdoc cref="IBumpViewModel" />
    public class BumpViewModel : ComputedBindableBase, IBumpViewModel
    {
        private readonly ILogger<IBumpViewModel> _logger;
        private IBumpModel _model;

        /// <inheritdoc cref="IBumpViewModel.AutoBumpTimersByKitchenOrderId" />
        public Dictionary<int, DispatcherTimer> AutoBumpTimersByKitchenOrderId { get; private set; }

        /// <inheritdoc cref="IBumpViewModel.IsDisposed" />
        public bool IsDisposed { get; private set; }

        /// <inheritdoc />
        public bool UseAutoBump => _model.IsAutoBumpEnabled;

        /// <inheritdoc cref="IBumpViewModel.Ctor" />
        public BumpViewModel(ILogger<IBumpViewModel> logger, IBumpModel model)
        {
            _logger = logger;
            _model = model;

            AutoBumpTimersByKitchenOrderId = new Dictionary<int, DispatcherTimer>();
        }

        private void AutoBumpTimerOnTick(object sender, EventArgs e)
        {
            DispatcherTimer autoBumpTimer = (DispatcherTimer)sender;
            // The tag set in SetAutoBumpTimer carries the view id and the kitchen order id.
            var t = autoBumpTimer.Tag as Tuple<int, int>;

            var viewId = t.Item1;
            var kitchenOrderId = t.Item2;

            // UseAutoBump is read when the timer fires, so turning auto-bump off during a
            // countdown skips the bump but still removes the timer.
            if (UseAutoBump)
            {
                BumpOrder(viewId, kitchenOrderId);
            }

            // Unhooking and stopping on the first tick makes the timer one-shot.
            autoBumpTimer.Tick -= AutoBumpTimerOnTick;
            autoBumpTimer.Stop();
            AutoBumpTimersByKitchenOrderId.Remove(kitchenOrderId);
        }

        /// <inheritdoc cref="IBumpViewModel.BumpOrder(int, int)" />
        public void BumpOrder(int viewId, int kitchenOrderId)
        {
            // Bump failures are logged and swallowed, so callers and timer ticks never see an
            // exception.
            try
            {
                _model.BumpOrder(viewId, kitchenOrderId);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Failed to bump kitchen order {kitchenOrderId}");
            }
        }

        /// <inheritdoc cref="IBumpViewModel.BumpOrderItem(int, int, int)" />
        public void BumpOrderItem(int viewId, int kitchenOrderId, int orderItemId)
        {
            try
            {
                _model.BumpOrderItem(viewId, kitchenOrderId, orderItemId);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Failed to bump order item {orderItemId}");
            }
        }

        /// <inheritdoc cref="IBumpViewModel.Dispose(bool)" />
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (AutoBumpTimersByKitchenOrderId != null)
                {
                    // Every pending timer is stopped and unhooked, so no tick can bump after
                    // disposal.
                    foreach (DispatcherTimer autoBumpTimer in AutoBumpTimersByKitchenOrderId.Values)
                    {
                        autoBumpTimer.Stop();
                        autoBumpTimer.Tick -= AutoBumpTimerOnTick;
                    }

                    AutoBumpTimersByKitchenOrderId.Clear();
                    AutoBumpTimersByKitchenOrderId = null;
                }

                if (_model != null)
                {
                    _model.Dispose();
                    _model = null;
                }
            }
        }

        /// <inheritdoc cref="IBumpViewModel.Dispose()" />
        public void Dispose()
        {
            // A second call logs an error and throws ObjectDisposedException.
            if (IsDisposed)
            {
                _logger.LogError ($"BumpViewModel object has called disposed multiple times");
                throw new ObjectDisposedException(nameof(BumpViewModel));
            }

            Dispose(true);
            IsDisposed = true;
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc cref="IBumpViewModel.SetAutoBumpTimer(int,int)" />
        public void SetAutoBumpTimer(int viewId, int kitchenOrderId)
        {
            // A repeat call for an order that already has a pending timer does nothing and does
            // not restart its countdown; a countdown of zero or less creates no timer. E.g. 30
            // seconds fires once after 30 s.
            if (!AutoBumpTimersByKitchenOrderId.ContainsKey(kitchenOrderId) && _model.AutoBumpCountdownSeconds > 0)
            {
                var autoBumpTimer = new DispatcherTimer
                {
                    Interval = TimeSpan.FromSeconds(_model.AutoBumpCountdownSeconds),
                    Tag = new Tuple<int, int>(viewId, kitchenOrderId)
                };
                autoBumpTimer.Tick += AutoBumpTimerOnTick;
                AutoBumpTimersByKitchenOrderId[kitchenOrderId] = autoBumpTimer;
                autoBumpTimer.Start();
            }
        }

        /// <inheritdoc cref="IBumpViewModel.UpdateProperties(int)" />
        public void UpdateProperties(int viewId)
        {
            _model.UpdateProperties(viewId);
        }
    }
}
