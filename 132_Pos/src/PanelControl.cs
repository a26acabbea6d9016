/*
 * Defines the abstract base for every control placed on a panel: its type, position, size, style,
 * corner radius, shadow, stacking order and whether it may be deleted. Its binary and XML
 * Read/Write overrides run after SettingsObjectBase's, and each derived control calls them before
 * handling its own fields. The class attributes register every concrete control type with both
 * serializers. Two static dictionaries map XML tag names to types and back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Syrator.Foundation;

namespace Pos
{
  // The same 27 type/tag pairs appear in the XmlSerializeDerived attributes and in both
  // dictionaries below. A new control type needs an entry in each of them, and the
  // SerializeDerived list covers binary serialization.
  [Serializable]
  [SerializeDerived(typeof (GroupDecoration))]
  [SerializeDerived(typeof (KeyIngredientSummaryControl))]
  [SerializeDerived(typeof (LabelControl))]
  [SerializeDerived(typeof (LaneControl))]
  [SerializeDerived(typeof (LanePreview))]
  [SerializeDerived(typeof (PartyListControl))]
  [SerializeDerived(typeof (PanelButton))]
  [SerializeDerived(typeof (PanelClock))]
  [SerializeDerived(typeof (PanelMenuCategoryNavigator))]
  [SerializeDerived(typeof (PanelImage))]
  [SerializeDerived(typeof (PanelItemGroupNavigator))]
  [SerializeDerived(typeof (PanelMenuItemNavigator))]
  [SerializeDerived(typeof (PanelModGroup))]
  [SerializeDerived(typeof (PanelKioskMenuCategoryNavigator))]
  [SerializeDerived(typeof (PanelModItemNavigator))]
  [SerializeDerived(typeof (PanelKioskMenuItemNavigator))]
  [SerializeDerived(typeof (PanelNumPad))]
  [SerializeDerived(typeof (PanelModOrder))]
  [SerializeDerived(typeof (PanelOrder))]
  [SerializeDerived(typeof (PivotSeatControl))]
  [SerializeDerived(typeof (TenderControl))]
  [SerializeDerived(typeof (TippablePayments))]
  [SerializeDerived(typeof (PanelSeparator))]
  [SerializeDerived(typeof (PanelTable))]
  [SerializeDerived(typeof (PanelWaitList))]
  [SerializeDerived(typeof (RefundablePayments))]
  [XmlSerializeDerived(typeof (GroupDecoration), "GroupDecoration")]
  [XmlSerializeDerived(typeof (KeyIngredientSummaryControl), "KeyIngredientSummary")]
  [XmlSerializeDerived(typeof (LabelControl), "Label")]
  [XmlSerializeDerived(typeof (LaneControl), "Lane")]
  [XmlSerializeDerived(typeof (LanePreview), "LanePreview")]
  [XmlSerializeDerived(typeof (PartyListControl), "PartyList")]
  [XmlSerializeDerived(typeof (PanelButton), "Button")]
  [XmlSerializeDerived(typeof (PanelClock), "Clock")]
  [XmlSerializeDerived(typeof (PanelMenuCategoryNavigator), "CategoryNavigator")]
  [XmlSerializeDerived(typeof (PanelImage), "Image")]
  [XmlSerializeDerived(typeof (PanelItemGroupNavigator), "ItemGroupNavigator")]
  [XmlSerializeDerived(typeof (PanelMenuItemNavigator), "MenuItemNavigator")]
  [XmlSerializeDerived(typeof (PanelModGroup), "ModifierGroup")]
  [XmlSerializeDerived(typeof (PanelKioskMenuCategoryNavigator), "KioskMenuCategoryNavigator")]
  [XmlSerializeDerived(typeof (PanelModItemNavigator), "ModifierNavigator")]
  [XmlSerializeDerived(typeof (PanelKioskMenuItemNavigator), "KioskMenuItemNavigator")]
  [XmlSerializeDerived(typeof (PanelNumPad), "NumPad")]
  [XmlSerializeDerived(typeof (PanelModOrder), "ModOrder")]
  [XmlSerializeDerived(typeof (PanelOrder), "Order")]
  [XmlSerializeDerived(typeof (PivotSeatControl), "PivotSeat")]
  [XmlSerializeDerived(typeof (TenderControl), "Tender")]
  [XmlSerializeDerived(typeof (TippablePayments), "TippablePayment")]
  [XmlSerializeDerived(typeof (PanelReportViewer), "ReportViewer")]
  [XmlSerializeDerived(typeof (PanelSeparator), "Separator")]
  [XmlSerializeDerived(typeof (PanelTable), "Table")]
  [XmlSerializeDerived(typeof (PanelWaitList), "WaitList")]
  [XmlSerializeDerived(typeof (RefundablePayments), "RefundablePayment")]
  public abstract class PanelControl : SettingsObjectBase
  {
    // Set only by the constructors and never read or written by the serializers, so a control's
    // type always comes from the constructor of its concrete class.
    private readonly PanelControlType _type;

    [Browsable(false)]
    public PanelControlType ControlType { get { return _type; } }

    // 3 is also the constant passed in both XML methods; a control built in code starts at 0
    // unless it is set.
    [XmlSerializeDefault("3")]
    [Description("Style")]
    public sbyte ControlStyle { get; set; }

    // Both constructors that take an argument set this to true, matching the XML default.
    [Browsable(false)]
    [XmlSerializeDefault("true")]
    public bool IsCanBeDeleted { get; set; }

    [Category("Size & Position")]
    [Description("X coordinate of the button.")]
    public short Left { get; set; }

    [Category("Size & Position")]
    [Description("Y coordinate of the button.")]
    public short Top { get; set; }

    [Category("Size & Position")]
    [Description("Width of the button.")]
    public short Width { get; set; }

    [Category("Size & Position")]
    [Description("Height of the button.")]
    public short Height { get; set; }

    [Category("Appearance")]
    [Description("Corner radius of the button.")]
    [XmlSerializeDefault("0")]
    public byte CornerRadius { get; set; }

    [XmlSerializeDefault("false")]
    public bool ShadowEnabled { get; set; }

    // Like the position and size fields, it is written to XML without a default argument.
    public short ZOrder { get; set; }

    // Leaves _type at its enum's default value, because only the other constructors assign it.
    internal PanelControl()
    {
      IsCanBeDeleted = true;
    }

    protected internal PanelControl(PanelControlType type)
    {
      _type = type;
      IsCanBeDeleted = true;
    }

    // Copies the control type and the geometry and style fields; derived copy constructors call
    // this before copying their own fields.
    protected internal PanelControl(PanelControl source)
    {
      _type = source._type;
      Left = source.Left;
      Top = source.Top;
      Width = source.Width;
      Height = source.Height;
      ControlStyle = source.ControlStyle;
      CornerRadius = source.CornerRadius;
      IsCanBeDeleted = source.IsCanBeDeleted;
    }

    // The order here must match Write(IWriter) exactly, with ControlStyle as a signed byte, four
    // 16-bit geometry values, a byte radius and a 16-bit ZOrder. Derived Read methods read their
    // own data only after this returns, so a change here shifts every subclass's fields too.
    protected override void Read(IReader reader)
    {
      base.Read(reader);
      ControlStyle = reader.ReadSByte();
      IsCanBeDeleted = reader.ReadBoolean();
      Left = reader.ReadInt16();
      Top = reader.ReadInt16();
      Width = reader.ReadInt16();
      Height = reader.ReadInt16();
      CornerRadius = reader.ReadByte();
      ShadowEnabled = reader.ReadBoolean();
      ZOrder = reader.ReadInt16();
    }

    // Mirror of Read(IReader); both must change together.
    protected override void Write(IWriter writer)
    {
      base.Write(writer);
      writer.WriteSByte(ControlStyle);
      writer.WriteBoolean(IsCanBeDeleted);
      writer.WriteInt16(Left);
      writer.WriteInt16(Top);
      writer.WriteInt16(Width);
      writer.WriteInt16(Height);
      writer.WriteByte(CornerRadius);
      writer.WriteBoolean(ShadowEnabled);
      writer.WriteInt16(ZOrder);
    }

    // Geometry and ZOrder pass their current values as the second argument, while style,
    // deletability, radius and shadow pass the attribute constants.
    protected override void Read(IXmlReader reader)
    {
      base.Read(reader);
      ControlStyle = reader.ReadSByte("ControlStyle", 3);
      IsCanBeDeleted = reader.ReadBoolean("IsCanBeDeleted", true);
      Left = reader.ReadInt16("Left", Left);
      Top = reader.ReadInt16("Top", Top);
      Width = reader.ReadInt16("Width", Width);
      Height = reader.ReadInt16("Height", Height);
      CornerRadius = reader.ReadByte("CornerRadius", 0);
      ShadowEnabled = reader.ReadBoolean("ShadowEnabled", false);
      ZOrder = reader.ReadInt16("ZOrder", ZOrder);

      // Some buttons were previously written with a different tag position (PositionX/Y)
      var x = reader.ReadInt16("PositionX", -1);
      // -1 marks a PositionX/PositionY value that is not to be used. For example, Left="10"
      // together with PositionX="25" ends with Left 25, and a PositionX of -1 leaves Left at 10.
      if (x != -1)
      {
        Left = x;
      }
      var y = reader.ReadInt16("PositionY", -1);
      if (y != -1)
      {
        Top = y;
      }
    }

    // Writes only Left and Top; PositionX and PositionY are never emitted, so saving moves an
    // older file to the newer position tags.
    protected override void Write(IXmlWriter writer)
    {
      base.Write(writer);
      writer.WriteSByte("ControlStyle", ControlStyle, 3);
      writer.WriteBoolean("IsCanBeDeleted", IsCanBeDeleted, true);
      writer.WriteInt16("Left", Left);
      writer.WriteInt16("Top", Top);
      writer.WriteInt16("Width", Width);
      writer.WriteInt16("Height", Height);
      writer.WriteByte("CornerRadius", CornerRadius, 0);
      writer.WriteBoolean("ShadowEnabled", ShadowEnabled, false);
      writer.WriteInt16("ZOrder", ZOrder);
    }


    // Holds the tag name for each control type. Lookups use the default ordinal, case-sensitive
    // string comparer, so tag names must match exactly.
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static readonly Dictionary<string, Type> _xmlNameTypeMap = new Dictionary<string, Type>
    {
      {"GroupDecoration", typeof (GroupDecoration)},
      {"KeyIngredientSummary", typeof (KeyIngredientSummaryControl)},
      {"Label", typeof (LabelControl)},
      {"Lane", typeof (LaneControl)},
      {"PartyList", typeof (PartyListControl)},
      {"Button", typeof (PanelButton)},
      {"Clock", typeof (PanelClock)},
      {"CategoryNavigator", typeof (PanelMenuCategoryNavigator)},
      {"Image", typeof (PanelImage)},
      {"ItemGroupNavigator", typeof (PanelItemGroupNavigator)},
      {"MenuItemNavigator", typeof (PanelMenuItemNavigator)},
      {"ModifierGroup", typeof (PanelModGroup)},
      {"KioskMenuCategoryNavigator", typeof (PanelKioskMenuCategoryNavigator)},
      {"ModifierNavigator", typeof (PanelModItemNavigator)},
      {"KioskMenuItemNavigator", typeof (PanelKioskMenuItemNavigator)},
      {"NumPad", typeof (PanelNumPad)},
      {"ModOrder", typeof (PanelModOrder)},
      {"Order", typeof (PanelOrder)},
      {"PivotSeat", typeof (PivotSeatControl)},
      {"Tender", typeof (TenderControl)},
      {"TippablePayment", typeof (TippablePayments)},
      {"ReportViewer", typeof (PanelReportViewer)},
      {"Separator", typeof (PanelSeparator)},
      {"Table", typeof (PanelTable)},
      {"WaitList", typeof (PanelWaitList)},
      {"LanePreview", typeof (LanePreview)},
      {"RefundablePayment", typeof (RefundablePayments)}
    };

    // Returns the shared static instance, so any change made through it affects every caller.
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static Dictionary<string, Type> XmlNameTypeMap { get { return _xmlNameTypeMap; } }

    // Exact inverse of the name-to-type map: each type has one tag and each tag maps back to that
    // type.
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static readonly Dictionary<Type, string> _xmlTypeNameMap = new Dictionary<Type, string>
    {
      {typeof (GroupDecoration), "GroupDecoration"},
      {typeof (KeyIngredientSummaryControl), "KeyIngredientSummary"},
      {typeof (LabelControl), "Label"},
      {typeof (LaneControl), "Lane"},
      {typeof (PartyListControl), "PartyList"},
      {typeof (PanelButton), "Button"},
      {typeof (PanelClock), "Clock"},
      {typeof (PanelMenuCategoryNavigator), "CategoryNavigator"},
      {typeof (PanelImage), "Image"},
      {typeof (PanelItemGroupNavigator), "ItemGroupNavigator"},
      {typeof (PanelMenuItemNavigator), "MenuItemNavigator"},
      {typeof (PanelModGroup), "ModifierGroup"},
      {typeof (PanelKioskMenuCategoryNavigator), "KioskMenuCategoryNavigator"},
      {typeof (PanelModItemNavigator), "ModifierNavigator"},
      {typeof (PanelKioskMenuItemNavigator), "KioskMenuItemNavigator"},
      {typeof (PanelNumPad), "NumPad"},
      {typeof (PanelModOrder), "ModOrder"},
      {typeof (PanelOrder), "Order"},
      {typeof (PivotSeatControl), "PivotSeat"},
      {typeof (TenderControl), "Tender"},
      {typeof (TippablePayments), "TippablePayment"},
      {typeof (PanelReportViewer), "ReportViewer"},
      {typeof (PanelSeparator), "Separator"},
      {typeof (PanelTable), "Table"},
      {typeof (PanelWaitList), "WaitList"},
      {typeof (LanePreview), "LanePreview"},
      {typeof (RefundablePayments), "RefundablePayment"}
    };

    // Returns the shared static instance, as XmlNameTypeMap does.
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static Dictionary<Type, string> XmlTypeNameMap { get { return _xmlTypeNameMap; } }
  }
}
