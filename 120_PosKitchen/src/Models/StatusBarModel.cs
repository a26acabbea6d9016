/*
 * Base for the status bar models. It holds the bump time and load-balancing values that both kinds
 * of bar bind to, and it shares the kitchen state repository with the subclasses that fill those
 * values.
 */
using Pos.Common.Mvvm.Base;
using Pos.Kitchen.Interfaces.DataAccess;
using Pos.Kitchen.Interfaces.Models;

namespace Pos.Kitchen.Models
{
    /// <summary>
    /// What the display's status bar and each view's status bar both show: the average bump time
    /// and the load-balancing override, read from the kitchen state.
    /// </summary>
    public abstract class StatusBarModel : ComputedBindableBase, IStatusBarModel
    {
        private string _averageBumpTimeText;
        private bool _isLoadBalancingEnabled;
        private string _loadBalancingOverrideName;
        private bool _showAverageBumpTime;

        protected StatusBarModel(IKitchenStateRepository stateRepository)
        {
            StateRepository = stateRepository;
        }

        public string AverageBumpTimeText
        {
            get { return _averageBumpTimeText; }
            // The setters are protected so that only subclasses change these values, and each one
            // goes through SetProperty so bindings see the change.
            protected set { SetProperty(ref _averageBumpTimeText, value); }
        }

        public bool IsLoadBalancingEnabled
        {
            get { return _isLoadBalancingEnabled; }
            protected set { SetProperty(ref _isLoadBalancingEnabled, value); }
        }

        public string LoadBalancingOverrideName
        {
            get { return _loadBalancingOverrideName; }
            protected set { SetProperty(ref _loadBalancingOverrideName, value); }
        }

        public bool ShowAverageBumpTime
        {
            get { return _showAverageBumpTime; }
            protected set { SetProperty(ref _showAverageBumpTime, value); }
        }

        /// <summary>
        /// Set once in the constructor; subclasses read all kitchen state through it.
        /// </summary>
        protected IKitchenStateRepository StateRepository { get; }
    }
}
