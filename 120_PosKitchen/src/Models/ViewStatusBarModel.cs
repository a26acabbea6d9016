/*
 * Fills the status bar of the primary or secondary view. The name, bump time and load balancing
 * come from that view's state; the orientation and the active-view toggle are terminal-wide
 * settings.
 */
using Pos.Kitchen.Interfaces.DataAccess;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Models;

namespace Pos.Kitchen.Models
{
    /// <summary>
    /// The status bar of one kitchen view (primary or secondary): its name, orientation, and the
    /// view's bump time and load balancing.
    /// </summary>
    public class ViewStatusBarModel : StatusBarModel, IViewStatusBarModel
    {
        private bool _isToggleActiveViewEnabled;
        private string _viewName;
        private ViewOrientationType _viewOrientation;

        public ViewStatusBarModel(IKitchenStateRepository stateRepository)
            : base(stateRepository)
        {
        }

        public bool IsToggleActiveViewEnabled
        {
            get { return _isToggleActiveViewEnabled; }
            private set { SetProperty(ref _isToggleActiveViewEnabled, value); }
        }

        public string ViewName
        {
            get { return _viewName; }
            private set { SetProperty(ref _viewName, value); }
        }

        public ViewOrientationType ViewOrientation
        {
            get { return _viewOrientation; }
            private set { SetProperty(ref _viewOrientation, value); }
        }

        public void UpdateProperties(bool isPrimary)
        {
            // isPrimary picks the view state. The orientation and toggle flag are terminal-wide
            // and are the same for both bars.
            IKitchenViewState kitchenViewState = StateRepository.GetKitchenViewState(isPrimary);

            ViewName = kitchenViewState.KitchenViewName;
            ViewOrientation = StateRepository.ViewOrientation;
            IsToggleActiveViewEnabled = StateRepository.IsToggleActiveViewEnabled;
            ShowAverageBumpTime = kitchenViewState.ShowAverageBumpTime;
            IsLoadBalancingEnabled = kitchenViewState.IsLoadBalancingEnabled;

            // Each text is read only while its flag is on. When a flag is off, the text keeps
            // whatever it last held and only the flag changes. For example, after load balancing
            // is switched off, LoadBalancingOverrideName still holds the earlier name while
            // IsLoadBalancingEnabled is false.
            if (ShowAverageBumpTime)
            {
                AverageBumpTimeText = kitchenViewState.GetAverageBumpTimeText();
            }

            if (IsLoadBalancingEnabled)
            {
                LoadBalancingOverrideName = kitchenViewState.GetLoadBalanceOverrideName();
            }
        }
    }
}
