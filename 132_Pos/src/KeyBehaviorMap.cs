namespace Pos
{
    using System;
    using Syrator;
    using Syrator.Foundation;
    using Syrator.Settings.Common;

    /// <summary>
    /// The Key Map is used to map which keys to use and their corresponding behavior for a kitchen Keypad. 
    /// <para>
    /// For PassThrough keypads:
    /// The Key Behavior used in either 'PassThrough' or 'ForwardToHost'
    /// </para>
    /// <para>
    /// For Asterisk keypads:    
    /// The Key Behavior used is either 'ScratchAddAsterisk' or 'Bump'
    /// The Key used is in associated one to one correspondance to the kitchen display number in that key's order.
    /// </para>
    /// </summary>
    [Serializable]
    public class KeyBehaviorMap : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        #region Properties
        
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the key of the key map.
        /// </summary>
        public char Key { get; set; }

        /// <summary>
        /// Gets or sets the behavior setting of the key map.
        /// </summary>
        public KitchenBehavior Behavior { get; set; }

        #endregion
        #region ISerialize

        /// <summary>
        /// Behavior travels as one byte, so KitchenBehavior values above 255 would not round-trip.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.Id = reader.ReadInt32();
            this.Key = reader.ReadChar();
            this.Behavior = (KitchenBehavior)reader.ReadByte();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Id);
            writer.WriteChar(this.Key);
            writer.WriteByte((byte)this.Behavior);
        }
        #endregion

        #region IXmlSerialize

        /// <summary>
        /// Each missing element keeps the current value, so the defaults come from whatever the
        /// object held before.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            this.Id = reader.ReadInt32("Id", this.Id);
            this.Key = reader.ReadChar("Key", this.Key);
            this.Behavior = reader.ReadEnum<KitchenBehavior>("Behavior", this.Behavior);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", this.Id);
            writer.WriteChar("Key", this.Key);
            writer.WriteEnum("Behavior", this.Behavior);
        }
        #endregion
    }
}
