/*
 * Flattens a stored panel button definition into the read-only values a user-defined button view
 * binds to: geometry, colors, font, text, behavior, permission and images. Initialize copies them
 * once, converting stored enums and colors to WPF types and loading the up and down images through
 * the shared image provider. The properties use plain auto-setters, so Initialize raises no change
 * notifications and nothing is recomputed afterwards.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Extensions.Logging;
using Pos.Common;
using Pos.Common.Mvvm.Base;
using Pos.Windows;
using Pos.Windows.Interfaces.Enums;
using Pos.Windows.Interfaces.Models;

namespace Pos.Register.Models
{
    /// <summary>
    ///     Holds information about the user defined button.
    /// </summary>
    public class UserDefinedButtonModel : ComputedBindableBase, IUserDefinedButtonModel
    {
        #region Fields

        /// <summary>
        /// Image ids kept only for the image loads at the end of Initialize; zero or below means no
        /// image.
        /// </summary>
        private int _downImageId;
        private bool _isDisposed;
        private readonly ILogger<IUserDefinedButtonModel> _logger;
        private int _upImageId;

        #endregion

        #region Public Properties

        public string ActionParameters { get; private set; }
        public ButtonBehaviorParameters ActionParametersModel { get; private set; }
        public ButtonBehavior ActionType { get; private set; }
        public System.Windows.Media.Color BackgroundColor { get; private set; }
        public System.Windows.Media.Color BackgroundColorTwo { get; private set; }
        public UserDefinedButtonType ButtonType { get; private set; }
        public bool CanOverride { get; private set; }
        public string ContentText { get; private set; }
        public double CornerRadiusValue { get; private set; }
        public IFontModel FontModel { get; private set; }
        public System.Windows.Media.Color ForegroundColor { get; private set; }
        public int GroupId { get; private set; }
        public double Height { get; private set; }
        public int Id { get; private set; }
        public BitmapSource ImageDownBitmap { get; private set; }
        public ImageLayoutType ImageLayoutType { get; private set; }
        public BitmapSource ImageUpBitmap { get; private set; }
        public bool IsShadowEnabled { get; private set; }
        public bool IsSticky { get; private set; }
        public int LeftPosition { get; private set; }
        public PanelButton PanelButton { get; private set; }
        public PanelControlType PanelControlType { get; private set; }
        public int PermissionId { get; private set; }
        public string PreProcessingScript { get; private set; }
        public System.Windows.Media.Color SelectedColor { get; private set; }
        public int TopPosition { get; private set; }
        public VerticalAlignment VerticalTextAlignment { get; private set; }
        public double Width { get; private set; }
        public int ZIndex { get; private set; }

        #endregion

        #region Constructors

        public UserDefinedButtonModel(ILogger<IUserDefinedButtonModel> logger)
        {
            _logger = logger;
        }

        #endregion

        #region Public functions

        /// <summary>
        /// A second call logs and throws ObjectDisposedException instead of returning quietly.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                _logger.LogError("UserDefinedButtonModel object has called disposed multiple times");
                throw new ObjectDisposedException(nameof(UserDefinedButtonModel));
            }

            Dispose(true);
            _isDisposed = true;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Empty hook for subclasses that hold resources; the public Dispose calls it once before
        /// setting the disposed flag.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
        }

        public void Initialize(PanelButton panelButton)
        {
            // A null button is logged and skipped, leaving every property at its default value of
            // null, zero or false.
            if (panelButton == null)
            {
                _logger.LogError("Register - UserDefinedButton: Failed to initialize UserDefinedButtonModel because PanelButton is null.");
                return;
            }

            PanelButton = panelButton;
            Id = panelButton.Id;
            Height = panelButton.Height;
            Width = panelButton.Width;
            ZIndex = panelButton.ZOrder;
            ActionParametersModel = panelButton.ButtonBehaviorParameters;
            // EnumConverter maps the stored button style, image stretch and vertical text
            // alignment values to the view's own enum types.
            ButtonType = EnumConverter.ConvertButtonStyleType(panelButton.ButtonStyle);
            _downImageId = panelButton.DownImageId;
            _upImageId = panelButton.UpImageId;
            IsSticky = panelButton.IsSticky;
            // ActionParameters keeps the raw parameter string, while ActionParametersModel holds
            // the button's parameter object.
            ActionParameters = panelButton.BehaviorParameters;
            // Each Initialize call builds a new FontModel from the button's font settings.
            FontModel = new FontModel(panelButton.Font);
            // Stored colors are converted to WPF colors with ToWindowsMediaColor.
            BackgroundColor = panelButton.BackgroundColor.ToWindowsMediaColor();
            BackgroundColorTwo = panelButton.BackgroundColor2.ToWindowsMediaColor();
            SelectedColor = panelButton.SelectedColor.ToWindowsMediaColor();
            GroupId = panelButton.GroupID;
            ForegroundColor = panelButton.TextColor.ToWindowsMediaColor();
            PermissionId = panelButton.PermissionId;
            ActionType = panelButton.Behavior;
            ContentText = panelButton.Text;
            PreProcessingScript = panelButton.PreProcessScript;
            CanOverride = panelButton.AllowOverride;
            ImageLayoutType = EnumConverter.ConvertImageStretchType(panelButton.Stretch);
            VerticalTextAlignment = EnumConverter.ConvertVerticalTextAlignmentType(panelButton.VerticalTextAlignment);
            CornerRadiusValue = panelButton.CornerRadius;
            IsShadowEnabled = panelButton.ShadowEnabled;
            TopPosition = panelButton.Top;
            LeftPosition = panelButton.Left;
            PanelControlType = panelButton.ControlType;

            // Images load only for positive ids. Otherwise the bitmap keeps its previous value,
            // which is null on a fresh instance.
            if (_upImageId > 0)
            {
                ImageUpBitmap = ImageProvider.Instance.GetImageAsBitmapSource(_upImageId);
            }

            if (_downImageId > 0)
            {
                ImageDownBitmap = ImageProvider.Instance.GetImageAsBitmapSource(_downImageId);
            }
        }

        #endregion
    }
}
