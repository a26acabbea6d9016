using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Pos.Common.Mvvm.Commands;
using Pos.Windows.Interfaces.Enums;
using Pos.Windows.Interfaces.Models;

namespace Pos.Windows.Interfaces.ViewModels
{
    /// <summary>
    /// The contract of a user defined button view model containing all of the
    /// dynamic information and functionality required to render and interact
    /// with a user defined button.
    /// </summary>
    public interface IUserDefinedButtonViewModel : IDisposable
    {
        #region Events

        event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        string ActionParameters { get; }

        ButtonBehaviorParameters ActionParametersModel { get; }

        ButtonBehavior ActionType { get; }

        /// <summary>
        /// AvailableQuantity and OrderQuantity are numbers. The matching Text properties hold their
        /// display strings, shown when the Show flags are set.
        /// </summary>
        int AvailableQuantity { get; set; }

        string AvailableQuantityText { get; }

        IButtonToolTipViewModel ButtonToolTipViewModel { get; set; }

        UserDefinedButtonType ButtonType { get; }

        /// <summary>
        /// Command bound to the button. Clicks are passed to ParentClickHandler.
        /// </summary>
        DelegateCommand ClickCommand { get; }

        string ContentText { get; }

        /// <summary>
        /// CornerRadius is the WPF value for binding. CornerRadiusValue is the single number it
        /// comes from.
        /// </summary>
        CornerRadius CornerRadius { get; }

        double CornerRadiusValue { get; }

        IFontModel FontModel { get; }

        Color ForegroundColor { get; set; }

        int GroupId { get; }

        double Height { get; set; }

        int Id { get; }

        BitmapSource ImageDownBitmap { get; }

        string ImageSource { get; }

        BitmapSource ImageUpBitmap { get; }
        /// <summary>
        /// Determines if the button is enabled. Disabled buttons do not evaluate
        /// any scripts provided in their behaviors.
        /// </summary>
        bool IsButtonEnabled { get; set; }

        bool IsItemUnavailable { get; set; }

        bool IsPressed { get; set; }

        bool IsSticky { get; set; }

        /// <summary>
        /// Applies only when IsSticky is set, and is drawn with SelectedStickyColor.
        /// </summary>
        bool IsStickySelected { get; set; }

        int LeftPosition { get; }

        /// <summary>
        /// A byte weight, displayed only when ShowModifierWeight is true.
        /// </summary>
        byte ModifierWeight { get; set; }

        int OrderQuantity { get; set; }

        string OrderQuantityText { get; }

        IControlClickHandler ParentClickHandler { get; set; }

        string PriceText { get; }

        /// <summary>
        /// PriceValue is the number and PriceText its display string. SetPriceText updates the text
        /// from a price.
        /// </summary>
        decimal PriceValue { get; set; }

        Color PrimaryBackgroundColor { get; set; }

        /// <summary>
        /// Gradient stop offset for the primary colour. WPF expects offsets from 0 to 1.
        /// </summary>
        double PrimaryBackgroundColorOffset { get; set; }

        /// <summary>
        /// Pressed colours replace the background colours while IsPressed is true.
        /// </summary>
        Color PrimaryPressedColor { get; set; }

        Color SecondaryBackgroundColor { get; set; }

        Color SecondaryPressedColor { get; set; }

        Color SelectedStickyColor { get; set; }

        bool ShowAvailableQuantity { get; }

        bool ShowConversationalNotApplicableImage { get; set; }

        bool ShowImage { get; }

        bool ShowIncludedModifierSelectedImage { get; set; }

        bool ShowModifierWeight { get; }

        bool ShowNoQuantityAvailableImage { get; set; }

        bool ShowOrderQuantity { get; }

        bool ShowPrice { get; set; }

        int TopPosition { get; }

        VerticalAlignment VerticalTextAlignment { get; }

        double Width { get; set; }

        int ZIndex { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the view model with the buttons information that determines how it 
        /// is rendered and what it does when clicked.
        /// </summary>
        /// <param name="model">The ui definition for a user defined button.</param>
        void Initialize(IUserDefinedButtonModel model);

        /// <summary>
        /// Changes the label after Initialize, because ContentText has no public setter.
        /// </summary>
        void SetContentText(string contentText);

        void SetPriceText(decimal priceValue);

        #endregion
    }
}
