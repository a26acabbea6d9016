/*
 * Describes how an order is shown: a color, a flash flag, an expiration mode and a seconds value
 * held as a 16-bit integer. Read and Write carry the base fields, flash, mode as a byte, seconds
 * as Int16 and finally the color object, and the two methods must keep this order.
 */
using System;
namespace Pos.Settings
{
    using Syrator.Foundation;
    using System;
    using System.Runtime.Serialization;
    
    [DataContract()]
    public class KitchenOrderFormat : KeyedSettingsObject
    {
        private bool _flash;
        private KitchenOrderExpirationMode _mode;
        /// <summary>
        /// A short, so Seconds holds at most 32767; e.g. 600 fits, while 40000 cannot be assigned
        /// without a cast that wraps it.
        /// </summary>
        private short _seconds;

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public KitchenOrderFormat()
        {
            // Gives Color a non-null default so Write works before any Read.
            this.Color = new Color();
        }
        #endregion

        #region Serializable Fields

        /// <summary>
        /// Color
        /// </summary>
        [DataMember()] public Color Color
        {
            get; set;
        }

        /// <summary>
        /// Flash
        /// </summary>
        [DataMember()] public bool Flash
        {
            get
            {
                return this._flash;
            }
            set
            {
                this.SetProperty(ref this._flash, value, "Flash");
            }
        }

        /// <summary>
        /// Expiration Mode
        /// </summary>
        [DataMember()] public KitchenOrderExpirationMode Mode
        {
            get
            {
                return this._mode;
            }
            set
            {
                this.SetProperty(ref this._mode, value, "Mode");
            }
        }

        /// <summary>
        /// Seconds
        /// </summary>
        [DataMember()] public short Seconds
        {
            get
            {
                return this._seconds;
            }
            set
            {
                this.SetProperty(ref this._seconds, value, "Seconds");
            }
        }
        #endregion

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader">Reader to use</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            this._flash = reader.ReadBoolean();
            // The mode enum occupies one byte in the stream; Write casts it the same way.
            this._mode = (KitchenOrderExpirationMode)reader.ReadByte();
            // Read as Int16 to match WriteInt16 and the short field.
            this._seconds = reader.ReadInt16();
            // The color is last in the layout, after the three scalars.
            this.Color = reader.ReadObject<Color>();
        }

        /// <summary>
        /// Writes the given object.
        /// </summary>
        /// <param name="writer">Writer to use</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean(this._flash);
            writer.WriteByte((byte)this._mode);
            writer.WriteInt16(this._seconds);
            writer.WriteObject(this.Color);
        }
    }
}
