/*
 * Describes a kitchen keypad device: optional serial settings (baud rate, COM port, parity), a
 * keypad type and a list of key-to-behavior maps. The nullable settings use the Null-suffixed
 * reader and writer calls, so a missing value is stored and restored as null rather than as a
 * default number. Read and Write share one order: base fields, baud rate, port, parity, type, then
 * the count-prefixed maps, and that order has to stay identical in both methods.
 */
using System;
namespace Pos.Settings
{
    using Syrator.Foundation;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    
    [DataContract()]
    public class KitchenKeypad : NamedSettingsObject
    {

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public KitchenKeypad()
        {
            // Ensures KeyBehaviorMaps is never null on a new instance, so Write can take its Count
            // before any Read.
            this.KeyBehaviorMaps = new System.Collections.Generic.List<KitchenKeypadKeyBehaviorMap>();
        }
        #endregion
        
        /// <summary>
        /// Nullable so a keypad can leave serial settings unset; null round-trips through the Null
        /// read/write variants.
        /// </summary>
        private System.Nullable<int> _baudRate;
        private System.Nullable<byte> _comPort;
        private System.Nullable<KitchenKeypadParity> _parity;
        private KeypadType _type;
        
        /// <summary>
        /// Baud Rate
        /// </summary>
        [DataMember()]

        public System.Nullable<int> BaudRate
        {
            get
            {
                return _baudRate;
            }
            set
            {
                this.SetProperty(ref _baudRate, value, "BaudRate");
            }
        }
        
        /// <summary>
        /// COM Port
        /// </summary>
        [DataMember()]

        public System.Nullable<byte> ComPort
        {
            get
            {
                return _comPort;
            }
            set
            {
                this.SetProperty(ref _comPort, value, "ComPort");
            }
        }
        
        /// <summary>
        /// Key Behavior Maps
        /// </summary>
        [DataMember()]

        public System.Collections.Generic.List<KitchenKeypadKeyBehaviorMap> KeyBehaviorMaps
        {
            get; set;
        }
        
        /// <summary>
        /// Parity
        /// </summary>
        [DataMember()]

        public System.Nullable<KitchenKeypadParity> Parity
        {
            get
            {
                return _parity;
            }
            set
            {
                this.SetProperty(ref _parity, value, "Parity");
            }
        }
        
        /// <summary>
        /// Type
        /// </summary>
        [DataMember()]

        public KeypadType Type
        {
            get
            {
                return _type;
            }
            set
            {
                this.SetProperty(ref _type, value, "Type");
            }
        }
        
        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader">Reader to use</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The Null variants read back whatever marker WriteInt32Null and WriteByteNull stored,
            // keeping null distinct from 0.
            this._baudRate = reader.ReadInt32Null();
            this._comPort = reader.ReadByteNull();
            // The nullable byte is cast to the nullable enum, so null stays null and any byte maps
            // to the enum value with that number.
            this._parity =  (KitchenKeypadParity?)reader.ReadByteNull();
            // Type is not nullable and is stored as a plain byte.
            this._type =  (KeypadType)reader.ReadByte();

            int KeyBehaviorMapsCount;
            // Count prefix written by Write; 0 yields an empty list.
            KeyBehaviorMapsCount = reader.ReadInt32();
            this.KeyBehaviorMaps = new System.Collections.Generic.List<KitchenKeypadKeyBehaviorMap>(KeyBehaviorMapsCount);
            for (int i = 0; i < KeyBehaviorMapsCount; i++)
            {
                KitchenKeypadKeyBehaviorMap item;
                item = reader.ReadObject<KitchenKeypadKeyBehaviorMap>();
                
                this.KeyBehaviorMaps.Add(item);
            }
        }

        /// <summary>
        /// Writes the given object.
        /// </summary>
        /// <param name="writer">Writer to use</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32Null(this._baudRate);
            writer.WriteByteNull(this._comPort);
            // Casting to byte? keeps null as null; a non-null parity must have an underlying value
            // of 0 to 255 to survive the cast.
            writer.WriteByteNull((byte?)this._parity);
            writer.WriteByte((byte)this._type);

            // Count first so Read knows how many maps follow.
            writer.WriteInt32(this.KeyBehaviorMaps.Count);
            foreach (var KeyBehaviorMaps in this.KeyBehaviorMaps)
            {
                writer.WriteObject(KeyBehaviorMaps);
            }
        }
    }
}
