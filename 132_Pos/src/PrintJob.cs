/*
 * Builds a receipt or label print job as an ordered list of item objects and then turns that list
 * into printer text. Callers append content through the Add methods and append formatting changes
 * through the write-only and state-tracking properties. GetPrinterStrings then asks each item, in
 * list order, to render itself at a given column width. The nested item classes all derive from
 * PrintJobItemBase and can each write and read themselves in a binary and an XML form. PrintJob's
 * own ISerialize methods tag every item with a numeric code so the right class can be rebuilt on
 * read. The XML form uses the name maps kept on PrintJobItemBase instead.
 */
using System;
using Syrator.Collections.Generic;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Syrator.Hardware;
using Pos.Interfaces;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace Pos
{
    /// <summary>
    /// A print job. The item list is the only content, and three routing ids travel with it. The
    /// _bold, _doubleHeight and _doubleWidth flags mirror the last SetBold, SetDoubleHeight and
    /// SetDoubleWidth that this instance's own properties appended. Neither ISerialize nor
    /// IXmlSerialize reads or writes these flags.
    /// </summary>
    [Serializable]
    public class PrintJob : IPrintJob, ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Maps each PrintJobItemType member name to its value, for example "Cut" to
        /// PrintJobItemType.Cut. The static constructor fills it once per process.
        /// </summary>
        private static readonly Dictionary<string, PrintJobItemType> _printJobTypeLookup = new Dictionary<string, PrintJobItemType>();
        
        /// <summary>
        /// Runs before the first use of PrintJob. If it throws, the type stays unusable and later
        /// accesses raise TypeInitializationException.
        /// </summary>
        static PrintJob()
        {
            foreach (PrintJobItemType type in Enum.GetValues(typeof(PrintJobItemType)))
            {
                // Dictionary.Add throws on a repeated key. Member names are unique within an enum,
                // so each pass adds a new entry.
                _printJobTypeLookup.Add(Enum.GetName(typeof(PrintJobItemType), type), type);
            }
        }

        /// <summary>
        /// Local record of the last bold value this instance appended. The Bold setter compares
        /// against it so that it appends a SetBold only when the value changes.
        /// </summary>
        [SerializeIgnore]
        [XmlSerializeIgnore]
        private bool _bold = false;
        [SerializeIgnore]
        [XmlSerializeIgnore]
        private bool _doubleHeight = false;
        [SerializeIgnore]
        [XmlSerializeIgnore]
        private bool _doubleWidth = false;
        /// <summary>
        /// The ordered item list. Items are rendered and serialized in exactly this order, so the
        /// position of each formatting item decides which content it applies to.
        /// </summary>
        private List<PrintJobItemBase> _items = new List<PrintJobItemBase>();

        /// <summary>
        /// The printer id given at construction. Unlike PrinterId, nothing in this class changes it
        /// after the constructor except deserialization.
        /// </summary>
        public int OriginalPrinterId { get; set; }
        /// <summary>
        /// The register id passed to the two-argument constructor as sourceRegister.
        /// </summary>
        public int OriginalTerminalId { get; set; }
        /// <summary>
        /// The current target printer. The constructor sets it to the same value as
        /// OriginalPrinterId, and callers can redirect it afterwards through this setter.
        /// </summary>
        public int PrinterId { get; set; }
        /// <summary>
        /// The setter swaps in the caller's list object itself. Later Add calls and property
        /// setters therefore append to that list.
        /// </summary>
        public List<PrintJobItemBase> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        public PrintJob() { }

        /// <summary>
        /// Both printer ids start out equal. For example, PrintJob(3, 7) sets OriginalTerminalId to
        /// 3 and sets both OriginalPrinterId and PrinterId to 7.
        /// </summary>
        public PrintJob(int sourceRegister, int targetPrinterId)
        {
            OriginalPrinterId = PrinterId = targetPrinterId;
            OriginalTerminalId = sourceRegister;
        }

        /// <summary>
        /// Produces the copy through BinarySerializer.Clone from Syrator.Foundation.Serialization
        /// instead of copying fields by hand.
        /// </summary>
        public PrintJob Clone()
        {
            return BinarySerializer.Clone<PrintJob>(this);
        }

        /// <summary>
        /// Base of every print item. Each SerializeDerived and XmlSerializeDerived attribute names
        /// a concrete item class. The XML names here must match _xmlNameTypeMap and
        /// _xmlTypeNameMap; SetCenter, for example, is "Center" in all three places. A new item
        /// class needs an entry in both attribute lists, both maps, PrintJobItemType, and both
        /// binary code tables in PrintJob.
        /// </summary>
        [SerializeDerived(typeof(BarCode))]
        [SerializeDerived(typeof(CenterRightLine))]
        [SerializeDerived(typeof(CenteredLine))]
        [SerializeDerived(typeof(Cut))]
        [SerializeDerived(typeof(FilledLine))]
        [SerializeDerived(typeof(Image))]
        [SerializeDerived(typeof(Justify))]
        [SerializeDerived(typeof(LeftAndRightLine))]
        [SerializeDerived(typeof(LeftCenterLine))]
        [SerializeDerived(typeof(LeftCenterRightLine))]
        [SerializeDerived(typeof(LeftLine))]
        [SerializeDerived(typeof(LineFeed))]
        [SerializeDerived(typeof(QRCode))]
        [SerializeDerived(typeof(RightLine))]
        [SerializeDerived(typeof(SetBold))]
        [SerializeDerived(typeof(SetBottom))]
        [SerializeDerived(typeof(SetBottomLineCount))]
        [SerializeDerived(typeof(SetCenter))]
        [SerializeDerived(typeof(SetDoubleHeight))]
        [SerializeDerived(typeof(SetDoubleWidth))]
        [SerializeDerived(typeof(SetFontB))]
        [SerializeDerived(typeof(SetHeight))]
        [SerializeDerived(typeof(SetOrientation))]
        [SerializeDerived(typeof(SetRed))]
        [SerializeDerived(typeof(SetReverse))]
        [SerializeDerived(typeof(SetSeparation))]
        [SerializeDerived(typeof(SetWidth))]
        [SerializeDerived(typeof(SetWrap))]
        [SerializeDerived(typeof(Text))]
        [XmlSerializeDerived(typeof(BarCode), "BarCode")]
        [XmlSerializeDerived(typeof(CenterRightLine), "CenterRightLine")]
        [XmlSerializeDerived(typeof(CenteredLine), "CenteredLine")]
        [XmlSerializeDerived(typeof(Cut), "Cut")]
        [XmlSerializeDerived(typeof(FilledLine), "FilledLine")]
        [XmlSerializeDerived(typeof(Image), "Image")]
        [XmlSerializeDerived(typeof(Justify), "Justify")]
        [XmlSerializeDerived(typeof(LeftAndRightLine), "LeftAndRightLine")]
        [XmlSerializeDerived(typeof(LeftCenterLine), "LeftCenterLine")]
        [XmlSerializeDerived(typeof(LeftCenterRightLine), "LeftCenterRightLine")]
        [XmlSerializeDerived(typeof(LeftLine), "LeftLine")]
        [XmlSerializeDerived(typeof(LineFeed), "LineFeed")]
        [XmlSerializeDerived(typeof(QRCode), "QRCode")]
        [XmlSerializeDerived(typeof(RightLine), "RightLine")]
        [XmlSerializeDerived(typeof(SetBold), "SetBold")]
        [XmlSerializeDerived(typeof(SetBottom), "SetBottom")]
        [XmlSerializeDerived(typeof(SetBottomLineCount), "SetBottomLineCount")]
        [XmlSerializeDerived(typeof(SetCenter), "Center")]
        [XmlSerializeDerived(typeof(SetDoubleHeight), "SetDoubleHeight")]
        [XmlSerializeDerived(typeof(SetDoubleWidth), "SetDoubleWidth")]
        [XmlSerializeDerived(typeof(SetFontB), "SetFontB")]
        [XmlSerializeDerived(typeof(SetHeight), "SetHeight")]
        [XmlSerializeDerived(typeof(SetOrientation), "SetOrientation")]
        [XmlSerializeDerived(typeof(SetRed), "SetRed")]
        [XmlSerializeDerived(typeof(SetReverse), "SetReverse")]
        [XmlSerializeDerived(typeof(SetSeparation), "SetSeparation")]
        [XmlSerializeDerived(typeof(SetWidth), "SetWidth")]
        [XmlSerializeDerived(typeof(SetWrap), "SetWrap")]
        [XmlSerializeDerived(typeof(Text), "Text")]
        public abstract class PrintJobItemBase : ISerialize, IXmlSerialize
        {
            // Line terminator appended by the line-style items. It is a bare line feed, with no
            // carriage return.
            protected const string NewLine = "\n";
            // Reverse of PrintJob's name lookup: it maps each PrintJobItemType value to its member
            // name. Subclasses reach it through PintJobTypeNameLookup.
            private static readonly Dictionary<PrintJobItemType, string> _printJobTypeNameLookup = new Dictionary<PrintJobItemType, string>();
            // Set only by the constructor. It is excluded from both serialized forms because each
            // concrete class passes a fixed type to the base constructor.
            [SerializeIgnore]
            [XmlSerializeIgnore]
            private readonly PrintJobItemType _type;

            // XML element name to concrete class. PrintJob's IXmlSerialize.Read hands it to
            // ReadObjectTypedList so that each "Item" element can be built as the right subclass.
            [EditorBrowsable(EditorBrowsableState.Never)]
            private static readonly Dictionary<string, Type> _xmlNameTypeMap;

            // Concrete class to XML element name. This is the inverse of _xmlNameTypeMap and is
            // used on write. The two maps must stay exact inverses, or a written job would not
            // read back.
            [EditorBrowsable(EditorBrowsableState.Never)]
            private static readonly Dictionary<Type, string> _xmlTypeNameMap;

            // Flags written as a UInt32 in binary form and as an enum in XML. Line-style
            // subclasses override this property with an EndsWithNewLine initializer, so that value
            // is their default. The XML reader keeps it when the element is missing.
            public virtual PrintJobAttributes Attributes { get; set; }

            [SerializeIgnore]
            [XmlSerializeIgnore]
            public PrintJobItemType PrintJobItemType
            {
                get { return _type; }
            }

            // Exposes the shared value-to-name dictionary to subclasses. It is the same instance
            // for every item.
            protected Dictionary<PrintJobItemType, string> PintJobTypeNameLookup
            {
                get { return _printJobTypeNameLookup; }
            }

            // Protected internal, so only subclasses and this assembly can fix an item's type.
            // Each concrete class passes its own PrintJobItemType value.
            protected internal PrintJobItemBase(PrintJobItemType type)
            {
                _type = type;
            }

            // Both XML maps hold the same 29 classes. Each concrete item class appears once in
            // each map.
            static PrintJobItemBase()
            {
                _xmlNameTypeMap = new Dictionary<string, Type>
                                      {
                                          {"BarCode", typeof (BarCode)},
                                          {"Center", typeof (SetCenter)},
                                          {"CenterRightLine", typeof (CenterRightLine)},
                                          {"CenteredLine", typeof (CenteredLine)},
                                          {"Cut", typeof (Cut)},
                                          {"FilledLine", typeof (FilledLine)},
                                          {"Image", typeof (Image)},
                                          {"Justify", typeof (Justify)},
                                          {"LeftAndRightLine", typeof (LeftAndRightLine)},
                                          {"LeftCenterLine", typeof (LeftCenterLine)},
                                          {"LeftCenterRightLine", typeof (LeftCenterRightLine)},
                                          {"LeftLine", typeof (LeftLine)},
                                          {"LineFeed", typeof (LineFeed)},
                                          {"QRCode", typeof (QRCode)},
                                          {"RightLine", typeof (RightLine)},
                                          {"SetBold", typeof (SetBold)},
                                          {"SetBottom", typeof (SetBottom)},
                                          {"SetBottomLineCount", typeof (SetBottomLineCount)},
                                          {"SetDoubleHeight", typeof (SetDoubleHeight)},
                                          {"SetDoubleWidth", typeof (SetDoubleWidth)},
                                          {"SetFontB", typeof (SetFontB)},
                                          {"SetHeight", typeof (SetHeight)},
                                          {"SetOrientation", typeof (SetOrientation)},
                                          {"SetRed", typeof (SetRed)},
                                          {"SetReverse", typeof (SetReverse)},
                                          {"SetSeparation", typeof (SetSeparation)},
                                          {"SetWidth", typeof (SetWidth)},
                                          {"SetWrap", typeof (SetWrap)},
                                          {"Text", typeof (Text)}
                                      };
                // Built entry for entry as the inverse of _xmlNameTypeMap. Keep the two lists in
                // the same order when editing them, so a missing pair is easy to spot.
                _xmlTypeNameMap = new Dictionary<Type, string>
                                      {
                                          {typeof (BarCode), "BarCode"},
                                          {typeof (SetCenter), "Center"},
                                          {typeof (CenterRightLine), "CenterRightLine"},
                                          {typeof (CenteredLine), "CenteredLine"},
                                          {typeof (Cut), "Cut"},
                                          {typeof (FilledLine), "FilledLine"},
                                          {typeof (Image), "Image"},
                                          {typeof (Justify), "Justify"},
                                          {typeof (LeftAndRightLine), "LeftAndRightLine"},
                                          {typeof (LeftCenterLine), "LeftCenterLine"},
                                          {typeof (LeftCenterRightLine), "LeftCenterRightLine"},
                                          {typeof (LeftLine), "LeftLine"},
                                          {typeof (LineFeed), "LineFeed"},
                                          {typeof (QRCode), "QRCode"},
                                          {typeof (RightLine), "RightLine"},
                                          {typeof (SetBold), "SetBold"},
                                          {typeof (SetBottom), "SetBottom"},
                                          {typeof (SetBottomLineCount), "SetBottomLineCount"},
                                          {typeof (SetDoubleHeight), "SetDoubleHeight"},
                                          {typeof (SetDoubleWidth), "SetDoubleWidth"},
                                          {typeof (SetFontB), "SetFontB"},
                                          {typeof (SetHeight), "SetHeight"},
                                          {typeof (SetOrientation), "SetOrientation"},
                                          {typeof (SetRed), "SetRed"},
                                          {typeof (SetReverse), "SetReverse"},
                                          {typeof (SetSeparation), "SetSeparation"},
                                          {typeof (SetWidth), "SetWidth"},
                                          {typeof (SetWrap), "SetWrap"},
                                          {typeof (Text), "Text"}
                                      };
                // Enum.GetValues yields one entry per member. If two members ever shared a value,
                // Add would throw here and the whole item hierarchy would fail to initialize.
                foreach (PrintJobItemType type in Enum.GetValues(typeof(PrintJobItemType)))
                {
                    _printJobTypeNameLookup.Add(type, Enum.GetName(typeof(PrintJobItemType), type));
                }
            }

            // Encoding.Default depends on the platform and machine. Bytes produced here must be
            // decoded with the same encoding, as Base64StringToString does.
            protected static byte[] GetBytes(string s)
            {
                return Encoding.Default.GetBytes(s);
            }

            // The base renders nothing. Subclasses that send no text, such as Image which does not
            // override this, contribute an empty string to GetPrinterStrings.
            public virtual string GetPrinterString(int width)
            {
                return string.Empty;
            }

            // Inverse of StringToBase64String. It decodes the Base64 text to bytes and then to a
            // string with Encoding.Default. Convert.FromBase64String throws FormatException on
            // text that is not valid Base64.
            protected static string Base64StringToString(string base64)
            {
                // Null and empty pass straight through, so a missing XML value stays null instead
                // of becoming an empty string.
                if (string.IsNullOrEmpty(base64)) return base64;
                byte[] data = Convert.FromBase64String(base64);
                return Encoding.Default.GetString(data, 0, data.Length);
            }

            // Used for XML output so that any characters survive as plain Base64 text. Null and
            // empty are returned unchanged, like the decoder does.
            protected static string StringToBase64String(string theString)
            {
                if (string.IsNullOrEmpty(theString)) return theString;
                return Convert.ToBase64String(GetBytes(theString));
            }

            // The explicit interface methods only forward to the protected virtual overloads.
            // Subclasses override those overloads instead of re-implementing the interface.
            void ISerialize.Read(IReader reader)
            {
                Read(reader);
            }

            void ISerialize.Write(IWriter writer)
            {
                Write(writer);
            }

            // Every subclass override calls this first. In each item's binary record, the 32-bit
            // Attributes therefore comes before the subclass fields, and reads must consume fields
            // in the same order as writes.
            protected virtual void Read(IReader reader)
            {
                Attributes = (PrintJobAttributes) reader.ReadUInt32();
            }

            protected virtual void Write(IWriter writer)
            {
                writer.WriteUInt32((uint) Attributes);
            }

            void IXmlSerialize.Read(IXmlReader reader)
            {
                Read(reader);
            }

            void IXmlSerialize.Write(IXmlWriter writer)
            {
                Write(writer);
            }

            // Passes the current Attributes as the fallback. An item whose XML lacks the element
            // keeps its initializer value, for example EndsWithNewLine for the line types.
            protected virtual void Read(IXmlReader reader)
            {
                Attributes = reader.ReadEnum("Attributes", Attributes);
            }

            protected virtual void Write(IXmlWriter writer)
            {
                writer.WriteEnum("Attributes", Attributes);
            }

            // Public static accessors for the two maps. PrintJob passes them to the typed-list XML
            // reader and writer.
            [EditorBrowsable(EditorBrowsableState.Never)]
            public static Dictionary<string, Type> XmlNameTypeMap
            {
                get { return _xmlNameTypeMap; }
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public static Dictionary<Type, string> XmlTypeNameMap
            {
                get { return _xmlTypeNameMap; }
            }
        }

        /// <summary>
        /// Shared base for items that hold a single string: CenteredLine, FilledLine, LeftLine,
        /// RightLine and Text. It alone stores XML text as Base64, while other items write their
        /// strings as they are.
        /// </summary>
        public abstract class PrintText : PrintJobItemBase
        {
            /// <summary>
            /// May be null. The binary form keeps null distinct from empty through ReadStringNull
            /// and WriteStringNull.
            /// </summary>
            [SerializeNull]
            private string _text;

            public string Text
            {
                get { return _text; }
            }

            /// <summary>
            /// Delegates to the two-argument constructor with null text.
            /// </summary>
            protected internal PrintText(PrintJobItemType type) : this(type, null) { }

            protected internal PrintText(PrintJobItemType type, string text) : base(type)
            {
                _text = text;
            }

            protected override void Read(IReader reader)
            {
                base.Read(reader);
                // Read after base.Read, matching the order Write uses: Attributes first, then the
                // text.
                _text = reader.ReadStringNull();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteStringNull(_text);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                // Tries "Text" first and falls back to a "Line" element when "Text" is missing or
                // empty. Whichever value is found is treated as Base64.
                string text = reader.ReadString("Text", null);
                if (string.IsNullOrEmpty(text))
                {
                    text = reader.ReadString("Line", null);
                }

                // Decodes whatever was found. If neither element has a value, _text becomes null
                // or empty and no decoding happens.
                _text = Base64StringToString(text);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                // Always writes the "Text" element as Base64, never "Line".
                writer.WriteString("Text", StringToBase64String(_text));
            }
        }

        /// <summary>
        /// Renders its text centred in the given width and ends the line with NewLine.
        /// </summary>
        public class CenteredLine : PrintText
        {
            public CenteredLine() : this(null) { }

            /// <summary>
            /// Overrides the base default so a new or XML-read item carries EndsWithNewLine unless
            /// the stored data says otherwise.
            /// </summary>
            public override PrintJobAttributes Attributes { get; set; } = PrintJobAttributes.EndsWithNewLine;

            public CenteredLine(string line) : base(PrintJobItemType.CenteredLine, line) { }

            public override string GetPrinterString(int width)
            {
                return GetCenteredLine(Text, width);
            }

            /// <summary>
            /// Puts the extra space on the left when the gap is odd. For width 10 and "abc", (10 -
            /// 3 + 1) / 2 = 4 leading spaces, so the output is four spaces, "abc" and a line feed.
            /// The right side is not padded.
            /// </summary>
            private static string GetCenteredLine(string line, int width)
            {
                StringBuilder sb = new StringBuilder();
                if (!string.IsNullOrEmpty(line))
                {
                    // A line as wide as or wider than the width gets no padding and is not
                    // truncated.
                    if (line.Length < width)
                    {
                        sb.Append(' ', ((width - line.Length + 1) / 2));
                    }
                    sb.Append(line);
                }
                // Null or empty text still yields a line feed, which prints a blank line.
                sb.Append(NewLine);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Carries raw barcode data and a symbology. GetPrinterString returns only the data, so the
        /// text output does not include the symbology.
        /// </summary>
        public class BarCode : PrintJobItemBase
        {
            [SerializeNull]
            public string Data { get; set; }
            /// <summary>
            /// Code39 is the default in the parameterless constructor and in both XML read and
            /// write.
            /// </summary>
            [XmlSerializeDefault("BarcodeSymbology.Code39")]
            public BarcodeSymbology Symbology { get; set; }

            public BarCode() : this(string.Empty, BarcodeSymbology.Code39) { }

            public BarCode(string data, BarcodeSymbology symbology) : base(PrintJobItemType.BarCode)
            {
                Data = data;
                Symbology = symbology;
            }

            /// <summary>
            /// Returns Data unchanged. The result can be null when null was passed in or read from
            /// a binary record.
            /// </summary>
            public override string GetPrinterString(int width)
            {
                return Data;
            }

            protected override void Read(IReader reader)
            {
                base.Read(reader);
                Data = reader.ReadStringNull();
                // Symbology is stored as a 32-bit integer in binary form, after the data string.
                Symbology = (BarcodeSymbology)reader.ReadInt32();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteStringNull(Data);
                writer.WriteInt32((int)Symbology);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                Data = reader.ReadString("Data", Data);
                // Unlike the other fields, the fallback is the fixed Code39 rather than the
                // current value.
                Symbology = reader.ReadEnum("Symbology", BarcodeSymbology.Code39);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteString("Data", Data);
                writer.WriteEnum("Symbology", Symbology, BarcodeSymbology.Code39);
            }
        }

        /// <summary>
        /// Holds QR code data. GetPrinterString returns the raw data string without a line feed.
        /// </summary>
        public class QRCode : PrintJobItemBase
        {
            [SerializeNull]
            public string Data { get; set; }

            public QRCode() : this(string.Empty) { }

            public QRCode(string data) : base(PrintJobItemType.QRCode)
            {
                Data = data;
            }

            /// <summary>
            /// Returns Data unchanged, which may be null.
            /// </summary>
            public override string GetPrinterString(int width)
            {
                return Data;
            }

            protected override void Read(IReader reader)
            {
                base.Read(reader);
                Data = reader.ReadStringNull();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteStringNull(Data);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                Data = reader.ReadString("Data", Data);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteString("Data", Data);
            }
        }

        /// <summary>
        /// Alignment setting. It renders no text; its value is only available to code that reads
        /// Justification.
        /// </summary>
        public class Justify : PrintJobItemBase
        {
            public JustificationType Justification { get; private set; }

            public Justify() : this(JustificationType.Left) { }

            public Justify(JustificationType justification) : base(PrintJobItemType.Justify)
            {
                Justification = justification;
            }

            public override string GetPrinterString(int width)
            {
                return string.Empty;
            }

            protected override void Read(IReader reader)
            {
                base.Read(reader);
                // Stored as one byte. JustificationType values must fit in 0–255 to survive a
                // binary round trip.
                Justification = (JustificationType)reader.ReadByte();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteByte((byte)Justification);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                Justification = reader.ReadEnum("Justification", Justification);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteEnum("Justification", Justification);
            }
        }

        /// <summary>
        /// Label orientation setting. It renders no text and defaults to Horizontal.
        /// </summary>
        public class SetOrientation : PrintJobItemBase
        {
            public LabelOrientation Orientation { get; private set; }

            public SetOrientation() : this(LabelOrientation.Horizontal) { }

            public SetOrientation(LabelOrientation orientation) : base(PrintJobItemType.Orientation)
            {
                Orientation = orientation;
            }

            public override string GetPrinterString(int width)
            {
                return string.Empty;
            }

            protected override void Read(IReader reader)
            {
                base.Read(reader);
                // Stored as one byte in binary form, like Justify.
                Orientation = (LabelOrientation)reader.ReadByte();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteByte((byte)Orientation);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                Orientation = reader.ReadEnum("Orientation", Orientation);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteEnum("Orientation", Orientation);
            }
        }

        /// <summary>
        /// Paper cut item. It renders as an escape sequence that carries the stored percent value.
        /// </summary>
        public class Cut : PrintJobItemBase
        {
            private byte _cutPercent;

            /// <summary>
            /// Convert.ToByte(0.0) is 0, so the parameterless constructor stores 0. PrintJob.AddCut
            /// supplies 85 by default instead.
            /// </summary>
            public Cut() : this(Convert.ToByte(0.0)) { }

            public Cut(byte cutPercent) : base(PrintJobItemType.Cut)
            {
                _cutPercent = cutPercent;
            }

            public override string GetPrinterString(int width)
            {
                // Builds the ESC character (0x1b), a '|', the decimal percent and "fP". For
                // example, Cut(85) renders as ESC + "|85fP", with no line feed.
                return string.Format("{0}|{1}fP", (char) 0x1b, _cutPercent);
            }

            protected override void Read(IReader reader)
            {
                base.Read(reader);
                _cutPercent = reader.ReadByte();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteByte(_cutPercent);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                // Falls back to the current value when the "CutPercent" element is missing.
                _cutPercent = reader.ReadByte("CutPercent", _cutPercent);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteByte("CutPercent", _cutPercent);
            }
        }

        /// <summary>
        /// Bold on/off marker. It renders nothing and only the flag is stored. PrintJob.Bold
        /// appends one only when the tracked bold state changes.
        /// </summary>
        public class SetBold : PrintJobItemBase
        {
            private const string Bold = "Bold";
            private bool _enabled;

            public bool Enabled
            {
                get { return _enabled; }
            }

            public SetBold() : this(false) { }

            public SetBold(bool enabled) : base(PrintJobItemType.Bold)
            {
                _enabled = enabled;
            }

            /// <summary>
            /// Renders nothing; the flag is only available to code that reads Enabled.
            /// </summary>
            public override string GetPrinterString(int width)
            {
                return string.Empty;
            }

            protected override void Read(IReader reader)
            {
                base.Read(reader);
                _enabled = reader.ReadBoolean();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteBoolean(_enabled);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                _enabled = reader.ReadBoolean("Enabled", _enabled);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteBoolean("Enabled", _enabled);
            }
        }

        /// <summary>
        /// On/off item appended by PrintJob.Bottom. It renders nothing.
        /// </summary>
        public class SetBottom : PrintJobItemBase
        {
            public bool Enabled { get; private set; }

            public SetBottom() : this(false) { }

            public SetBottom(bool enabled) : base(PrintJobItemType.Bottom)
            {
                Enabled = enabled;
            }

            public override string GetPrinterString(int width)
            {
                return string.Empty;
            }

            protected override void Read(IReader reader)
            {
                base.Read(reader);
                Enabled = reader.ReadBoolean();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteBoolean(Enabled);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                Enabled = reader.ReadBoolean("Enabled", Enabled);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteBoolean("Enabled", Enabled);
            }
        }

        /// <summary>
        /// Holds a byte count set through PrintJob.BottomLineCount. It renders nothing, and Count
        /// covers 0–255.
        /// </summary>
        public class SetBottomLineCount : PrintJobItemBase
        {
            public byte Count { get; private set; }

            public SetBottomLineCount() : this(Convert.ToByte(0)) { }

            public SetBottomLineCount(byte count) : base(PrintJobItemType.BottomLineCount)
            {
                Count = count;
            }

            public override string GetPrinterString(int width)
            {
                return string.Empty;
            }

            protected override void Read(IReader reader)
            {
                base.Read(reader);
                Count = reader.ReadByte();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteByte(Count);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                Count = reader.ReadByte("Count", Count);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteByte("Count", Count);
            }
        }

        /// <summary>
        /// Centre-alignment toggle. It is the one class whose XML element name, "Center", differs
        /// from its class name.
        /// </summary>
        public class SetCenter : PrintJobItemBase
        {
            private const string Red = "Center";
            private bool _enabled;

            public bool Enabled
            {
                get { return _enabled; }
            }

            public SetCenter() : this(false) { }

            public SetCenter(bool enabled) : base(PrintJobItemType.Center)
            {
                _enabled = enabled;
            }

            public override string GetPrinterString(int width)
            {
                return string.Empty;
            }

            protected override void Read(IReader reader)
            {
                base.Read(reader);
                _enabled = reader.ReadBoolean();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteBoolean(_enabled);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                _enabled = reader.ReadBoolean("Enabled", _enabled);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteBoolean("Enabled", _enabled);
            }
        }

        /// <summary>
        /// Font B toggle, appended by PrintJob.FontB. It renders nothing.
        /// </summary>
        public class SetFontB : PrintJobItemBase
        {
            public bool Enabled { get; private set; }

            public SetFontB() : this(false) { }

            public SetFontB(bool enabled) : base(PrintJobItemType.FontB)
            {
                Enabled = enabled;
            }

            public override string GetPrinterString(int width)
            {
                return string.Empty;
            }

            protected override void Read(IReader reader)
            {
                base.Read(reader);
                Enabled = reader.ReadBoolean();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteBoolean(Enabled);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                Enabled = reader.ReadBoolean("Enabled", Enabled);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteBoolean("Enabled", Enabled);
            }
        }

        /// <summary>
        /// Holds a decimal height set through PrintJob.Height. It renders nothing.
        /// </summary>
        public class SetHeight : PrintJobItemBase
        {
            public decimal Height { get; private set; }

            public SetHeight() : this(decimal.Zero) { }

            public SetHeight(decimal height) : base(PrintJobItemType.Height)
            {
                Height = height;
            }

            public override string GetPrinterString(int width)
            {
                return string.Empty;
            }

            protected override void Read(IReader reader)
            {
                base.Read(reader);
                // The decimal is written and read by the binary writer and reader as a decimal, so
                // no precision is lost in between.
                Height = reader.ReadDecimal();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteDecimal(Height);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                Height = reader.ReadDecimal("Height", Height);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteDecimal("Height", Height);
            }
        }

        /// <summary>
        /// Red printing toggle, appended by PrintJob.Red. It renders nothing.
        /// </summary>
        public class SetRed : PrintJobItemBase
        {
            private const string Red = "Red";
            private bool _enabled;

            public bool Enabled
            {
                get { return _enabled; }
            }

            public SetRed() : this(false) { }

            public SetRed(bool enabled) : base(PrintJobItemType.Red)
            {
                _enabled = enabled;
            }

            public override string GetPrinterString(int width)
            {
                return string.Empty;
            }

            protected override void Read(IReader reader)
            {
                base.Read(reader);
                _enabled = reader.ReadBoolean();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteBoolean(_enabled);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                _enabled = reader.ReadBoolean("Enabled", _enabled);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteBoolean("Enabled", _enabled);
            }
        }

        /// <summary>
        /// Double-height toggle. PrintJob.DoubleHeight appends one only when the tracked value
        /// changes.
        /// </summary>
        public class SetDoubleHeight : PrintJobItemBase
        {
            private const string DoubleHeight = "DoubleHeight";
            private bool _enabled;

            public bool Enabled
            {
                get { return _enabled; }
            }

            public SetDoubleHeight() : this(false) { }

            public SetDoubleHeight(bool enabled) : base(PrintJobItemType.DoubleHeight)
            {
                _enabled = enabled;
            }

            public override string GetPrinterString(int width)
            {
                return string.Empty;
            }

            protected override void Read(IReader reader)
            {
                base.Read(reader);
                _enabled = reader.ReadBoolean();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteBoolean(_enabled);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                _enabled = reader.ReadBoolean("Enabled", _enabled);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteBoolean("Enabled", _enabled);
            }
        }

        /// <summary>
        /// Double-width toggle. PrintJob.DoubleWidth appends one only when the tracked value
        /// changes.
        /// </summary>
        public class SetDoubleWidth : PrintJobItemBase
        {
            private const string DoubleWidth = "DoubleWidth";
            private bool _enabled;

            public bool Enabled
            {
                get { return _enabled; }
            }

            public SetDoubleWidth() : this(false) { }

            public SetDoubleWidth(bool enabled) : base(PrintJobItemType.DoubleWidth)
            {
                _enabled = enabled;
            }

            public override string GetPrinterString(int width)
            {
                return string.Empty;
            }

            protected override void Read(IReader reader)
            {
                base.Read(reader);
                _enabled = reader.ReadBoolean();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteBoolean(_enabled);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                _enabled = reader.ReadBoolean("Enabled", _enabled);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteBoolean("Enabled", _enabled);
            }
        }

        /// <summary>
        /// A line filled with one repeated character, stored as a one-character string in the
        /// inherited text.
        /// </summary>
        public class FilledLine : PrintText
        {
            /// <summary>
            /// The default fill character is '\0', so a default-constructed item renders width NUL
            /// characters.
            /// </summary>
            public FilledLine() : this('\0') { }

            public override PrintJobAttributes Attributes { get; set; } = PrintJobAttributes.EndsWithNewLine;

            /// <summary>
            /// The character is kept as a string so it goes through the same storage and Base64 XML
            /// path as other text items.
            /// </summary>
            public FilledLine(char character) : base(PrintJobItemType.FilledLine, character.ToString()) { }

            public override string GetPrinterString(int width)
            {
                StringBuilder sb = new StringBuilder();
                // Uses only the first character and repeats it width times. For example, '-' at
                // width 5 gives "-----" and a line feed. Text must hold at least one character.
                sb.Append(Text[0], width);
                sb.Append(NewLine);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Refers to an image by byte number. It does not override GetPrinterString, so it renders
        /// as an empty string.
        /// </summary>
        public class Image : PrintJobItemBase
        {
            public byte ImageNumber { get; set; }

            public Image() : this(Convert.ToByte(0)) { }

            public Image(byte imageNumber) : base(PrintJobItemType.Image)
            {
                ImageNumber = imageNumber;
            }

            protected override void Read(IReader reader)
            {
                base.Read(reader);
                ImageNumber = reader.ReadByte();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteByte(ImageNumber);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                ImageNumber = reader.ReadByte("ImageNumber", ImageNumber);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteByte("ImageNumber", ImageNumber);
            }
        }

        /// <summary>
        /// Holds left and centre strings. GetPrinterString returns an empty string, so the text
        /// output has no line for it.
        /// </summary>
        public class LeftCenterLine : PrintJobItemBase
        {
            [SerializeNull]
            public string Center { get; private set; }
            [SerializeNull]
            public string Left { get; private set; }

            public LeftCenterLine() : this(null, null) { }

            public override PrintJobAttributes Attributes { get; set; } = PrintJobAttributes.EndsWithNewLine;

            public LeftCenterLine(string left, string center) : base(PrintJobItemType.LeftCenterLine)
            {
                Center = center;
                Left = left;
            }

            /// <summary>
            /// Produces no text even though the item defaults to EndsWithNewLine.
            /// </summary>
            public override string GetPrinterString(int width)
            {
                return string.Empty;
            }

            /// <summary>
            /// Binary order is Center then Left, which differs from the constructor's (left,
            /// center) order. Write uses the same order.
            /// </summary>
            protected override void Read(IReader reader)
            {
                base.Read(reader);
                Center = reader.ReadStringNull();
                Left = reader.ReadStringNull();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteStringNull(Center);
                writer.WriteStringNull(Left);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                Center = reader.ReadString("Center", Center);
                Left = reader.ReadString("Left", Left);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteString("Center", Center);
                writer.WriteString("Left", Left);
            }
        }

        /// <summary>
        /// Holds centre and right strings. Like LeftCenterLine, it renders as an empty string.
        /// </summary>
        public class CenterRightLine : PrintJobItemBase
        {
            [SerializeNull]
            public string Center { get; private set; }
            [SerializeNull]
            public string Right { get; private set; }

            public CenterRightLine() : this(null, null) { }

            public override PrintJobAttributes Attributes { get; set; } = PrintJobAttributes.EndsWithNewLine;

            public CenterRightLine(string center, string right) : base(PrintJobItemType.CenterRightLine)
            {
                Center = center;
                Right = right;
            }

            public override string GetPrinterString(int width)
            {
                return string.Empty;
            }

            protected override void Read(IReader reader)
            {
                base.Read(reader);
                Center = reader.ReadStringNull();
                Right = reader.ReadStringNull();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteStringNull(Center);
                writer.WriteStringNull(Right);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                Center = reader.ReadString("Center", Center);
                Right = reader.ReadString("Right", Right);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteString("Center", Center);
                writer.WriteString("Right", Right);
            }
        }

        /// <summary>
        /// Three-column line. Left fills the first third, Center is centred within a column the
        /// same width as the first third, and Right is flush to the right edge.
        /// </summary>
        public class LeftCenterRightLine : PrintJobItemBase
        {
            [SerializeNull]
            public string Center { get; private set; }
            [SerializeNull]
            public string Left { get; private set; }
            [SerializeNull]
            public string Right { get; private set; }

            public LeftCenterRightLine() : this(null, null, null) { }

            public override PrintJobAttributes Attributes { get; set; } = PrintJobAttributes.EndsWithNewLine;

            public LeftCenterRightLine(string left, string center, string right) : base(PrintJobItemType.LeftCenterRightLine)
            {
                Left = left;
                Center = center;
                Right = right;
            }

            /// <summary>
            /// Example at width 30 with "ab", "xyz" and "12". The left column is 10, so "ab" is
            /// padded to 10 characters. The centre start is (10 - 3) / 2 = 3, giving 3 spaces and
            /// "xyz", for 16 characters so far. The right pad is 30 - 16 - 2 = 12 spaces, then
            /// "12". That makes 30 characters before the line feed.
            /// </summary>
            public override string GetPrinterString(int width)
            {
                StringBuilder sb = new StringBuilder();
                int left = string.IsNullOrEmpty(Left) ? 0 : Left.Length;
                int center = string.IsNullOrEmpty(Center) ? 0 : Center.Length;
                int right = string.IsNullOrEmpty(Right) ? 0 : Right.Length;

                // Integer division, so the column shrinks by the remainder. At width 32 the column
                // is still 10.
                int leftLength = width / 3;

                if (left > 0)
                {
                    // PadRight never shortens the text, so a Left longer than the column pushes
                    // everything after it to the right. The final Substring trims any overflow.
                    sb.Append(Left.PadRight(leftLength));
                }
                else
                {
                    sb.Append(' ', leftLength);
                }
                if (center > 0)
                {
                    // Negative when Center is wider than the column. Math.Max clamps the padding
                    // to 0, and Center starts right after the left column.
                    int start = (leftLength - center) / 2;
                    sb.Append(' ', Math.Max(start, 0));
                    sb.Append(Center);
                }
                else
                {
                    // An empty centre still takes up a full column of spaces, so Right's position
                    // is computed after it.
                    sb.Append(' ', leftLength);
                }

                if (right > 0)
                {
                    // Computed from the length built so far, so Right ends exactly at the width
                    // whenever it fits. When it does not fit, no padding is added and the trim
                    // below cuts the line.
                    int start = width - sb.Length - right;
                    sb.Append(' ', Math.Max(start, 0));
                    sb.Append(Right);
                }
                else
                {
                    // With no right text, the line is padded with spaces to the full width.
                    sb.Append(' ', Math.Max(width - sb.Length, 0));
                }

                string retVal = sb.ToString();
                // Cuts any overflow to width characters. The NewLine is added after the cut, so it
                // is never lost.
                if (retVal.Length > width)
                {
                    retVal = retVal.Substring(0, width);
                }
                return retVal + NewLine;
            }

            /// <summary>
            /// Binary order is Center, Left, Right, which is not the constructor order. Write must
            /// keep the same sequence.
            /// </summary>
            protected override void Read(IReader reader)
            {
                base.Read(reader);
                Center = reader.ReadStringNull();
                Left = reader.ReadStringNull();
                Right = reader.ReadStringNull();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteStringNull(Center);
                writer.WriteStringNull(Left);
                writer.WriteStringNull(Right);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                Center = reader.ReadString("Center", Center);
                Left = reader.ReadString("Left", Left);
                Right = reader.ReadString("Right", Right);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteString("Center", Center);
                writer.WriteString("Left", Left);
                writer.WriteString("Right", Right);
            }
        }

        /// <summary>
        /// A line with text on the left and text on the right, padded with spaces between them to
        /// fill the width.
        /// </summary>
        public class LeftAndRightLine : PrintJobItemBase
        {
            [SerializeNull]
            public string Left { get; set; }
            [SerializeNull]
            public string Right { get; set; }

            public LeftAndRightLine() : this(null, null) { }

            public override PrintJobAttributes Attributes { get; set; } = PrintJobAttributes.EndsWithNewLine;

            public LeftAndRightLine(string left, string right) : base(PrintJobItemType.LeftAndRightLine)
            {
                Left = left;
                Right = right;
            }

            public override string GetPrinterString(int width)
            {
                StringBuilder sb = new StringBuilder();
                int left = string.IsNullOrEmpty(Left) ? 0 : Left.Length;
                int right = string.IsNullOrEmpty(Right) ? 0 : Right.Length;
                // The overflow branch. It keeps Right whole and shortens Left to fit. It needs a
                // non-empty Left and a Right shorter than width; otherwise spaceIndex is negative
                // or Left has no characters to cut.
                if (left + right >= width)
                {
                    // Leaves one column for the separating space. At width 20 with a 21-character
                    // Left and "9.99", spaceIndex = 20 - 4 - 1 = 15. That gives Left's first 15
                    // characters, a space and "9.99", for exactly 20 characters.
                    int spaceIndex = width - right - 1;
                    sb.Append(Left.Substring(0, spaceIndex));
                    sb.Append(' ');
                }
                else
                {
                    if (left > 0)
                    {
                        sb.Append(Left);
                    }
                    // The gap that makes the line exactly width characters. For width 20 with
                    // "Total" and "9.99", 20 - 5 - 4 = 11 spaces.
                    int spacePad = width - left - right;
                    if (spacePad > 0)
                    {
                        sb.Append(' ', spacePad);
                    }
                }
                if (right > 0)
                {
                    sb.Append(Right);
                }
                sb.Append(NewLine);
                return sb.ToString();
            }

            protected override void Read(IReader reader)
            {
                base.Read(reader);
                Left = reader.ReadStringNull();
                Right = reader.ReadStringNull();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteStringNull(Left);
                writer.WriteStringNull(Right);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                Left = reader.ReadString("Left", Left);
                Right = reader.ReadString("Right", Right);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteString("Left", Left);
                writer.WriteString("Right", Right);
            }
        }

        /// <summary>
        /// Plain left-aligned line: the text, then a line feed. It does no padding or truncation.
        /// </summary>
        public class LeftLine : PrintText
        {
            public LeftLine() : this(null) { }

            public override PrintJobAttributes Attributes { get; set; } = PrintJobAttributes.EndsWithNewLine;

            public LeftLine(string line) : base(PrintJobItemType.LeftLine, line) { }

            public override string GetPrinterString(int width)
            {
                // string.Format treats a null Text as empty, so a null line renders as just a line
                // feed.
                return string.Format("{0}{1}", Text, NewLine);
            }
        }

        /// <summary>
        /// A bare line feed item. It has no fields beyond the inherited Attributes.
        /// </summary>
        public class LineFeed : PrintJobItemBase
        {
            public LineFeed() : base(PrintJobItemType.LineFeed) { }

            public override string GetPrinterString(int width)
            {
                return NewLine;
            }
        }

        /// <summary>
        /// Right-aligned line. It pads with spaces so the text ends at the width.
        /// </summary>
        public class RightLine : PrintText
        {
            public RightLine() : this(null) { }

            public override PrintJobAttributes Attributes { get; set; } = PrintJobAttributes.EndsWithNewLine;

            public RightLine(string line) : base(PrintJobItemType.RightLine, line) { }

            public override string GetPrinterString(int width)
            {
                StringBuilder sb = new StringBuilder();
                // At width 10 with "abc", it adds 7 spaces. Text longer than width gets no padding
                // and is not cut. Text must be non-null because its Length is read.
                sb.Append(' ', Math.Max(width - Text.Length, 0));
                sb.Append(Text);
                sb.Append(NewLine);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Reverse printing toggle, appended by PrintJob.Reverse. It renders nothing.
        /// </summary>
        public class SetReverse : PrintJobItemBase
        {
            private const string Reverse = "Reverse";
            private bool _enabled;

            public bool Enabled
            {
                get { return _enabled; }
            }

            public SetReverse() : this(false) { }

            public SetReverse(bool enabled) : base(PrintJobItemType.Reverse)
            {
                _enabled = enabled;
            }

            public override string GetPrinterString(int width)
            {
                return string.Empty;
            }

            protected override void Read(IReader reader)
            {
                base.Read(reader);
                _enabled = reader.ReadBoolean();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteBoolean(_enabled);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                _enabled = reader.ReadBoolean("Enabled", _enabled);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteBoolean("Enabled", _enabled);
            }
        }

        /// <summary>
        /// Holds a decimal separation value set through PrintJob.Separation. It renders nothing.
        /// </summary>
        public class SetSeparation : PrintJobItemBase
        {
            public decimal Separation { get; private set; }

            public SetSeparation() : this(decimal.Zero) { }

            public SetSeparation(decimal separation) : base(PrintJobItemType.Separation)
            {
                Separation = separation;
            }

            public override string GetPrinterString(int width)
            {
                return string.Empty;
            }

            protected override void Read(IReader reader)
            {
                base.Read(reader);
                Separation = reader.ReadDecimal();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteDecimal(Separation);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                Separation = reader.ReadDecimal("Separation", Separation);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteDecimal("Separation", Separation);
            }
        }

        /// <summary>
        /// Raw text with no alignment or line feed. Successive Text items run together on the same
        /// line.
        /// </summary>
        public class Text : PrintText
        {
            public Text() : this(null) { }

            public Text(string text) : base(PrintJobItemType.Text, text) { }

            public override string GetPrinterString(int width)
            {
                // Returns the stored string as it is. this.Text here is the inherited property,
                // not the nested class of the same name.
                return this.Text;
            }
        }

        /// <summary>
        /// Holds a decimal width set through PrintJob.Width. It renders nothing and does not affect
        /// the width passed to GetPrinterString.
        /// </summary>
        public class SetWidth : PrintJobItemBase
        {
            public decimal Width { get; private set; }

            public SetWidth() : this(decimal.Zero) { }

            public SetWidth(decimal width) : base(PrintJobItemType.Width)
            {
                Width = width;
            }

            public override string GetPrinterString(int width)
            {
                return string.Empty;
            }

            protected override void Read(IReader reader)
            {
                base.Read(reader);
                Width = reader.ReadDecimal();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteDecimal(Width);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                Width = reader.ReadDecimal("Width", Width);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteDecimal("Width", Width);
            }
        }

        /// <summary>
        /// Wrap toggle. Its XML element is named "Wrap" rather than "Enabled".
        /// </summary>
        public class SetWrap : PrintJobItemBase
        {
            public bool Wrap { get; private set; }

            public SetWrap() : this(false) { }

            public SetWrap(bool wrap) : base(PrintJobItemType.Wrap)
            {
                Wrap = wrap;
            }

            /// <summary>
            /// The parameter is the render width, named wrap here. It is ignored.
            /// </summary>
            public override string GetPrinterString(int wrap)
            {
                return string.Empty;
            }

            protected override void Read(IReader reader)
            {
                base.Read(reader);
                Wrap = reader.ReadBoolean();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteBoolean(Wrap);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                Wrap = reader.ReadBoolean("Wrap", Wrap);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteBoolean("Wrap", Wrap);
            }
        }

        /// <summary>
        /// Byte-sized type tag held by each item and returned by its PrintJobItemType property.
        /// These values are not the binary item codes used in ISerialize.Read and Write; for
        /// example, Cut is 8 here but 5 on the wire. No item class uses None.
        /// </summary>
        public enum PrintJobItemType : byte
        {
            None = 0,
            BarCode = 1,
            Bold = 2,
            Bottom = 3,
            BottomLineCount = 4,
            Center = 5,
            CenterRightLine = 6,
            CenteredLine = 7,
            Cut = 8,
            DoubleHeight = 9,
            DoubleWidth = 10,
            FilledLine = 11,
            FontB = 12,
            Height = 13,
            Image = 14,
            Justify = 15,
            LeftAndRightLine = 16,
            LeftCenterLine = 17,
            LeftCenterRightLine = 18,
            LeftLine = 19,
            LineFeed = 20,
            Orientation = 21,
            QRCode = 22,
            Red = 23,
            Reverse = 24,
            RightLine = 25,
            Separation = 26,
            Text = 27,
            Width = 28,
            Wrap = 29
        }

        /// <summary>
        /// Appends the other job's item objects to this list; the items are not copied. Both jobs
        /// then share those instances. The other job's printer ids and this job's tracked bold and
        /// double-size flags are left unchanged.
        /// </summary>
        public void Merge(PrintJob job)
        {
            _items.AddRange(job.Items);
        }

        /// <summary>
        /// Code39 is the default symbology, matching BarCode's own parameterless constructor.
        /// </summary>
        public void AddBarCode(string data,
                               BarcodeSymbology symbology = BarcodeSymbology.Code39)
        {
            this._items.Add(new BarCode(data, symbology));
        }

        public void AddCenteredLine(string line)
        {
            this._items.Add(new CenteredLine(line));
        }

        public void AddCenterRightLine(string center,
                                       string right)
        {
            this._items.Add(new CenterRightLine(center, right));
        }

        public void AddFilledLine(char character)
        {
            this._items.Add(new FilledLine(character));
        }

        public void AddImage(byte imageNumber)
        {
            this._items.Add(new Image(imageNumber));
        }

        public void AddLeftAndRightLine(string left,
                                        string right)
        {
            this._items.Add(new LeftAndRightLine(left, right));
        }

        public void AddLeftCenterLine(string left,
                                      string center)
        {
            this._items.Add(new LeftCenterLine(left, center));
        }

        public void AddLeftCenterRightLine(string left,
                                           string center,
                                           string right)
        {
            this._items.Add(new LeftCenterRightLine(left, center, right));
        }

        public void AddLine(string line)
        {
            this._items.Add(new LeftLine(line));
        }

        public void AddLines(IEnumerable<string> lines)
        {
            // ForEach is an extension method from Syrator.Collections.Generic. Each string becomes
            // its own LeftLine, in the order enumerated.
            lines.ForEach(i => AddLine(i));
        }

        public void AddNewLine()
        {
            this._items.Add(new LineFeed());
        }

        /// <summary>
        /// Appends one LineFeed per count. Zero or a negative count appends nothing.
        /// </summary>
        public void AddNewLines(int numberOfLines)
        {
            for (int i = 1; i <= numberOfLines; i++)
            {
                AddNewLine();
            }
        }

        public void AddQRCode(string data)
        {
            this._items.Add(new QRCode(data));
        }

        public void AddRightLine(string line)
        {
            this._items.Add(new RightLine(line));
        }

        public void AddText(string text)
        {
            this._items.Add(new Text(text));
        }

        /// <summary>
        /// Defaults to 85, unlike the Cut parameterless constructor, which stores 0.
        /// </summary>
        public void AddCut(byte data = 85)
        {
            this._items.Add(new Cut(data));
        }
        
        /// <summary>
        /// One string per item, in list order, including empty strings from items that render
        /// nothing. The caller joins or sends them, so formatting items keep their place in the
        /// list.
        /// </summary>
        public List<string> GetPrinterStrings(int width)
        {
            List<string> result = new List<string>(_items.Count);
            foreach (PrintJobItemBase item in _items)
            {
                result.Add(item.GetPrinterString(width));
            }
            return result;
        }

        #region PrinterProperties

        /// <summary>
        /// Appends SetBold only on a real change, so repeated assignments of the same value add
        /// nothing. The tracked value starts false, so setting false on a new job adds no item.
        /// </summary>
        public bool Bold
        {
            get { return _bold; }
            set
            {
                if (value != _bold)
                {
                    _items.Add(new SetBold(value));
                    _bold = value;
                }
            }
        }

        /// <summary>
        /// Unlike Bold, this and the other setter-only properties append an item on every
        /// assignment, even when the value repeats.
        /// </summary>
        public bool Bottom
        {
            set { _items.Add(new SetBottom(value)); }
        }

        public byte BottomLineCount
        {
            set { _items.Add(new SetBottomLineCount(value)); }
        }

        public bool Center
        {
            set { _items.Add(new SetCenter(value)); }
        }

        public bool FontB
        {
            set { _items.Add(new SetFontB(value)); }
        }

        public decimal Height
        {
            set { _items.Add(new SetHeight(value)); }
        }

        public JustificationType Justification
        {
            set { _items.Add(new Justify(value)); }
        }

        public LabelOrientation Orientation
        {
            set { _items.Add(new SetOrientation(value)); }
        }

        public bool Red
        {
            set { _items.Add(new SetRed(value)); }
        }

        public bool Reverse
        {
            set { _items.Add(new SetReverse(value)); }
        }

        public decimal Separation
        {
            set { _items.Add(new SetSeparation(value)); }
        }

        /// <summary>
        /// Same change-only rule as Bold, using _doubleHeight.
        /// </summary>
        public bool DoubleHeight
        {
            get { return _doubleHeight; }
            set
            {
                if (value != _doubleHeight)
                {
                    _items.Add(new SetDoubleHeight(value));
                    _doubleHeight = value;
                }
            }
        }

        public bool DoubleWidth
        {
            get { return _doubleWidth; }
            set
            {
                if (value != _doubleWidth)
                {
                    _items.Add(new SetDoubleWidth(value));
                    _doubleWidth = value;
                }
            }
        }

        public decimal Width
        {
            set { _items.Add(new SetWidth(value)); }
        }

        public bool Wrap
        {
            set { _items.Add(new SetWrap(value)); }
        }

        #endregion

        #region ISerialize

        /// <summary>
        /// Binary layout: an Int32 item count, then per item one code byte followed by the item's
        /// own record, then OriginalPrinterId, OriginalTerminalId and PrinterId as Int32s. The
        /// codes 0–28 must match the table in ISerialize.Write exactly.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Replaces the current list, so anything added before the read is discarded. A
            // negative count makes the List constructor throw ArgumentOutOfRangeException.
            _items = new List<PrintJobItemBase>(count);

            for (int i = 0; i < count; i++)
            {
                PrintJobItemBase result;
                // The code byte selects the class; for example, 5 builds a Cut. These codes are
                // independent of PrintJobItemType.
                byte type = reader.ReadByte();

                if (type == 0)
                {
                    result = reader.ReadObject<SetBold>();
                }
                else if (type == 1)
                {
                    result = reader.ReadObject<SetRed>();
                }
                else if (type == 2)
                {
                    result = reader.ReadObject<SetDoubleHeight>();
                }
                else if (type == 3)
                {
                    result = reader.ReadObject<SetDoubleWidth>();
                }
                else if (type == 4)
                {
                    result = reader.ReadObject<CenteredLine>();
                }
                else if (type == 5)
                {
                    result = reader.ReadObject<Cut>();
                }
                else if (type == 6)
                {
                    result = reader.ReadObject<FilledLine>();
                }
                else if (type == 7)
                {
                    result = reader.ReadObject<Image>();
                }
                else if (type == 8)
                {
                    result = reader.ReadObject<LeftAndRightLine>();
                }
                else if (type == 9)
                {
                    result = reader.ReadObject<LeftLine>();
                }
                else if (type == 10)
                {
                    result = reader.ReadObject<LineFeed>();
                }
                else if (type == 11)
                {
                    result = reader.ReadObject<RightLine>();
                }
                else if (type == 12)
                {
                    result = reader.ReadObject<Justify>();
                }
                else if (type == 13)
                {
                    result = reader.ReadObject<SetCenter>();
                }
                else if (type == 14)
                {
                    result = reader.ReadObject<BarCode>();
                }
                else if (type == 15)
                {
                    result = reader.ReadObject<QRCode>();
                }
                else if (type == 16)
                {
                    result = reader.ReadObject<SetReverse>();
                }
                else if (type == 17)
                {
                    result = reader.ReadObject<Text>();
                }
                else if (type == 18)
                {
                    result = reader.ReadObject<LeftCenterRightLine>();
                }
                else if (type == 19)
                {
                    result = reader.ReadObject<CenterRightLine>();
                }
                else if (type == 20)
                {
                    result = reader.ReadObject<LeftCenterLine>();
                }
                else if (type == 21)
                {
                    result = reader.ReadObject<SetBottom>();
                }
                else if (type == 22)
                {
                    result = reader.ReadObject<SetFontB>();
                }
                else if (type == 23)
                {
                    result = reader.ReadObject<SetHeight>();
                }
                else if (type == 24)
                {
                    result = reader.ReadObject<SetWidth>();
                }
                else if (type == 25)
                {
                    result = reader.ReadObject<SetOrientation>();
                }
                else if (type == 26)
                {
                    result = reader.ReadObject<SetSeparation>();
                }
                else if (type == 27)
                {
                    result = reader.ReadObject<SetBottomLineCount>();
                }
                else if (type == 28)
                {
                    result = reader.ReadObject<SetWrap>();
                }
                else
                {
                    // Any code above 28 stops the read at that item. The ids after the list are
                    // then not read.
                    throw new InvalidDerivedTypeException();
                }
                _items.Add(result);
            }

            // The ids follow the item list, in the same order Write uses.
            OriginalPrinterId = reader.ReadInt32();
            OriginalTerminalId = reader.ReadInt32();
            PrinterId = reader.ReadInt32();
        }

        /// <summary>
        /// Writes each item's code byte and then the item itself. Any class not listed here throws,
        /// so every new item class needs a code in both this table and Read's.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(_items.Count);

            foreach (PrintJobItemBase item in _items)
            {
                // The is checks also match subclasses. A new class derived from a listed one would
                // take that earlier code unless it is tested first.
                if (item is SetBold)
                {
                    writer.WriteByte(0);
                }
                else if (item is SetRed)
                {
                    writer.WriteByte(1);
                }
                else if (item is SetDoubleHeight)
                {
                    writer.WriteByte(2);
                }
                else if (item is SetDoubleWidth)
                {
                    writer.WriteByte(3);
                }
                else if (item is CenteredLine)
                {
                    writer.WriteByte(4);
                }
                else if (item is Cut)
                {
                    writer.WriteByte(5);
                }
                else if (item is FilledLine)
                {
                    writer.WriteByte(6);
                }
                else if (item is Image)
                {
                    writer.WriteByte(7);
                }
                else if (item is LeftAndRightLine)
                {
                    writer.WriteByte(8);
                }
                else if (item is LeftLine)
                {
                    writer.WriteByte(9);
                }
                else if (item is LineFeed)
                {
                    writer.WriteByte(10);
                }
                else if (item is RightLine)
                {
                    writer.WriteByte(11);
                }
                else if (item is Justify)
                {
                    writer.WriteByte(12);
                }
                else if (item is SetCenter)
                {
                    writer.WriteByte(13);
                }
                else if (item is BarCode)
                {
                    writer.WriteByte(14);
                }
                else if (item is QRCode)
                {
                    writer.WriteByte(15);
                }
                else if (item is SetReverse)
                {
                    writer.WriteByte(16);
                }
                else if (item is Text)
                {
                    writer.WriteByte(17);
                }
                else if (item is LeftCenterRightLine)
                {
                    writer.WriteByte(18);
                }
                else if (item is CenterRightLine)
                {
                    writer.WriteByte(19);
                }
                else if (item is LeftCenterLine)
                {
                    writer.WriteByte(20);
                }
                else if (item is SetBottom)
                {
                    writer.WriteByte(21);
                }
                else if (item is SetFontB)
                {
                    writer.WriteByte(22);
                }
                else if (item is SetHeight)
                {
                    writer.WriteByte(23);
                }
                else if (item is SetWidth)
                {
                    writer.WriteByte(24);
                }
                else if (item is SetOrientation)
                {
                    writer.WriteByte(25);
                }
                else if (item is SetSeparation)
                {
                    writer.WriteByte(26);
                }
                else if (item is SetBottomLineCount)
                {
                    writer.WriteByte(27);
                }
                else if (item is SetWrap)
                {
                    writer.WriteByte(28);
                }
                else
                {
                    throw new InvalidDerivedTypeException();
                }
                // The item's own Write adds the Attributes UInt32 and then its fields after the
                // code byte.
                writer.WriteObject(item);
            }

            // The three ids come last, matching the read order.
            writer.WriteInt32(OriginalPrinterId);
            writer.WriteInt32(OriginalTerminalId);
            writer.WriteInt32(PrinterId);
        }
        
        #endregion

        #region IXmlSerialize
        
        /// <summary>
        /// Reads the list from an "Items" element whose "Item" children are mapped to classes by
        /// XmlNameTypeMap. The current list and ids serve as fallbacks when elements are missing.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            _items = reader.ReadObjectTypedList<List<PrintJobItemBase>, PrintJobItemBase>("Items", "Item", PrintJobItemBase.XmlNameTypeMap, _items);
            OriginalPrinterId = reader.ReadInt32("OriginalPrinterId", OriginalPrinterId);
            OriginalTerminalId = reader.ReadInt32("OriginalTerminalId", OriginalTerminalId);
            PrinterId = reader.ReadInt32("PrinterId", PrinterId);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            // Writes each item under the name given by XmlTypeNameMap, then the three ids as named
            // Int32 elements.
            writer.WriteObjectTypedList("Items", "Item", PrintJobItemBase.XmlTypeNameMap, _items);
            writer.WriteInt32("OriginalPrinterId", OriginalPrinterId);
            writer.WriteInt32("OriginalTerminalId", OriginalTerminalId);
            writer.WriteInt32("PrinterId", PrinterId);
        }

        #endregion
    }
}
