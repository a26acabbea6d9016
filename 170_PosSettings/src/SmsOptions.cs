/*
 * Stores the chosen SMS sender type together with an optional block of that sender's settings,
 * whose class can vary. Write emits the type byte, then a presence flag. When settings exist, it
 * also emits a tag byte chosen from the settings object's runtime class, followed by the object
 * itself. Read walks the same sequence and uses the tag to choose which class to rebuild.
 */
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract]
    public class SmsOptions : OwnedSettingsObject
    {
        #region Member Variables

        SmsSenderType _senderType;

        #endregion

        #region Persistent Properties

        /// <summary>
        /// An auto-property, so unlike SenderType it does not go through SetProperty. Nothing here
        /// ties its class to the value of SenderType.
        /// </summary>
        [DataMember, SerializeNull]
        public SmsSenderOptions SenderOptions { get; set; }
        [DataMember]
        public SmsSenderType SenderType
        {
            get { return _senderType; }
            set { SetProperty(ref _senderType, value); }
        }

        #endregion

        #region Initialization

        public SmsOptions()
        {
        }

        #endregion

        #region ISerializable Members

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _senderType = (SmsSenderType)reader.ReadByte();
            if (reader.ReadBoolean())
            {
                // The tag decides which class ReadObject builds; 0 and 1 must match what Write
                // emits, and any other value throws.
                switch (reader.ReadByte())
                {
                    case 0:     // EZTextingSenderOptions
                        SenderOptions = reader.ReadObject<EZTextingSenderOptions>();
                        break;
                    case 1:     // PlivoSenderOptions
                        SenderOptions = reader.ReadObject<PlivoSenderOptions>();
                        break;
                    default:
                        throw new InvalidDerivedTypeException();
                }
            }
            else
            {
                SenderOptions = null;
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte((byte)_senderType);
            if (SenderOptions != null)
            {
                writer.WriteBoolean(true);
                // The tag follows the runtime type, not SenderType: a PlivoSenderOptions writes 1
                // whatever SenderType holds.
                if (SenderOptions is EZTextingSenderOptions)
                {
                    writer.WriteByte(0);
                }
                else if (SenderOptions is PlivoSenderOptions)
                {
                    writer.WriteByte(1);
                }
                else
                {
                    throw new InvalidDerivedTypeException();
                }
                writer.WriteObject(SenderOptions);
            }
            else
            {
                writer.WriteBoolean(false);
            }
        }

        #endregion
    }
}
