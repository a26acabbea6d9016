namespace Pos.Settings.Conversion
{
    using PrinterMessagePosition = Pos.PrinterMessagePosition;

    using System;
    using System.Diagnostics.CodeAnalysis;

    using Syrator.Foundation;
    using GuestCheckMessage = Pos.GuestCheckMessage;


    /// <summary>
    /// <para>The <see cref="From12To13Converter" />
    /// provides functionality to convert the overall location settings from 
    /// version 12 to version 13.</para>
    /// </summary>
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
    internal class From12To13Converter : ISettingsConverter
    {
        #region Nested Classes

        /// <summary>
        /// <para>The <see cref="GuestCheckMessage12" />
        /// represents a message that is displayed on a guest check in 
        /// version 1.2.</para>
        /// </summary>
        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
        public class GuestCheckMessage12 : ISerialize, IXmlSerialize
        {
            #region Constructors

            /// <summary>
            /// <para>Initializes this instance.</para>
            /// </summary>
            public GuestCheckMessage12()
            {
            }

            #endregion

            #region Public Properties

            /// <summary>
            /// <para>Gets or sets the alignment of the text.</para>
            /// </summary>
            /// <value>
            /// <para>The alignment of the text.</para>
            /// </value>
            [XmlSerializeDefault("HorizontalAlignmentType.Left")]
            public HorizontalAlignmentType Alignment { get; set; }

            /// <summary>
            /// <para>Gets or sets whether this instance is enabled.</para>
            /// </summary>
            /// <value>
            /// <para>Whether this instance is enabled.</para>
            /// </value>
            [XmlSerializeDefault("false")]
            [XmlSerializeName("Enabled")]
            public bool IsEnabled { get; set; }

            /// <summary>
            /// <para>Gets or sets the message to appear.</para>
            /// </summary>
            /// <value>
            /// <para>The message to appear.</para>
            /// </value>
            [SerializeNull]
            public string Message { get; set; }

            #endregion

            #region Public Method

            /// <summary>
            /// <para>Gets the lines of the Message property.</para>
            /// </summary>
            /// <returns>
            /// <para>The lines of the Message property.</para>
            /// </returns>
            public string[] GetMessageLines()
            {
                if (string.IsNullOrEmpty(this.Message))
                {
                    return null;
                }

                // CRLF pairs are folded to a single CR before splitting, so mixed endings still
                // split one line per break. For example, "a\r\nb\rc" gives ["a","b","c"]. A bare
                // "\n" is not treated as a break. Null or empty text returns null, not an empty
                // array.
                return this.Message.Replace("\r\n", "\r").Split('\r');
            }

            #endregion

            #region Methods

            void ISerialize.Read(IReader reader)
            {
                this.Read(reader);
            }

            void ISerialize.Write(IWriter writer)
            {
                this.Write(writer);
            }

            /// <summary>
            /// <para>Reads values into this instance.</para>
            /// </summary>
            /// <param name="reader">
            /// <para>The instance containing the 
            /// data that needs to be read.</para>
            /// </param>
            protected virtual void Read(IReader reader)
            {
                // The binary field order (enabled, message, alignment) must match Write exactly.
                // Reordering either side corrupts every stored record.
                this.IsEnabled = reader.ReadBoolean();
                this.Message = reader.ReadStringNull();
                this.Alignment = (HorizontalAlignmentType)reader.ReadInt32();
            }

            /// <summary>
            /// <para>Writes the values in this instance.</para>
            /// </summary>
            /// <param name="writer">
            /// <para>The instance where we are going to 
            /// write the data to.</para>
            /// </param>
            protected virtual void Write(IWriter writer)
            {
                // Keep this order in step with Read; derived classes append their fields after
                // these.
                writer.WriteBoolean(this.IsEnabled);
                writer.WriteStringNull(this.Message);
                writer.WriteInt32((int)this.Alignment);
            }

            void IXmlSerialize.Read(IXmlReader reader)
            {
                this.Read(reader);
            }

            void IXmlSerialize.Write(IXmlWriter writer)
            {
                this.Write(writer);
            }

            protected virtual void Read(IXmlReader reader)
            {
                this.IsEnabled = reader.ReadBoolean("Enabled", false);
                // The current value is the fallback, so a missing element leaves Message as it was
                // instead of clearing it.
                this.Message = reader.ReadString("Message", this.Message);
                this.Alignment = reader.ReadEnum<HorizontalAlignmentType>("Alignment", HorizontalAlignmentType.Left);

                // VersionEight
                if (reader.ReadString("IsEnabled") != null)
                {
                    // The older "IsEnabled" key overrides "Enabled" only when that element is
                    // present. Otherwise the value read above stands.
                    this.IsEnabled = reader.ReadBoolean("IsEnabled", false);
                }

                // The older "TextAlignment" key wins only when it holds something other than Left.
                // Because Left is also the fallback, an explicit Left under that key cannot
                // override a non-Left "Alignment".
                HorizontalAlignmentType alignmentType =
                    reader.ReadEnum<HorizontalAlignmentType>("TextAlignment", HorizontalAlignmentType.Left);
                if (alignmentType != HorizontalAlignmentType.Left)
                {
                    this.Alignment = alignmentType;
                }
            }

            protected virtual void Write(IXmlWriter writer)
            {
                writer.WriteBoolean("Enabled", this.IsEnabled, false);
                writer.WriteString("Message", this.Message);
                writer.WriteEnum("Alignment", this.Alignment, HorizontalAlignmentType.Left);
            }
            
            #endregion
        }

        /// <summary>
        /// <para>The <see cref="ItemTriggeredMessage12" />
        /// contains the items that may trigger the message 
        /// version 1.2.</para>
        /// </summary>
        public class ItemTriggeredMessage12 : GuestCheckMessage
        {
            #region Constructors

            /// <summary>
            /// <para>Initializes this instance.</para>
            /// </summary>
            public ItemTriggeredMessage12()
            {
                // This starts with an empty list, so a message read without an "ItemIds" element
                // still has a non-null list, since the XML read falls back to it.
                this.ItemIds = new IdList();
            }

            #endregion

            #region Public Properties

            /// <summary>
            /// <para>Gets or sets the item identifiers.</para>
            /// </summary>
            /// <value>
            /// <para>The item identifiers.</para>
            /// </value>
            public IdList ItemIds { get; set; }

            #endregion

            #region Methods

            /// <summary>
            /// <para>Reads values into this instance.</para>
            /// </summary>
            /// <param name="reader">
            /// <para>The instance containing the 
            /// data that needs to be read.</para>
            /// </param>
            protected override void Read(IReader reader)
            {
                base.Read(reader);
                // The item ids come after the base fields in the stream, matching Write below.
                this.ItemIds = reader.ReadObject<IdList>();
            }

            /// <summary>
            /// <para>Writes the values in this instance.</para>
            /// </summary>
            /// <param name="writer">
            /// <para>The instance where we are going to 
            /// write the data to.</para>
            /// </param>
            protected override void Write(IWriter writer)
            {
                base.Write(writer);

                writer.WriteObject(this.ItemIds);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                // The existing list is the fallback when the element is absent.
                this.ItemIds = reader.ReadObject("ItemIds", this.ItemIds);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);

                writer.WriteObject("ItemIds", this.ItemIds);
            }

            #endregion
        }
        #endregion

        #region Methods

        /// <summary>
        /// <para>Executes the converter.</para>
        /// </summary>
        /// <param name="settings">
        /// <para>The settings.</para>
        /// </param>
        /// <param name="xml">
        /// <para>The XML.</para>
        /// </param>
        /// <returns>
        /// <para>
        /// <c>true</c> if the conversion was successful;
        /// otherwise <c>false</c>.
        /// </para>
        /// </returns>
        public bool Execute(ILocationSettings settings, string xml)
        {
            XmlReader xmlReader = new XmlReader();
            // The whole saved document is loaded once here; the readers below walk into it by
            // element name.
            xmlReader.Load(xml);

            return this.UpdateReceiptMessages(settings, xmlReader); 
        }

        private bool UpdateReceiptMessages(ILocationSettings settings, XmlReader xmlReader)
        {
            XmlReader optionsReader = xmlReader.GetObjectReader("Options");
            XmlReader printingReader = optionsReader == null ? null : optionsReader.GetObjectReader("Printing");
            // Without a printing section there is nothing to convert, so the settings stay
            // untouched and the result is false.
            if (printingReader == null)
            {
                return false;
            }

            XmlReader receiptReader = printingReader.GetObjectReader("Receipt");
            // The same applies when the receipt section is absent.
            if (receiptReader == null)
            {
                return false;
            }

            // This becomes true once any message is converted. A false result can mean the receipt
            // settings were missing, or that none of the three messages had text.
            bool result = false;

            // for item message
            ItemTriggeredMessage12 itemMessage = new ItemTriggeredMessage12();
            // The fresh instance acts as the default, so a missing "ItemMessage" yields an object
            // with null text, which the check below skips.
            itemMessage = receiptReader.ReadObject("ItemMessage", itemMessage);
            
            // A message with empty text is dropped even when it was enabled, because a printer
            // message needs something to print.
            if (!string.IsNullOrEmpty(itemMessage.Message))
            {
                // Item-triggered text prints at the bottom, and only for the listed items, since
                // LimitItems is set. The ids are requested before each Add, so the processing
                // order here (item, top, bottom) decides which id each message gets.
                PrinterMessage printerMessage = new PrinterMessage
                {
                    Id = settings.PrinterMessages.GetNextId(),
                    Name = "Item Triggered",
                    Message = itemMessage.Message,
                    Active = itemMessage.IsEnabled,
                    Alignment = itemMessage.Alignment,
                    Position = PrinterMessagePosition.Bottom,
                    LimitItems = true,
                    ValidItemIds = itemMessage.ItemIds,
                    ValidTerminalTypes = ValidTerminalType.Register
                };

                // The id is taken from GetNextId just above and then used as the key, so each of
                // the three adds uses its own fresh id.
                settings.PrinterMessages.Add(printerMessage.Id, printerMessage);

                result = true;
            }

            // top message
            GuestCheckMessage12 topMessage = new GuestCheckMessage12();
            // A missing "TopMessage" leaves the default instance with null text, so nothing is
            // added.
            topMessage = receiptReader.ReadObject("TopMessage", topMessage);

            if (!string.IsNullOrEmpty(topMessage.Message))
            {
                // Unlike the item message, this carries no item limit and applies to every check
                // printed at a register.
                PrinterMessage printerMessage = new PrinterMessage
                {
                    Id = settings.PrinterMessages.GetNextId(),
                    Name = "Top Message",
                    Message = topMessage.Message,
                    Active = topMessage.IsEnabled,
                    Alignment = topMessage.Alignment,
                    Position = PrinterMessagePosition.Top,
                    ValidTerminalTypes = ValidTerminalType.Register
                };

                settings.PrinterMessages.Add(printerMessage.Id, printerMessage);

                result = true;
            }

            // bottom message
            GuestCheckMessage12 bottomMessage = new GuestCheckMessage12();
            // A missing "BottomMessage" is skipped the same way as the top one.
            bottomMessage = receiptReader.ReadObject("BottomMessage", bottomMessage);

            if (!string.IsNullOrEmpty(bottomMessage.Message))
            {
                // This shares the Bottom position with the item-triggered message; both keep their
                // own id and name.
                PrinterMessage printerMessage = new PrinterMessage
                {
                    Id = settings.PrinterMessages.GetNextId(),
                    Name = "Bottom Message",
                    Message = bottomMessage.Message,
                    Active = bottomMessage.IsEnabled,
                    Alignment = bottomMessage.Alignment,
                    Position = PrinterMessagePosition.Bottom,
                    ValidTerminalTypes = ValidTerminalType.Register
                };

                settings.PrinterMessages.Add(printerMessage.Id, printerMessage);

                result = true;
            }

            return result;
        }

        #endregion
    }
}
