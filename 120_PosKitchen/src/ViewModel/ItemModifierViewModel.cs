/*
 * Holds the display values of one item modifier for binding. Initialize copies the background and
 * foreground colors, description, and font name and size from an IItemModifierModel. The setters
 * are private, so Initialize is the only way to change them, and change notification goes through
 * SetProperty.
 */
namespace Pos.Kitchen.ViewModel
{
    using System.Windows.Media;
    using Common.Mvvm.Base;
    using Interfaces.Models;
    using Interfaces.ViewModels;
    using JetBrains.Annotations;
    using Microsoft.Extensions.Logging;

    public class ItemModifierViewModel : ComputedBindableBase, IItemModifierViewModel
    {
        private Color _backgroundColor;

        private string _description;

        private Color _foregroundColor;

        private readonly ILogger<IItemModifierViewModel> _logger;

        private string _orderItemFontName;

        private double _orderItemFontSize;

        public Color BackgroundColor
        {
            get => _backgroundColor;
            private set => SetProperty(ref _backgroundColor, value);
        }

        public string Description
        {
            get => _description;
            private set => SetProperty(ref _description, value);
        }

        public Color ForegroundColor
        {
            get => _foregroundColor;
            private set => SetProperty(ref _foregroundColor, value);
        }

        public string OrderItemFontName
        {
            get => _orderItemFontName;
            private set => SetProperty(ref _orderItemFontName, value);
        }

        public double OrderItemFontSize
        {
            get => _orderItemFontSize;
            private set => SetProperty(ref _orderItemFontSize, value);
        }

        public ItemModifierViewModel(ILogger<IItemModifierViewModel> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// model must be non-null. Values are copied, not subscribed to, so later changes in the
        /// model are not seen until Initialize runs again.
        /// </summary>
        public void Initialize(IItemModifierModel model)
        {
            BackgroundColor = model.BackgroundColor;
            Description = model.Description;
            ForegroundColor = model.ForegroundColor;
            OrderItemFontName = model.OrderItemFontName;
            OrderItemFontSize = model.OrderItemFontSize;

            // Runs after Description is set, so the message names the modifier.
            _logger.LogDebug($"Kitchen - ItemModifierViewModel: {Description} has been initialized.");
        }
    }
}
