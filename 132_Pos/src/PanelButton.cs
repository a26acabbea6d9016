/*
 * Defines a panel button control: its label, colours, font, images, permission, grouping and
 * behaviour settings, and how it is saved to a binary stream and to XML. Each format has a
 * Read/Write override pair that first calls PanelControl for the shared position and size fields,
 * then handles the button's own fields in a fixed sequence. The XML reader also accepts older tag
 * names for the behaviour parameters, text alignment and style. The behaviour and its parameter
 * string are combined on demand into a cached ButtonBehaviorParameters object. PanelButtons is a
 * PanelControls subclass with no members of its own.
 */
using System;
using Pos.UIControls;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
  [Serializable]
  public class PanelButton : PanelControl, IHasFont
  {
    /// <summary>
    /// Backing field of PermissionId; the Read and Write methods use this field directly instead of
    /// the property.
    /// </summary>
    [XmlSerializeDefault("0")]
    private int _permissionId;
    private ButtonBehavior _behavior;
    [SerializeNull]
    private string _behaviorParameters;

    [XmlSerializeDefault("false")]
    public bool AllowOverride
    {
      get;
      set;
    }

    [XmlSerializeDefault("false")]
    public bool RequireReverification
	{
      get;
      set;
    }

    [SerializeNull]
    public string PreProcessScript
    {
      get;
      set;
    }

    [SerializeNull]
    public string Text
    {
      get;
      set;
    }

    public ButtonBehavior Behavior
    {
      get { return _behavior; }
      set { _behavior = value; }
    }

    public int PermissionId
    {
      get { return _permissionId; }
      set { _permissionId = value; }
    }

    [SerializeNull]
    public string PermissionName
    {
      get;
      set;
    }

    public ColorInfo TextColor
    {
      get;
      set;
    }
    
    /// <summary>
    /// -1 here is also the value the constructor assigns and the number passed to both XML read and
    /// XML write, so these four places must change together.
    /// </summary>
    [XmlSerializeDefault("-1")]
    [TypingIgnore]
    public int GroupID
    {
      get;
      set;
    }

    public ColorInfo SelectedColor
    {
      get;
      set;
    }

    public ColorInfo BackgroundColor
    {
      get;
      set;
    }

    public ColorInfo BackgroundColor2
    {
      get;
      set;
    }

    public FontInfo Font
    {
      get;
      set;
    }

    public ButtonStyleType ButtonStyle
    {
      get;
      set;
    }

    public string BehaviorParameters
    {
      get { return _behaviorParameters; }
      set { _behaviorParameters = value; }
    }

    /// <summary>
    /// The three ignore attributes keep these images out of every serializer, and neither Read nor
    /// Write touches them, so they exist only in memory; in this class only the copy constructor
    /// assigns them.
    /// </summary>
    [SerializeIgnore]
    [TypingIgnore]
    [XmlSerializeIgnore]
    private BitmapInfo DefaultImage
    {
      get;
      set;
    }

    [SerializeIgnore]
    [TypingIgnore]
    [XmlSerializeIgnore]
    private BitmapInfo PressedImage
    {
      get;
      set;
    }

    [SerializeIgnore]
    [TypingIgnore]
    [XmlSerializeIgnore]
    private BitmapInfo DisabledImage
    {
      get;
      set;
    }

    [XmlSerializeDefault("false")]
    public bool IsSticky
    {
      get;
      set;
    }

    /// <summary>
    /// The images that are persisted are stored as integer ids, with 0 used as the default in the
    /// attribute and in both XML calls.
    /// </summary>
    [XmlSerializeDefault("0")]
    public int UpImageId
    {
      get;
      set;
    }

    [XmlSerializeDefault("0")]
    public int DownImageId
    {
      get;
      set;
    }

    /// <summary>
    /// Read(IXmlReader) checks for Center to decide whether to consult the older TextAlignment tag,
    /// so changing this default changes that check as well.
    /// </summary>
    [XmlSerializeDefault("VerticalTextAlignmentType.Center")]
    public VerticalTextAlignmentType VerticalTextAlignment
    {
      get;
      set;
    }

    [XmlSerializeDefault("ImageStretch.None")]
    public ImageStretch Stretch
    {
      get;
      set;
    }

    /// <summary>
    /// Built once, on first access, from Behavior and BehaviorParameters and then reused; the
    /// setters of those two properties and the Read methods leave an already built object in place.
    /// </summary>
    [SerializeIgnore]
    [XmlSerializeIgnore]
    public ButtonBehaviorParameters ButtonBehaviorParameters
    {
      get { return _buttonBehaviorParameters ?? (_buttonBehaviorParameters = ButtonBehaviorParameters.Create(Behavior, BehaviorParameters)); }
    }

    /// <summary>
    /// Stays null until the property above is first read; the copy constructor does not copy it, so
    /// a copy builds its own object.
    /// </summary>
    [SerializeIgnore]
    [XmlSerializeIgnore]
    private ButtonBehaviorParameters _buttonBehaviorParameters;

    /// <summary>
    /// Passing PanelControlType.Button fixes ControlType for the lifetime of the object. Font
    /// starts as an empty FontInfo rather than null, and GroupID starts at -1 to match its
    /// serialized default.
    /// </summary>
    public PanelButton()
      : base(PanelControlType.Button)
    {
      Font = new FontInfo();
      GroupID = -1;
    }

    /// <summary>
    /// The copy shares the font, colour and image objects with the source rather than cloning them.
    /// PreProcessScript, IsSticky, VerticalTextAlignment and Stretch are copied as well.
    /// </summary>
    public PanelButton(PanelButton source)
      : base(source)
    {
      // base(source) has already copied the shared PanelControl fields; the assignments below
      // cover the button's own fields.
      Text = source.Text;
      PermissionId = source.PermissionId;
      PermissionName = source.PermissionName;
      AllowOverride = source.AllowOverride;
      RequireReverification = source.RequireReverification;
      BehaviorParameters = source.BehaviorParameters;
      Behavior = source.Behavior;
      DefaultImage = source.DefaultImage;
      PressedImage = source.PressedImage;
      DisabledImage = source.DisabledImage;
      TextColor = source.TextColor;
      SelectedColor = source.SelectedColor;
      BackgroundColor = source.BackgroundColor;
      BackgroundColor2 = source.BackgroundColor2;
      Font = source.Font;
      ButtonStyle = source.ButtonStyle;
      GroupID = source.GroupID;
      UpImageId = source.UpImageId;
      DownImageId = source.DownImageId;
      PreProcessScript = source.PreProcessScript;
      IsSticky = source.IsSticky;
      VerticalTextAlignment = source.VerticalTextAlignment;
      Stretch = source.Stretch;
    }

    /// <summary>
    /// Uses the parameterless constructor, so GroupID starts at -1, and then replaces its font.
    /// Colours and font are cloned, so later edits to the template leave the new button unchanged.
    /// Width, Height, shadow and style come straight from the template, and BackgroundColor2 and
    /// CornerRadius 3 are fixed values.
    /// </summary>
    public static PanelButton CreateFromTemplate(PanelButtonTemplate template)
    {
      return new PanelButton
      {
        BackgroundColor = template.BackgroundColor.Clone(),
        BackgroundColor2 = new ColorInfo(0, 128, 128, 128),
        CornerRadius = 3,
        Font = template.Font.Clone(),
        Height = template.Height,
        SelectedColor = template.SelectedColor.Clone(),
        ShadowEnabled = template.ShadowEnabled,
        ButtonStyle = template.StyleType,
        TextColor = template.TextColor.Clone(),
        Width = template.Width,
      };
    }

    /// <summary>
    /// Reads the values in exactly the order and widths that Write(IWriter) writes them, after the
    /// base fields. Behavior and ButtonStyle are 16-bit, while the alignment and stretch enums are
    /// 32-bit. Any change in order or width moves every later field and misreads existing data.
    /// </summary>
    protected override void Read(IReader reader)
    {
      base.Read(reader);
      _permissionId = reader.ReadInt32();
      PermissionName = reader.ReadStringNull();
      _behavior = (ButtonBehavior)reader.ReadInt16();
      AllowOverride = reader.ReadBoolean();
      RequireReverification = reader.ReadBoolean();
      _behaviorParameters = reader.ReadStringNull();
      PreProcessScript = reader.ReadStringNull();
      Text = reader.ReadStringNull();
      TextColor = reader.ReadObject<ColorInfo>();
      GroupID = reader.ReadInt32();
      SelectedColor = reader.ReadObject<ColorInfo>();
      BackgroundColor = reader.ReadObject<ColorInfo>();
      BackgroundColor2 = reader.ReadObject<ColorInfo>();
      Font = reader.ReadObject<FontInfo>();
      ButtonStyle = (ButtonStyleType)reader.ReadInt16();
      IsSticky = reader.ReadBoolean();
      UpImageId = reader.ReadInt32();
      DownImageId = reader.ReadInt32();
      VerticalTextAlignment = (VerticalTextAlignmentType)reader.ReadInt32();
      Stretch = (ImageStretch)reader.ReadInt32();
    }

    /// <summary>
    /// Must mirror Read(IReader) field for field: adding a field means appending it at the same
    /// position in both methods.
    /// </summary>
    protected override void Write(IWriter writer)
    {
      base.Write(writer);
      writer.WriteInt32(_permissionId);
      writer.WriteStringNull(PermissionName);
      writer.WriteInt16((short)_behavior);
      writer.WriteBoolean(AllowOverride);
      writer.WriteBoolean(RequireReverification);
      writer.WriteStringNull(_behaviorParameters);
      writer.WriteStringNull(PreProcessScript);
      writer.WriteStringNull(Text);
      writer.WriteObject(TextColor);
      writer.WriteInt32(GroupID);
      writer.WriteObject(SelectedColor);
      writer.WriteObject(BackgroundColor);
      writer.WriteObject(BackgroundColor2);
      writer.WriteObject(Font);
      writer.WriteInt16((short)ButtonStyle);
      writer.WriteBoolean(IsSticky);
      writer.WriteInt32(UpImageId);
      writer.WriteInt32(DownImageId);
      writer.WriteInt32((int)VerticalTextAlignment);
      writer.WriteInt32((int)Stretch);
    }

    protected override void Read(IXmlReader reader)
    {
      base.Read(reader);
      // The second arguments are the same constants as the XmlSerializeDefault attributes for
      // PermissionId, the booleans, GroupID, the image ids, alignment and stretch. The other
      // fields pass their current values instead.
      _permissionId = reader.ReadInt32("PermissionId", 0);
      PermissionName = reader.ReadString("PermissionName", PermissionName);
      _behavior = reader.ReadEnum("Behavior", _behavior);
      AllowOverride = reader.ReadBoolean("AllowOverride", false);
      RequireReverification = reader.ReadBoolean("RequireReverification", false);
      _behaviorParameters = reader.ReadString("BehaviorParameters", _behaviorParameters);
      PreProcessScript = reader.ReadString("PreProcessScript", PreProcessScript);
      Text = reader.ReadString("Text", Text);
      TextColor = reader.ReadObject("TextColor", TextColor);
      GroupID = reader.ReadInt32("GroupID", -1);
      SelectedColor = reader.ReadObject("SelectedColor", SelectedColor);
      BackgroundColor = reader.ReadObject("BackgroundColor", BackgroundColor);
      BackgroundColor2 = reader.ReadObject("BackgroundColor2", BackgroundColor2);
      Font = reader.ReadObject("Font", Font);
      ButtonStyle = reader.ReadEnum("ButtonStyle", ButtonStyle);
      IsSticky = reader.ReadBoolean("IsSticky", false);
      UpImageId = reader.ReadInt32("UpImageId", 0);
      DownImageId = reader.ReadInt32("DownImageId", 0);
      VerticalTextAlignment = reader.ReadEnum("VerticalTextAlignment", VerticalTextAlignmentType.Center);
      Stretch = reader.ReadEnum("Stretch", ImageStretch.None);

      // Some button properties were previously written with a different tag name
      if (_behaviorParameters == null)
      {
        // Only reached while BehaviorParameters has left the field null, so when a file has both
        // tags the BehaviorParameters tag wins.
        _behaviorParameters = reader.ReadString("Parameters", _behaviorParameters);
      }
      if (VerticalTextAlignment == VerticalTextAlignmentType.Center)
      {
        // Only reached while the alignment is still Center, so a non-Center value from
        // VerticalTextAlignment is kept, and a file with only TextAlignment still gets its value.
        VerticalTextAlignment = reader.ReadEnum("TextAlignment", VerticalTextAlignmentType.Center);
      }

      if (reader.ReadString("StyleType", null) != null)
      {
        // Unlike the two checks above, StyleType overrides the ButtonStyle value whenever the tag
        // reads as non-null text.
        ButtonStyle = reader.ReadEnum("StyleType", ButtonStyle);
      }
    }

    /// <summary>
    /// Writes only the current tag names and never the older ones Read accepts, so loading and then
    /// saving an older file moves it to the current names. The default arguments match those used
    /// in Read(IXmlReader).
    /// </summary>
    protected override void Write(IXmlWriter writer)
    {
      base.Write(writer);
      writer.WriteInt32("PermissionId", _permissionId, 0);
      writer.WriteString("PermissionName", PermissionName);
      writer.WriteEnum("Behavior", _behavior);
      writer.WriteBoolean("AllowOverride", AllowOverride, false);
      writer.WriteBoolean("RequireReverification", RequireReverification, false);
      writer.WriteString("BehaviorParameters", _behaviorParameters);
      writer.WriteString("PreProcessScript", PreProcessScript);
      writer.WriteString("Text", Text);
      writer.WriteObject("TextColor", TextColor);
      writer.WriteInt32("GroupID", GroupID, -1);
      writer.WriteObject("SelectedColor", SelectedColor);
      writer.WriteObject("BackgroundColor", BackgroundColor);
      writer.WriteObject("BackgroundColor2", BackgroundColor2);
      writer.WriteObject("Font", Font);
      writer.WriteEnum("ButtonStyle", ButtonStyle);
      writer.WriteBoolean("IsSticky", IsSticky, false);
      writer.WriteInt32("UpImageId", UpImageId, 0);
      writer.WriteInt32("DownImageId", DownImageId, 0);
      writer.WriteEnum("VerticalTextAlignment", VerticalTextAlignment, VerticalTextAlignmentType.Center);
      writer.WriteEnum("Stretch", Stretch, ImageStretch.None);
    }
  }

  /// <summary>
  /// Adds no members to PanelControls; it exists as a separate serializable type for buttons.
  /// </summary>
  [Serializable]
  public class PanelButtons : PanelControls
  {
	public PanelButtons()
	{
	}
	  
  }
}
