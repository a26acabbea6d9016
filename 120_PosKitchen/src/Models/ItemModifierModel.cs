using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Kitchen.Interfaces.DataAccess;
using Pos.Kitchen.Interfaces.Models;
using System.Windows.Media;

namespace Pos.Kitchen.Models
{
    /// <summary>
    /// Display values are copied from the kitchen view state once, in Initialize; later changes to
    /// that state are not picked up until Initialize is called again.
    /// </summary>
    public class ItemModifierModel : ComputedBindableBase, IItemModifierModel
    {
        private Color _backgroundColor;
        private string _description;
        private Color _editedColor;
        private Color _editingColor;
        private Color _foregroundColor;
        private readonly ILogger<IItemModifierModel> _logger;
        private Color _modifierColor;
        private string _orderItemFontName;
        private double _orderItemFontSize;
        private readonly IKitchenStateRepository _stateRepository;

        /// <summary>
        /// The background color of the display.
        /// </summary>
        public Color BackgroundColor
        {
            get => _backgroundColor;
            private set => SetProperty(ref _backgroundColor, value);
        }

        /// <summary>
        /// The description of the modifier.
        /// </summary>
        public string Description
        {
            get => _description;
            private set => SetProperty(ref _description, value);
        }

        /// <summary>
        /// The foreground color of the display.
        /// </summary>
        public Color ForegroundColor
        {
            get => _foregroundColor;
            private set => SetProperty(ref _foregroundColor, value);
        }

        /// <summary>
        /// The name of the order item font.
        /// </summary>
        public string OrderItemFontName
        {
            get => _orderItemFontName;
            private set => SetProperty(ref _orderItemFontName, value);
        }

        /// <summary>
        /// The size of the order item font.
        /// </summary>
        public double OrderItemFontSize
        {
            get => _orderItemFontSize;
            private set => SetProperty(ref _orderItemFontSize, value);
        }

        public ItemModifierModel(ILogger<IItemModifierModel> logger, IKitchenStateRepository stateRepository)
        {
            _logger = logger;
            _stateRepository = stateRepository;
        }

        /// <summary>
        /// Gets the color of the modifier row.
        /// </summary>
        /// <returns>The selected color.</returns>
        private Color GetModifierForegroundColor(bool isEditing, bool wasEdited)
        {
            // Editing takes precedence over edited, so an item that is both being edited and was
            // edited gets the editing color; swapping these checks would change which color wins.
            if (isEditing)
            {
                return _editingColor;
            }

            if (wasEdited)
            {
                return _editedColor;
            }

            // Neither flag set falls back to the view's plain modifier color.
            return _modifierColor;
        }

        /// <summary>
        /// Initializes the item modifier model.
        /// </summary>
        /// <param name="viewId">The view ID of the view containing the order card display.</param>
        /// <param name="backgroundColor">The background color of the display.</param>
        /// <param name="name">The description of the modifier.</param>
        /// <param name="isEditing">Whether the order item is being edited.</param>
        /// <param name="wasEdited">Whether the order item has been edited.</param>
        public void Initialize(int viewId, Color backgroundColor, string name, bool isEditing, bool wasEdited)
        {
            Description = name;
            BackgroundColor = backgroundColor;

            // The colors are read from the view state before ForegroundColor is computed below,
            // since GetModifierForegroundColor returns whichever colors these fields hold at that
            // moment.
            var kitchenViewState = _stateRepository.GetKitchenViewState(viewId);
            _editedColor = kitchenViewState.EditedOrderItemColor;
            _editingColor = kitchenViewState.EditingOrderItemColor;
            _modifierColor = kitchenViewState.ModifierOrderItemColor;
            OrderItemFontName = kitchenViewState.OrderItemFontName;
            OrderItemFontSize = kitchenViewState.OrderItemFontSize;
            // This runs after the three color fields are assigned; moving it earlier would select
            // from colors still unset or left from a previous view.
            ForegroundColor = GetModifierForegroundColor(isEditing, wasEdited);

            _logger.LogDebug($"Kitchen - ItemModifierModel: {Description} has been initialized.");
        }
    }
}
