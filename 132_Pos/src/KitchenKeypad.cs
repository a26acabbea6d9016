namespace Pos
{
    using System;
    using System.Collections.Generic;
    using Syrator;
    using Syrator.Data;
    using Syrator.Foundation;
    using Syrator.Settings;
    using Syrator.Settings.Common;

    /// <summary>
    /// Represents a keypad that is attached to a kitchen display.
    /// The keypad can be used for displayed-order management when kitchen order displays are not used.
    /// On smaller sites, the keypad can also be used on a host terminal.
    /// </summary>
    [Serializable]
    public class KitchenKeypad : SettingsObjectBase
    {
         #region Properties

        /// <summary>
        /// Gets or sets the baud rate used to communicate with the kitchen keypad.
        /// </summary>
        [XmlSerializeDefault("null")]
        public int? BaudRate { get; set; }

        /// <summary>
        /// Gets or sets an index of the COM port through which the kitchen keypad is attached.
        /// A value of null specifies that the keypad is not attached through a COM port.
        /// </summary>
        [XmlSerializeDefault("null")]
        public byte? ComPort { get; set; }

        /// <summary>
        /// Gets or sets the communications parity mode for the kitchen keypad.
        /// </summary>
        [XmlSerializeDefault("null")]
        public KitchenKeypadParity? Parity { get; set; }

        /// <summary> Gets or sets a value indicating the type of keyboard </summary>
        public KeypadType Type{ get; set; }

        /// <summary> Gets or sets a collection of key behavior mappings for the kitchen </summary>
        public List<KeyBehaviorMap> KeyBehaviorMaps { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="KitchenKeypad" /> class.
        /// </summary>
        public KitchenKeypad()
        {
            KeyBehaviorMaps = new List<KeyBehaviorMap>();
        }
        #endregion

        /// <summary> 
        /// Finds the appropriate behavior for the given key character and returns it.
        /// 
        /// Keys are matched case-insenstively.
        /// 
        /// If there are duplicate key mappings only the first one in the list will be used.
        /// </summary>
        /// <param name="c"> The key character</param>
        /// <returns>The processed behavior for the key character.</returns>
        public KitchenBehavior GetBehavior(char c)
        {
            // The first matching map wins, so list order decides between duplicate keys.
            foreach (var map in this.KeyBehaviorMaps)
            {
                // Both sides are upper-cased with the current culture, so 'a' and 'A' map to the
                // same behavior.
                if (Char.ToUpper(map.Key) == Char.ToUpper(c))
                {
                    return map.Behavior;
                }
            }
            // An unmapped key yields None rather than an error.
            return KitchenBehavior.None;
        }

        #region ISerialize

        /// <summary>
        /// Reads the current object's data from the specified <see cref="IReader"/>.
        /// </summary>
        /// <param name="reader">The input being read.</param>
        protected override void Read(IReader reader)
        {
            // The V comments label the fields, but the stream order is what counts: the nullable
            // fields come before Type, and Write has to keep exactly the same order.
            base.Read(reader);                  // V0

            this.BaudRate = reader.ReadInt32Null();     // V1
            this.ComPort = reader.ReadByteNull();       // V3
            // Parity is stored as a nullable Int32 and cast back, so any integer is accepted
            // without a range check.
            this.Parity = (KitchenKeypadParity?)reader.ReadInt32Null();     // V5

            this.Type = (KeypadType)reader.ReadByte();  // V2
            int mapQty = reader.ReadInt32();            // V4
            // The map list is replaced rather than appended to, so any maps set by the constructor
            // are discarded.
            this.KeyBehaviorMaps = new List<KeyBehaviorMap>(mapQty);
            for (int x = 0; x < mapQty; x++)            // V4
            {
                KeyBehaviorMap keyBehaviorMap = reader.ReadObject<KeyBehaviorMap>();
                this.KeyBehaviorMaps.Add(keyBehaviorMap);
            }
        }

        /// <summary>
        /// Writes the current object into the specified <see cref="IWriter"/> instance.
        /// </summary>
        /// <param name="writer">The output the object is to be written into.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);                 // V0

            writer.WriteInt32Null(this.BaudRate);    // V1
            writer.WriteByteNull(this.ComPort);      // V3
            writer.WriteInt32Null((int?)this.Parity);   // V5

            writer.WriteByte((byte)this.Type);  // V2
            writer.WriteInt32(this.KeyBehaviorMaps.Count);      // V4
            foreach (var map in this.KeyBehaviorMaps)           // V4
            {
                writer.WriteObject(map);
            }
        }
        #endregion

        #region IXmlSerialize
        /// <summary>
        /// Reads the current object's data from the specified <see cref="IXmlReader"/>.
        /// </summary>
        /// <param name="reader">The input stream to be read from.</param>
        protected override void Read(IXmlReader reader)
        {
            // The XML reader looks up elements by name, so element order here does not have to
            // match Write.
            base.Read(reader);

            this.BaudRate = reader.ReadInt32Null("BaudRate");
            this.ComPort = reader.ReadByteNull("ComPort");
            this.KeyBehaviorMaps = reader.ReadObjectList<List<KeyBehaviorMap>, KeyBehaviorMap>("KeyBehaviorMaps", "KeyBehaviorMap", this.KeyBehaviorMaps);
            this.Parity = reader.ReadEnumNull<KitchenKeypadParity>("Parity");
            this.Type = reader.ReadEnum<KeypadType>("Type", this.Type);
            // When Type is missing or zero, the older element name "KeypadType" is tried next.
            if (this.Type == 0)
            {
                this.Type = reader.ReadEnum<KeypadType>("KeypadType", this.Type);
            }
            // To maintain backwards compatibility with Pos Vx
            List<KeyBehaviorMap> keyMaps = reader.ReadObjectList<List<KeyBehaviorMap>, KeyBehaviorMap>("KeyMap", "KeyMapItem"); 
            // When the older KeyMap list is present it overrides KeyBehaviorMaps completely; the
            // two lists are never merged.
            if (keyMaps != null)
            {
                this.KeyBehaviorMaps = keyMaps;
            }
        }

        /// <summary>
        /// Writes the current object into the specified <see cref="IXmlWriter"/> instance.
        /// </summary>
        /// <param name="writer">The output stream the object is to be written into.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32Null("BaudRate", this.BaudRate);
            writer.WriteByteNull("ComPort", this.ComPort);
            writer.WriteEnumNull<KitchenKeypadParity>("Parity", this.Parity);
            writer.WriteEnum<KeypadType>("Type", this.Type);
            // Only the current element names are written, so the older names are read but never
            // produced.
            writer.WriteObjectList<KeyBehaviorMap>("KeyBehaviorMaps", "KeyBehaviorMap", this.KeyBehaviorMaps);
        }
        #endregion
    }
}
