/*
 * Read-only description of one user defined button: action type and parameters, colors, font, up
 * and down images, position, size, stacking and permission. Every property is get-only, so
 * Initialize(PanelButton) is the only way the contract offers to fill it.
 * IUserDefinedControlFactory returns instances from CreateUserDefinedButtonModel and takes one in
 * CreateUserDefinedButtonViewModel.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Pos.State;
using Pos.Windows.Interfaces.Enums;

namespace Pos.Windows.Interfaces.Models
{
    /// <summary>
    /// The contract of a user defined button model.
    /// </summary>
    public interface IUserDefinedButtonModel : IDisposable
    {
        #region Properties

        string ActionParameters { get; }

        ButtonBehaviorParameters ActionParametersModel { get; }

        ButtonBehavior ActionType { get; }

        Color BackgroundColor { get; }

        Color BackgroundColorTwo { get; }

        /// <summary>
        /// ButtonType and ImageLayoutType use the enums that EnumConverter produces from the Pos
        /// style and stretch enums.
        /// </summary>
        UserDefinedButtonType ButtonType { get; }

        bool CanOverride { get; }

        string ContentText { get; }

        double CornerRadiusValue { get; }

        IFontModel FontModel { get; }

        Color ForegroundColor { get; }

        int GroupId { get; }

        double Height { get; }

        int Id { get; }

        BitmapSource ImageDownBitmap { get; }

        ImageLayoutType ImageLayoutType { get; }

        BitmapSource ImageUpBitmap { get; }

        bool IsShadowEnabled { get; }

        bool IsSticky { get; }

        int LeftPosition { get; }

        PanelButton PanelButton { get; }

        PanelControlType PanelControlType { get; }

        int PermissionId { get; }

        string PreProcessingScript { get; }

        Color SelectedColor { get; }

        int TopPosition { get; }

        /// <summary>
        /// Already a WPF VerticalAlignment, the type that ConvertVerticalTextAlignmentType returns.
        /// </summary>
        VerticalAlignment VerticalTextAlignment { get; }

        double Width { get; }

        int ZIndex { get; }

        #endregion

        #region Methods

        void Initialize(PanelButton panelButton);

        #endregion
    }
}
