using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Kitchen.Interfaces.DataAccess;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Factories;
using Pos.Kitchen.Interfaces.Models;
using Pos.State.Interfaces;
using System.Collections.Generic;
using System.Windows.Media;

namespace Pos.Kitchen.Models
{
    public class OrderCardDisplayModel : ComputedBindableBase, IOrderCardDisplayModel
    {
        private Color _activeViewBorderColor;
        private int _columnCount;
        private bool _isExpediter;
        private bool _isNotifyOutofPaidSequenceOrders;
        private bool _isExpediterPrioritized;
        private bool _isSplitScreenEnabled;
        private bool _isToggleActiveViewEnabled;
        private readonly ILogger<IOrderCardDisplayModel> _logger;
        private readonly IOrderCardFactory _orderCardFactory;
        private int _primaryColumnCount;
        private int _primaryRowCount;
        private int _rowCount;
        private readonly IKitchenStateRepository _stateRepository;
        private UserInputType _userInput;
        private int _viewId;

        /// <summary>
        /// The background color of the active view border.
        /// </summary>
        public Color ActiveViewBorderColor
        {
            get => _activeViewBorderColor;
            private set => SetProperty(ref _activeViewBorderColor, value);
        }

        /// <summary>
        /// The number of columns to display.
        /// </summary>
        public int ColumnCount
        {
            get => _columnCount;
            set => SetProperty(ref _columnCount, value);
        }

        /// <summary>
        /// Whether the order card display is for an expediter.
        /// </summary>
        public bool IsExpediter
        {
            get => _isExpediter;
            set => SetProperty(ref _isExpediter, value);
        }

        /// <summary>
        /// Whether to notify of order out of paid sequence orders.
        /// </summary>
        public bool IsNotifyOutofPaidSequenceOrders
        {
            get => _isNotifyOutofPaidSequenceOrders;
            set => SetProperty(ref _isNotifyOutofPaidSequenceOrders, value);
        }

        /// <summary>
        /// Whether the expediter is prioritized.
        /// </summary>
        public bool IsExpediterPrioritized
        {
            get => _isExpediterPrioritized;
            set => SetProperty(ref _isExpediterPrioritized, value);
        }

        /// <summary>
        /// Whether the split screen buttons is enabled.
        /// </summary>
        public bool IsSplitScreenEnabled
        {
            get => _isSplitScreenEnabled;
            private set => SetProperty(ref _isSplitScreenEnabled, value);
        }

        /// <summary>
        /// Whether the toggle active buttons is enabled.
        /// </summary>
        public bool IsToggleActiveViewEnabled
        {
            get => _isToggleActiveViewEnabled;
            private set => SetProperty(ref _isToggleActiveViewEnabled, value);
        }

        /// <summary>
        /// The number of column to display when in primary split screen mode
        /// </summary>
        public int PrimaryColumnCount
        {
            get => _primaryColumnCount;
            private set => SetProperty(ref _primaryColumnCount, value);
        }

        /// <summary>
        /// The number of rows to display when in primary split screen mode; set only when this
        /// display shows the secondary view.
        /// </summary>
        public int PrimaryRowCount
        {
            get => _primaryRowCount;
            private set => SetProperty(ref _primaryRowCount, value);
        }

        /// <summary>
        /// The number of rows to display.
        /// </summary>
        public int RowCount
        {
            get => _rowCount;
            set => SetProperty(ref _rowCount, value);
        }

        /// <summary>
        /// The type of user input.
        /// </summary>
        public UserInputType UserInput
        {
            get => _userInput;
            private set => SetProperty(ref _userInput, value);
        }

        /// <summary>
        /// The view ID of the view containing the order card display.
        /// </summary>
        public int ViewId
        {
            get => _viewId;
            private set => SetProperty(ref _viewId, value);
        }

        public OrderCardDisplayModel(ILogger<IOrderCardDisplayModel> logger, IKitchenStateRepository stateRepository, IOrderCardFactory orderCardFactory)
        {
            _logger = logger;
            _stateRepository = stateRepository;
            _orderCardFactory = orderCardFactory;
        }

        /// <summary>
        /// Gets a collection of order card models.
        /// </summary>
        /// <param name="viewId">The view ID of the view containing the order card display.</param>
        /// <returns>Models of the order card models.</returns>
        public IEnumerable<IOrderCardModel> GetOrderCardModels(int viewId)
        {
            // The method is an iterator, so the repository is not queried until the result is
            // enumerated, and it is queried again on each enumeration. The flags read here are
            // their values at enumeration time, not at call time.
            IList<IKitchenOrder> kitchenOrders;
            // Priority ordering wins over paid-time ordering when both apply, and neither applies
            // unless the display is an expediter. A non-expediter view always gets the default
            // order.
            if (IsExpediterPrioritized && IsExpediter)
            {
                kitchenOrders = _stateRepository.GetDisplayedKitchenViewOrdersByPriority(viewId);
            }
            else if (IsExpediter && _stateRepository.UsePaidExpoSequence(viewId))
            {
                // The notify flag is passed through so the repository can account for orders that
                // are out of paid sequence; it only matters on this paid-time path.
                kitchenOrders = _stateRepository.GetDisplayedKitchenViewOrdersByPaidTime(viewId, IsNotifyOutofPaidSequenceOrders);
            }
            else
            {
                kitchenOrders = _stateRepository.GetDisplayedKitchenViewOrders(viewId);
            }
            
            foreach (var kitchenOrder in kitchenOrders)
            {
                // A new card model is created on every enumeration, so enumerating twice yields
                // two separate sets of models.
                yield return _orderCardFactory.CreateOrderCardModel(viewId, kitchenOrder);
            }
        }

        /// <summary>
        /// Performs tasks to update order card display view properties.
        /// </summary>
        /// <param name="isPrimary">Whether the kitchen view is in primary mode.</param>
        public void UpdateProperties(bool isPrimary)
        {
            // isPrimary chooses both which view ID is stored and which view state is read, so
            // ViewId and the counts below always describe the same view.
            ViewId = isPrimary ? _stateRepository.PrimaryKitchenViewId : _stateRepository.SecondaryKitchenViewId;
            var kitchenViewState = _stateRepository.GetKitchenViewState(isPrimary);

            ActiveViewBorderColor = _stateRepository.ActiveViewBorderColor;
            ColumnCount = kitchenViewState.OrderCardColumnCount;
            RowCount = kitchenViewState.OrderCardRowCount;
            // These flags come from the repository as a whole, while IsExpediter and the grid
            // counts come from the state of this one view.
            IsExpediterPrioritized = _stateRepository.IsExpediterPrioritized;
            IsExpediter = kitchenViewState.IsExpediter;
            IsNotifyOutofPaidSequenceOrders = _stateRepository.IsNotifyOutofPaidSequenceOrders;
            IsSplitScreenEnabled = _stateRepository.IsSplitScreenEnabled;
            IsToggleActiveViewEnabled = _stateRepository.IsToggleActiveViewEnabled;
            UserInput = _stateRepository.UserInput;

            // The primary view's grid size is copied only when this display is the secondary one.
            // On the primary display, PrimaryColumnCount and PrimaryRowCount keep their earlier
            // values, zero if never set.
            if (!isPrimary)
            {
                // This reads the primary state even though ViewId here is the secondary view, so
                // the secondary display can size itself against the primary grid.
                var primaryKitchenViewState = _stateRepository.GetKitchenViewState(true);
                PrimaryColumnCount = primaryKitchenViewState.OrderCardColumnCount;
                PrimaryRowCount = primaryKitchenViewState.OrderCardRowCount;
            }
        }
    }
}
