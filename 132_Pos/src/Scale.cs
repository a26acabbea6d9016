/*
 * Holds the configuration of one scale terminal and stores it in two formats: a positional binary
 * form through IReader/IWriter and a named-element XML form through IXmlReader/IXmlWriter. Both
 * binary methods handle the same fields in the same order after the base fields. The XML methods
 * use the same defaults as the XmlSerializeDefault attributes. When reading XML, an interface type
 * that is still None after the InterfaceType element is looked up again under the element name
 * Interface.
 */
namespace Pos
{
    /// <summary>
    /// Scale settings
    /// </summary>
    [System.Serializable]
    public class Scale : SettingsObjectBase
    {

        /// <summary>
        /// Gets or sets the price per event.
        /// </summary>
        /// <value>
        /// The price per event.
        /// </value>
        [Syrator.Foundation.XmlSerializeDefault("ScalePricePer.Pound")]
        public ScalePricePer PricePer { get; set; }

        /// <summary>
        /// Gets or sets the terminal identifier.
        /// </summary>
        /// <value>The terminal identifier.</value>
        public int TerminalId { get; set; }

        /// <summary>
        /// Gets or sets the type of the interface.
        /// </summary>
        /// <value>The type of the interface.</value>
        public InterfaceType InterfaceType { get; set; }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        public ScaleModel Model { get; set; }

        /// <summary>
        /// These attribute defaults match the fallback values in the XML Read and Write below: port
        /// 0, 9600 baud, no handshake and even parity.
        /// </summary>
        [Syrator.Foundation.XmlSerializeDefault("0")]
        public byte ComPort { get; set; }

        [Syrator.Foundation.XmlSerializeDefault("9600")]
        public int BaudRate { get; set; }

        [Syrator.Foundation.XmlSerializeDefault("ScaleHandshake.None")]
        public ScaleHandshake Handshake { get; set; }

        [Syrator.Foundation.XmlSerializeDefault("ScaleParity.Even")]
        public ScaleParity Parity { get; set; }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            // Binary data carries no field names, so Read must take fields in exactly the order
            // Write produces them, base fields first. Adding or reordering a field here without
            // the same change in Write misaligns every later value.
            base.Read(reader);
            // Each enum is stored as one byte, so its underlying values must stay within 0 to 255
            // to survive a round trip. TerminalId and BaudRate take four bytes each.
            this.PricePer = (ScalePricePer)reader.ReadByte();
            this.TerminalId = reader.ReadInt32();
            this.InterfaceType = (InterfaceType)reader.ReadByte();
            this.Model = (ScaleModel)reader.ReadByte();
            this.ComPort = reader.ReadByte();
            this.BaudRate = reader.ReadInt32();
            this.Handshake = (ScaleHandshake)reader.ReadByte();
            this.Parity = (ScaleParity)reader.ReadByte();
        }

        /// <summary>
        /// Writes a the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte((byte)this.PricePer);
            writer.WriteInt32(this.TerminalId);
            writer.WriteByte((byte)this.InterfaceType);
            writer.WriteByte((byte)this.Model);
            writer.WriteByte(this.ComPort);
            writer.WriteInt32(this.BaudRate);
            writer.WriteByte((byte)this.Handshake);
            writer.WriteByte((byte)this.Parity);
        }

        protected override void Read(Syrator.Foundation.IXmlReader reader)
        {
            base.Read(reader);
            // PricePer, ComPort, BaudRate, Handshake and Parity fall back to fixed constants when
            // their element is absent. TerminalId, InterfaceType and Model keep whatever value the
            // object already holds.
            this.PricePer = reader.ReadEnum("PricePer", ScalePricePer.Pound);
            this.TerminalId = reader.ReadInt32("TerminalId", this.TerminalId);
            this.InterfaceType = reader.ReadEnum("InterfaceType", this.InterfaceType);
            this.Model = reader.ReadEnum("Model", this.Model);
            this.ComPort = reader.ReadByte("ComPort", 0);
            this.BaudRate = reader.ReadInt32("BaudRate", 9600);
            this.Handshake = reader.ReadEnum("Handshake", ScaleHandshake.None);
            this.Parity = reader.ReadEnum("Parity", ScaleParity.Even);
            // A None result, whether read or defaulted, triggers a second lookup under the element
            // name Interface, with None as its fallback. Write only ever emits InterfaceType, so
            // XML written by this class never supplies the Interface element.
            if (this.InterfaceType == InterfaceType.None)
            {
                this.InterfaceType = reader.ReadEnum<InterfaceType>("Interface", this.InterfaceType);
            }
        }

        protected override void Write(Syrator.Foundation.IXmlWriter writer)
        {
            base.Write(writer);
            // The third argument passes the same default the XML reader uses for that element.
            // TerminalId, InterfaceType and Model are written without one.
            writer.WriteEnum("PricePer", this.PricePer, ScalePricePer.Pound);
            writer.WriteInt32("TerminalId", this.TerminalId);
            writer.WriteEnum("InterfaceType", this.InterfaceType);
            writer.WriteEnum("Model", this.Model);
            writer.WriteByte("ComPort", this.ComPort, 0);
            writer.WriteInt32("BaudRate", this.BaudRate, 9600);
            writer.WriteEnum("Handshake", this.Handshake, ScaleHandshake.None);
            writer.WriteEnum("Parity", this.Parity, ScaleParity.Even);

        }
    }
}
