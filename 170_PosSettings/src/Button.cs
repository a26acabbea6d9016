using System.Runtime.Serialization;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos.Settings
{
    #region Button Class

    /// <summary>
    /// Represents a Button.
    /// </summary>
    /// <CodeBehind Path="Settings/_CodeBehind/Button.cs"/>
    [DataContract]
    public class Button : PanelControl
    {
        private Color _backgroundColor2;
        private bool _allowOverride;
        private bool _requireReverification;
        private ButtonBehavior _behavior;
        [SerializeNull]
        private string _behaviorParameters;
        private ButtonStyle _buttonStyle;
        private int? _downImageId;
        private int? _groupId;
        private ImageStretch? _imageStretch;
        private bool _isSticky;
        private int? _permissionId;
        private string _permissionName;
        [SerializeNull]
        private string _preprocessScript;
        private Color _selectedColor;
        [SerializeNull]
        private string _text;
        private int? _upImageId;
        private VerticalAlignment _verticalTextAlignment;

        /// <inheritdoc />
        public Button() : base(
            PanelControlType.Button,
            PanelControlOptions.HasBackgroundColor | PanelControlOptions.HasFont | PanelControlOptions.HasTextColor)
        {
            // Both colors start non-null because Write passes them to WriteObject unconditionally.
            this.BackgroundColor2 = new Color();
            this.SelectedColor = new Color();
        }


        /// <summary>
        /// Gets or sets a value indicating whether override is allowed.
        /// </summary>
        [DataMember]
        public bool AllowOverride
        {
            get => _allowOverride;
            set => SetProperty(ref _allowOverride, value);
        }

        /// <summary>
        /// Indicates that the button will require PIN reverification on OnTouch.
        /// </summary>
        [DataMember]
        public bool RequireReverification
        {
            get => _requireReverification;
            set => SetProperty(ref _requireReverification, value);
        }

        /// <summary>
        /// Gets or sets background color2.
        /// </summary>
        [DataMember]
        public Color BackgroundColor2
        {
            get => _backgroundColor2;
            set => SetProperty(ref _backgroundColor2, value);
        }

        /// <summary>
        /// Gets or sets behavior.
        /// </summary>
        [DataMember]
        public ButtonBehavior Behavior
        {
            get => _behavior;
            set => SetProperty(ref _behavior, value);
        }

        /// <summary>
        /// Gets or sets behavior parameters.
        /// </summary>
        [DataMember]
        public string BehaviorParameters
        {
            get => _behaviorParameters;
            set => SetProperty(ref _behaviorParameters, value);
        }

        /// <summary>
        /// Gets or sets button style.
        /// </summary>
        [DataMember]
        public ButtonStyle ButtonStyle
        {
            get => _buttonStyle;
            set => SetProperty(ref _buttonStyle, value);
        }

        /// <summary>
        /// Gets or sets down image id.
        /// </summary>
        [DataMember]
        public int? DownImageId
        {
            get => _downImageId;
            set => SetProperty(ref _downImageId, value);
        }

        /// <summary>
        /// Gets or sets group id.
        /// </summary>
        [TypingIgnore]
        [DataMember]
        public int? GroupId
        {
            get => _groupId;
            set => SetProperty(ref _groupId, value);
        }

        /// <summary>
        /// Gets or sets image stretch.
        /// </summary>
        [DataMember]
        public ImageStretch? ImageStretch
        {
            get => _imageStretch;
            set => SetProperty(ref _imageStretch, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not is sticky.
        /// </summary>
        [DataMember]
        public bool IsSticky
        {
            get => _isSticky;
            set => SetProperty(ref _isSticky, value);
        }

        /// <summary>
        /// Gets or sets permission id.
        /// </summary>
        [DataMember]
        public int? PermissionId
        {
            get => _permissionId;
            set => SetProperty(ref _permissionId, value);
        }

        /// <summary>
        /// Gets or sets the permission name.
        /// </summary>
        [SerializeNull]
        [DataMember]
        public string PermissionName
        {
            get => _permissionName;
            set => SetProperty(ref _permissionName, value);
        }

        /// <summary>
        /// Gets or sets preprocess script.
        /// </summary>
        [DataMember]
        public string PreprocessScript
        {
            get => _preprocessScript;
            set => SetProperty(ref _preprocessScript, value);
        }

        /// <summary>
        /// Gets or sets Selected color.
        /// </summary>
        [DataMember]
        public Color SelectedColor
        {
            get => _selectedColor;
            set => SetProperty(ref _selectedColor, value);
        }

        /// <summary>
        /// Gets or sets text.
        /// </summary>
        [DataMember]
        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        /// <summary>
        /// Gets or sets up image id.
        /// </summary>
        [DataMember]
        public int? UpImageId
        {
            get => _upImageId;
            set => SetProperty(ref _upImageId, value);
        }

        /// <summary>
        /// Gets or sets vertical text alignment.
        /// </summary>
        [DataMember]
        public VerticalAlignment VerticalTextAlignment
        {
            get => _verticalTextAlignment;
            set => SetProperty(ref _verticalTextAlignment, value);
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            // Field order here defines the binary layout and must match Write exactly, after the
            // PanelControl base fields.
            base.Read(reader);
            _backgroundColor2 = reader.ReadObject<Color>();
            _allowOverride = reader.ReadBoolean();
            _requireReverification = reader.ReadBoolean();
            // Behavior is stored as Int16, unlike the byte-sized enums, so its values may range up
            // to 32767; Read and Write must use the same width.
            _behavior = (ButtonBehavior)reader.ReadInt16();
            _behaviorParameters = reader.ReadStringNull();
            _buttonStyle = (ButtonStyle)reader.ReadByte();
            _downImageId = reader.ReadInt32Null();
            _groupId = reader.ReadInt32Null();
            // ImageStretch is nullable on a button, so a null marker is stored; ImageControl
            // stores a plain byte instead.
            _imageStretch = (ImageStretch?)reader.ReadByteNull();
            _isSticky = reader.ReadBoolean();
            _permissionId = reader.ReadInt32Null();
            // Strings use the null-aware format, so null and empty strings remain distinct after a
            // round trip.
            _permissionName = reader.ReadStringNull();
            _preprocessScript = reader.ReadStringNull();
            _selectedColor = reader.ReadObject<Color>();
            _text = reader.ReadStringNull();
            _upImageId = reader.ReadInt32Null();
            _verticalTextAlignment = (VerticalAlignment)reader.ReadByte();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(_backgroundColor2);
            writer.WriteBoolean(_allowOverride);
            writer.WriteBoolean(_requireReverification);
            // The short cast must match ReadInt16 in Read.
            writer.WriteInt16((short)_behavior);
            writer.WriteStringNull(_behaviorParameters);
            writer.WriteByte((byte)_buttonStyle);
            writer.WriteInt32Null(_downImageId);
            writer.WriteInt32Null(_groupId);
            // The cast keeps null as null, so an unset stretch is written as null rather than 0.
            writer.WriteByteNull((byte?)_imageStretch);
            writer.WriteBoolean(_isSticky);
            writer.WriteInt32Null(_permissionId);
            writer.WriteStringNull(_permissionName);
            writer.WriteStringNull(_preprocessScript);
            writer.WriteObject(_selectedColor);
            writer.WriteStringNull(_text);
            writer.WriteInt32Null(_upImageId);
            writer.WriteByte((byte)_verticalTextAlignment);
        }
    }

    #endregion
}
