/*
 * Maps one keypad character to a KitchenBehavior, as a keyed entry in
 * KitchenKeypad.KeyBehaviorMaps. Read and Write carry the base fields, then the behavior as one
 * byte, then the key as a char, in that order.
 */
namespace Pos.Settings
{
    using Syrator.Foundation;
    using System.Runtime.Serialization;
    
    [DataContract()]
    public class KitchenKeypadKeyBehaviorMap : KeyedSettingsObject
    {
        
        private KitchenBehavior _behavior;
        private char _key;
        
        /// <summary>
        /// Behavior
        /// </summary>
        [DataMember()]

        public KitchenBehavior Behavior
        {
            get
            {
                return _behavior;
            }
            set
            {
                this.SetProperty(ref _behavior, value, "Behavior");
            }
        }
        
        /// <summary>
        /// Key
        /// </summary>
        [DataMember()]

        public char Key
        {
            get
            {
                return _key;
            }
            set
            {
                this.SetProperty(ref _key, value, "Key");
            }
        }
        
        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader">Reader to use</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The behavior enum is stored as a byte, so only underlying values 0 to 255
            // round-trip.
            this._behavior =  (KitchenBehavior)reader.ReadByte();
            // Read after the behavior because Write emits the char last.
            this._key = reader.ReadChar();
        }

        /// <summary>
        /// Writes the given object.
        /// </summary>
        /// <param name="writer">Writer to use</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte((byte)this._behavior);
            writer.WriteChar(this._key);
        }
    }
}
