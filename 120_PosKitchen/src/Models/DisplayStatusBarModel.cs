/*
 * Supplies the display-wide status bar with the terminal name, split-screen flag and application
 * version, and, in single-screen mode, the primary view's average bump time and load-balancing
 * override. UpdateProperties pulls these from the kitchen state repository held by the base class,
 * and the setters declared here raise change notification through SetProperty for bound views.
 */
using System.ComponentModel;
using System.Reflection;
using Microsoft.Extensions.Logging;
using Pos.Kitchen.Interfaces.DataAccess;
using Pos.Kitchen.Interfaces.Models;

namespace Pos.Kitchen.Models
{
    public class DisplayStatusBarModel : StatusBarModel, IDisplayStatusBarModel
    {
#region Fields

        private string _displayName;
        private bool _isSplitScreenEnabled;
        private ILogger<IDisplayStatusBarModel> _logger;
        private string _versionText;

#endregion

#region Properties

        /// <summary>
        /// State display name
        /// </summary>
        public string DisplayName
        {
            get { return _displayName; }
            private set
            {
                SetProperty(ref _displayName, value);
            }
        }

        public bool IsSplitScreenEnabled
        {
            get { return _isSplitScreenEnabled; }
            private set { SetProperty(ref _isSplitScreenEnabled, value); }
        }

        public string VersionText
        {
            get { return _versionText; }
            private set { SetProperty(ref _versionText, value); }
        }

#endregion

        public DisplayStatusBarModel(ILogger<IDisplayStatusBarModel> logger, IKitchenStateRepository stateRepository)
            : base(stateRepository)
        {
            _logger = logger;
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            VersionText = $"Version {version.Major}.{version.Minor}.{version.Build}";
        }

#region Public methods

        public void UpdateProperties()
        {
            IsSplitScreenEnabled = StateRepository.IsSplitScreenEnabled;
            DisplayName = StateRepository.TerminalName;
            // In split-screen mode the bump-time and load-balancing fields are not touched here
            // and keep whatever values they last had.
            if (!IsSplitScreenEnabled)
            {
                IKitchenViewState kitchenViewState = StateRepository.PrimaryKitchenViewState;

                ShowAverageBumpTime = kitchenViewState.ShowAverageBumpTime;
                IsLoadBalancingEnabled = kitchenViewState.IsLoadBalancingEnabled;

                // The text is refreshed only while it is shown; when hidden, the previous text
                // stays in place.
                if (ShowAverageBumpTime)
                {
                    AverageBumpTimeText = kitchenViewState.GetAverageBumpTimeText();
                }

                // Likewise, the override name is only read while load balancing is enabled.
                if (IsLoadBalancingEnabled)
                {
                    LoadBalancingOverrideName = kitchenViewState.GetLoadBalanceOverrideName();
                }
            }
        }

#endregion
    }
}
