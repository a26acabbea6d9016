/*
 * Wraps one button model for binding. Initialize stores the model, copies its starting text,
 * colors, size and sticky flag into settable properties, and initializes the tool tip view model
 * with the button's action. Layout and identity properties read the model directly, so they throw
 * until Initialize has run. Display states are set from outside afterwards, and several read-only
 * properties follow them through PropertySource. A click sets the sticky selection and hands the
 * model's PanelButton to ParentClickHandler.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Attributes;
using Pos.Common.Mvvm.Base;
using Pos.Common.Mvvm.Commands;
using Pos.Windows.CustomControls.Constants;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.Enums;
using Pos.Windows.Interfaces.Models;
using Pos.Windows.Interfaces.ViewModels;

namespace Pos.Register.ViewModels
{
    /// <summary>
    /// One user defined button as its UserDefinedButtonControl shows it: the layout, look and
    /// behavior of its button model, the states the screens set on it (sticky selection, price,
    /// quantities, indicators), and the click command, which by default hands the button to its
    /// ParentClickHandler; a screen that handles its buttons itself replaces it.
    /// </summary>
    public class UserDefinedButtonViewModel : ComputedBindableBase, IUserDefinedButtonViewModel
    {
        #region Fields

        /// <summary>
        /// Starts at int.MaxValue, so no available quantity is shown until a screen sets a counted
        /// stock.
        /// </summary>
        private int _availableQuantity = int.MaxValue;
        private IButtonToolTipViewModel _buttonToolTipViewModel;
        private DelegateCommand _clickCommand;
        private string _contentText;
        private Color _foregroundColor;
        private double _height;
        /// <summary>
        /// Buttons start enabled, and ClickCommandExecuted ignores clicks while this is false.
        /// </summary>
        private bool _isButtonEnabled = true;
        private bool _isDisposed;
        private bool _isItemUnavailable;
        private bool _isPressed;
        private bool _isSticky;
        private bool _isStickySelected;
        private readonly ILogger<IUserDefinedButtonViewModel> _logger;
        private IUserDefinedButtonModel _model;
        private byte _modifierWeight;
        private int _orderQuantity;
        private string _priceText;
        private decimal _priceValue;
        private bool _showConversationalNotApplicableImage;
        private bool _showIncludedModifierSelectedImage;
        private bool _showNoQuantityAvailableImage;
        private bool _showPrice;
        private double _width;

        #endregion

        #region Properties

        /// <summary>
        /// Properties that read _model directly throw NullReferenceException if they are read
        /// before Initialize.
        /// </summary>
        public string ActionParameters => _model.ActionParameters;

        public ButtonBehaviorParameters ActionParametersModel => _model.ActionParametersModel;

        public ButtonBehavior ActionType => _model.ActionType;

        /// <summary>
        /// int.MaxValue stands for a stock that is not counted, and is not shown.
        /// </summary>
        public int AvailableQuantity
        {
            get => _availableQuantity;
            set => SetProperty(ref _availableQuantity, value);
        }

        [PropertySource(nameof(AvailableQuantity))]
        public string AvailableQuantityText => AvailableQuantity.ToString();

        public IButtonToolTipViewModel ButtonToolTipViewModel
        {
            get => _buttonToolTipViewModel;
            set => SetProperty(ref _buttonToolTipViewModel, value);
        }

        public UserDefinedButtonType ButtonType => _model.ButtonType;

        /// <summary>
        /// The command is created on first read and then reused, so handlers bound to it stay
        /// attached.
        /// </summary>
        public DelegateCommand ClickCommand => _clickCommand ?? (_clickCommand = new DelegateCommand(ClickCommandExecuted));

        public string ContentText
        {
            get => _contentText;
            private set => SetProperty(ref _contentText, value);
        }

        /// <summary>
        /// A new uniform CornerRadius is built on each read from the model's single value.
        /// </summary>
        public CornerRadius CornerRadius => new CornerRadius(CornerRadiusValue);

        public double CornerRadiusValue => _model.CornerRadiusValue;

        public IFontModel FontModel => _model.FontModel;

        public Color ForegroundColor
        {
            get => _foregroundColor;
            set => SetProperty(ref _foregroundColor, value);
        }

        public int GroupId => _model.GroupId;

        public double Height
        {
            get => _height;
            set => SetProperty(ref _height, value);
        }

        public int Id => _model.Id;

        public BitmapSource ImageDownBitmap => _model.ImageDownBitmap;

        /// <summary>
        /// The indicator the screens turned on: the included modifier's check mark, the not
        /// applicable sign of conversational ordering, or the sign of an item sold out.
        /// </summary>
        [PropertySource(nameof(ShowIncludedModifierSelectedImage), nameof(ShowConversationalNotApplicableImage), nameof(ShowNoQuantityAvailableImage))]
        public string ImageSource => ShowIncludedModifierSelectedImage ? UserDefinedControlConstants.CheckMarkImageSource
            : ShowConversationalNotApplicableImage ? UserDefinedControlConstants.NotConvoImageSource
            : ShowNoQuantityAvailableImage ? UserDefinedControlConstants.NotSignImageSource
            : null;

        public BitmapSource ImageUpBitmap => _model.ImageUpBitmap;

        public bool IsButtonEnabled
        {
            get => _isButtonEnabled;
            set => SetProperty(ref _isButtonEnabled, value);
        }

        public bool IsItemUnavailable
        {
            get => _isItemUnavailable;
            set => SetProperty(ref _isItemUnavailable, value);
        }

        public bool IsPressed
        {
            get => _isPressed;
            set => SetProperty(ref _isPressed, value);
        }

        public bool IsSticky
        {
            get => _isSticky;
            set => SetProperty(ref _isSticky, value);
        }

        public bool IsStickySelected
        {
            get => _isStickySelected;
            set => SetProperty(ref _isStickySelected, value);
        }

        public int LeftPosition => _model.LeftPosition;

        public byte ModifierWeight
        {
            get => _modifierWeight;
            set => SetProperty(ref _modifierWeight, value);
        }

        public int OrderQuantity
        {
            get => _orderQuantity;
            set => SetProperty(ref _orderQuantity, value);
        }

        [PropertySource(nameof(OrderQuantity))]
        public string OrderQuantityText => OrderQuantity.ToString();

        /// <summary>
        /// Setting this to null makes a click only update the sticky selection.
        /// </summary>
        public IControlClickHandler ParentClickHandler { get; set; }

        public string PriceText
        {
            get => _priceText;
            private set => SetProperty(ref _priceText, value);
        }

        public decimal PriceValue
        {
            get => _priceValue;
            set
            {
                // SetPriceText runs even when the value has not changed, so PriceText is always
                // reformatted with the culture current at that moment.
                SetProperty(ref _priceValue, value);
                SetPriceText(value);
            }
        }

        public Color PrimaryBackgroundColor { get; set; }

        public double PrimaryBackgroundColorOffset { get; set; }

        public Color PrimaryPressedColor { get; set; }

        public Color SecondaryBackgroundColor { get; set; }

        public Color SecondaryPressedColor { get; set; }

        public Color SelectedStickyColor { get; set; }

        [PropertySource(nameof(AvailableQuantity))]
        public bool ShowAvailableQuantity => AvailableQuantity != int.MaxValue;

        public bool ShowConversationalNotApplicableImage
        {
            get => _showConversationalNotApplicableImage;
            set => SetProperty(ref _showConversationalNotApplicableImage, value);
        }

        [PropertySource(nameof(ImageSource))]
        public bool ShowImage => ImageSource != null;

        public bool ShowIncludedModifierSelectedImage
        {
            get => _showIncludedModifierSelectedImage;
            set => SetProperty(ref _showIncludedModifierSelectedImage, value);
        }

        /// <summary>
        /// A weight above one is shown (as the control's converter writes it).
        /// </summary>
        [PropertySource(nameof(ModifierWeight))]
        public bool ShowModifierWeight => ModifierWeight > 1;

        public bool ShowNoQuantityAvailableImage
        {
            get => _showNoQuantityAvailableImage;
            set => SetProperty(ref _showNoQuantityAvailableImage, value);
        }

        [PropertySource(nameof(OrderQuantity))]
        public bool ShowOrderQuantity => OrderQuantity > 0;

        public bool ShowPrice
        {
            get => _showPrice;
            set => SetProperty(ref _showPrice, value);
        }

        public int TopPosition => _model.TopPosition;

        public VerticalAlignment VerticalTextAlignment => _model.VerticalTextAlignment;

        public double Width
        {
            get => _width;
            set => SetProperty(ref _width, value);
        }

        public int ZIndex => _model.ZIndex;

        #endregion

        #region Constructors

        public UserDefinedButtonViewModel(ILogger<IUserDefinedButtonViewModel> logger, IButtonToolTipViewModel buttonToolTipViewModel)
        {
            _logger = logger;
            // The tool tip view model is given here, and Dispose disposes it later.
            _buttonToolTipViewModel = buttonToolTipViewModel;
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Disposes the tool tip view model this view model was given. A second call logs an error
        /// and throws ObjectDisposedException.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                _logger.LogError("Duplicate disposal of IUserDefinedButtonViewModel attempted.");
                throw new ObjectDisposedException(nameof(UserDefinedButtonViewModel));
            }

            // The tool tip view model runs its own duplicate check, so this object's flag is what
            // guards it against a second call from here.
            ButtonToolTipViewModel?.Dispose();
            _isDisposed = true;
            GC.SuppressFinalize(this);
        }

        public void Initialize(IUserDefinedButtonModel model)
        {
            _model = model;
            ContentText = model.ContentText;
            ForegroundColor = model.ForegroundColor;
            Height = model.Height;
            Width = model.Width;
            IsSticky = model.IsSticky;
            PrimaryBackgroundColor = model.BackgroundColor;
            // The pressed colors are the two background colors swapped, so pressing reverses the
            // button's two-color look.
            SecondaryBackgroundColor = model.BackgroundColorTwo;
            PrimaryPressedColor = model.BackgroundColorTwo;
            SecondaryPressedColor = model.BackgroundColor;
            SelectedStickyColor = model.SelectedColor;
            // If no tool tip view model was given, the button simply has no tool tip.
            ButtonToolTipViewModel?.Initialize(model.ActionType, model.ActionParameters);
        }

        public void SetContentText(string contentText)
        {
            // This overrides the model's text until Initialize runs again.
            ContentText = contentText;
        }

        public void SetPriceText(decimal priceValue)
        {
            // "C" formats with the current culture, so 3.5 becomes "$3.50" under en-US. Setting
            // PriceValue also calls this method.
            PriceText = priceValue.ToString("C");
        }

        #endregion

        #region Private functions

        /// <summary>
        /// A sticky button stays selected once clicked (the screen clears it when another takes
        /// its place); the button then goes to the screen that holds it. A disabled button does
        /// nothing.
        /// </summary>
        private void ClickCommandExecuted(object sender)
        {
            if (!IsButtonEnabled)
            {
                return;
            }

            if (IsSticky)
            {
                // The selection is set before the handler runs, so the screen already sees this
                // button as selected.
                IsStickySelected = true;
            }

            ParentClickHandler?.ProcessControlClick(_model.PanelButton);
        }

        #endregion
    }
}
