/*
 * Presents one kitchen order as a card. Initialize copies the order model's colours, fonts, labels
 * and flags once and builds a row view model for each row the model returns. The owning display
 * writes BumpNumberText, OrderTimeText and PageIndices afterwards, so only those and the row
 * collection change while the card is shown. Dispose releases the rows and the order model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using Pos.Common.Mvvm.Base;
using Pos.Kitchen.Interfaces.Factories;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;

namespace Pos.Kitchen.ViewModel
{
    /// <inheritdoc cref="IOrderCardViewModel" />
    public class OrderCardViewModel : ComputedBindableBase, IOrderCardViewModel
    {
        private readonly IOrderCardFactory _orderCardFactory;
        /// <summary>
        /// Set by the display from the page shown; empty when the card is not on that page.
        /// </summary>
        private string _bumpNumberText;
        /// <summary>
        /// Kept only so it can be disposed; null after Dispose.
        /// </summary>
        private IOrderCardModel _model;
        private ObservableCollection<IOrderCardRowViewModel> _orderCardRows = new ObservableCollection<IOrderCardRowViewModel>();
        private string _orderTimeText;

        public OrderCardViewModel(IOrderCardFactory orderCardFactory)
        {
            _orderCardFactory = orderCardFactory;
        }

        /// <summary>
        /// These values are copied in Initialize and raise no change notification, so they hold the
        /// order's state as of that call.
        /// </summary>
        public Color BackgroundColor { get; private set; }
        public Color BorderColor { get; private set; }
        public Color BumpNumberColor { get; private set; }
        public string BumpNumberFontName { get; private set; }
        public double BumpNumberOpacity { get; private set; }
        public string BumpNumberText { get => _bumpNumberText; set => SetProperty(ref _bumpNumberText, value); }
        public string DestinationFontName { get; private set; }
        public double DestinationFontSize { get; private set; }
        public Color DestinationForegroundColor { get; private set; }
        public string DestinationName { get; private set; }
        public string FooterText { get; private set; }
        public bool IsDoubleSpacedRows { get; private set; }
        public bool IsRecalled { get; private set; }
        public int KitchenOrderId { get; private set; }
        public ObservableCollection<IOrderCardRowViewModel> OrderCardRows { get => _orderCardRows; set => SetProperty(ref _orderCardRows, value); }
        public List<IOrderFormatModel> OrderFormatModels { get; private set; }
        public string OrderItemFontFamily { get; private set; }
        public double OrderItemFontSize { get; private set; }
        public string OrderTimeText { get => _orderTimeText; set => SetProperty(ref _orderTimeText, value); }
        public string OrderTitle { get; private set; }
        public bool HasSequenceLeftArrow { get; private set; }
        public bool OutOfSequence { get; private set; }
        /// <summary>
        /// Filled from outside this class with the 1-based pages the card occupies; while it is
        /// empty, the display treats the card as not laid out.
        /// </summary>
        public ObservableCollection<int> PageIndices { get; } = new ObservableCollection<int>();
        public string PickupTimeText { get; private set; }
        public Color RecallBorderColor { get; private set; }
        /// <summary>
        /// DateTime.MinValue means no sent time, and the display then leaves OrderTimeText
        /// unchanged.
        /// </summary>
        public DateTime SentTime { get; private set; }
        public bool ShowDestinationLabel { get; private set; }
        public bool ShowFooter { get; private set; }
        public bool ShowLoyaltyIcon { get; private set; }
        public bool ShowPaidIcon { get; private set; }
        public bool ShowPickupTime { get; private set; }
        public Color UnsentItemColor { get; private set; }

        public void Initialize(IOrderCardModel model)
        {
            _model = model;
            BackgroundColor = model.BackgroundColor;
            // A recalled order uses the recall border colour in place of its normal one;
            // RecallBorderColor keeps that colour as well.
            BorderColor = model.IsRecalled ? model.RecallBorderColor : model.BorderColor;
            BumpNumberColor = model.BumpNumberColor;
            BumpNumberFontName = model.BumpNumberFontName;
            BumpNumberOpacity = model.BumpNumberOpacity;
            DestinationFontName = model.DestinationFontName;
            DestinationFontSize = model.DestinationFontSize;
            DestinationForegroundColor = model.DestinationForegroundColor;
            DestinationName = model.DestinationName;
            FooterText = model.FooterText;
            // The footer is hidden when its text is null or empty.
            ShowFooter = !string.IsNullOrEmpty(model.FooterText);
            IsDoubleSpacedRows = model.IsDoubleSpacedRows;
            IsRecalled = model.IsRecalled;
            KitchenOrderId = model.KitchenOrderId;
            OrderFormatModels = model.OrderFormatModels;
            OrderItemFontFamily = model.OrderItemFontName;
            OrderItemFontSize = model.OrderItemFontSize;
            OrderTitle = model.OrderTitle;
            HasSequenceLeftArrow = model.HasSequenceLeftArrow;
            OutOfSequence = model.OutOfSequence;
            PickupTimeText = model.PickupTimeText;
            RecallBorderColor = model.RecallBorderColor;
            SentTime = model.SentTime;
            ShowDestinationLabel = model.ShowDestinationLabel;
            ShowLoyaltyIcon = model.ShowLoyaltyIcon;
            ShowPaidIcon = model.ShowPaidIcon;
            ShowPickupTime = model.ShowPickupTime;
            UnsentItemColor = model.UnsentItemColor;
            // Rows are built last, through the factory, from the model's
            // GetUpdatedOrderCardRowModels, and the collection is replaced as a whole.
            OrderCardRows = new ObservableCollection<IOrderCardRowViewModel>(
                model.GetUpdatedOrderCardRowModels().Select(_orderCardFactory.CreateOrderCardRowViewModel));
        }

        public void Dispose()
        {
            // Rows already disposed are skipped, so this loop disposes each row only once.
            foreach (var row in OrderCardRows.Where(x => !x.IsDisposed))
            {
                row.Dispose();
            }

            // Clearing the field makes a second Dispose skip the model.
            _model?.Dispose();
            _model = null;
        }
    }
}
