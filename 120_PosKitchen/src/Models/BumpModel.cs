/*
 * Forwards order and item bumps to the kitchen state repository and exposes two bindable auto-bump
 * settings for a view. Those settings keep their values until UpdateProperties copies them from
 * the state of the given view, so they change only when it is called.
 */
using Pos.Common.Mvvm.Base;
using Pos.Kitchen.Interfaces.DataAccess;
using Pos.Kitchen.Interfaces.Models;

namespace Pos.Kitchen.Models
{
    /// <summary>
    /// Bumps a kitchen view's orders and items through the kitchen state, and holds the view's
    /// auto-bump setting and countdown, read from its view state.
    /// </summary>
    public class BumpModel : ComputedBindableBase, IBumpModel
    {
        private readonly IKitchenStateRepository _stateRepository;
        private int _autoBumpCountdownSeconds;
        private bool _isAutoBumpEnabled;

        /// <summary>
        /// The repository is the only dependency, and both bumps and settings go through it.
        /// </summary>
        public BumpModel(IKitchenStateRepository stateRepository)
        {
            _stateRepository = stateRepository;
        }

        public int AutoBumpCountdownSeconds
        {
            get { return _autoBumpCountdownSeconds; }
            set { SetProperty(ref _autoBumpCountdownSeconds, value); }
        }

        public bool IsAutoBumpEnabled
        {
            get { return _isAutoBumpEnabled; }
            set { SetProperty(ref _isAutoBumpEnabled, value); }
        }

        public void BumpOrder(int viewId, int kitchenOrderId)
        {
            _stateRepository.BumpOrder(viewId, kitchenOrderId);
        }

        public void BumpOrderItem(int viewId, int kitchenOrderId, int orderItemId)
        {
            _stateRepository.BumpOrderItem(viewId, kitchenOrderId, orderItemId);
        }

        /// <summary>
        /// Each call resets the countdown to the full interval, for example 30 for a 30-second
        /// interval, discarding any countdown already in progress. A view state that was never
        /// initialized yields false and 0.
        /// </summary>
        public void UpdateProperties(int viewId)
        {
            IKitchenViewState viewState = _stateRepository.GetKitchenViewState(viewId);
            IsAutoBumpEnabled = viewState.IsAutoBumpEnabled;
            AutoBumpCountdownSeconds = viewState.AutoBumpTimeIntervalInSeconds;
        }

        public void Dispose()
        {
        }
    }
}
