/*
 * Stores the selected SMS sender type and that sender's options object, which may be one of
 * several SmsSenderOptions classes. The binary form writes the type as an Int32. Unless the type
 * is None, it follows with a one-byte tag for the options' concrete class and then the options
 * object. The XML form uses a typed element resolved through name/type maps on SmsSenderOptions.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class SmsOptions : ISerialize, IXmlSerialize
    {
        [XmlSerializeDefault("SmsSenderType.None")]
        public SmsSenderType SenderType { get; set; }

        public SmsSenderOptions SenderOptions { get; set; }

        #region Implementation of ISerialize

        void ISerialize.Read(IReader reader)
        {
            // When SenderType is None, nothing more is read and SenderOptions keeps its prior
            // value, matching Write, which stops after the type.
            SenderType = (SmsSenderType)reader.ReadInt32();
            if (SenderType == SmsSenderType.None)
            {
                return;
            }

            // Tag 0 is EZTextingOptions, 1 is PlivoOptions and 2 is the base SmsSenderOptions; any
            // other value throws InvalidDerivedTypeException. These tags must stay in step with
            // Write.
            var type = reader.ReadByte();
            if (type == 0)
            {
                SenderOptions = reader.ReadObject<EZTextingOptions>();
            }
            else if (type == 1)
            {
                SenderOptions = reader.ReadObject<PlivoOptions>();
            }
            else if (type == 2)
            {
                SenderOptions = reader.ReadObject<SmsSenderOptions>();
            }
            else
            {
                throw new InvalidDerivedTypeException();
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32((int)SenderType);
            if (SenderType == SmsSenderType.None)
            {
                return;
            }

            // The subclass tests come before the general non-null branch, since EZTextingOptions
            // and PlivoOptions objects are also non-null. Any other class derived from
            // SmsSenderOptions gets tag 2 and reads back as SmsSenderOptions.
            if(SenderOptions is EZTextingOptions)
            {
                writer.WriteByte(0);
            }
            else if (SenderOptions is PlivoOptions)
            {
                writer.WriteByte(1);
            }
            else if (SenderOptions != null)
            {
                writer.WriteByte(2);
            }
            else
            {
                // A non-None SenderType with null SenderOptions throws here, after the type has
                // already been written.
                throw new InvalidDerivedTypeException();
            }
            writer.WriteObject(SenderOptions);
        }
        #endregion

        #region Implementation of IXmlSerialize
        void IXmlSerialize.Read(IXmlReader reader)
        {
            SenderType = reader.ReadEnum("SenderType", SmsSenderType.None);
            // Unlike the binary form, SenderOptions is read whatever SenderType is; the concrete
            // class comes from XmlNameTypeMap, and the current SenderOptions is passed as the
            // fallback.
            SenderOptions = reader.ReadObjectTyped("SenderOptions", SmsSenderOptions.XmlNameTypeMap, SenderOptions);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteEnum("SenderType", SenderType, SmsSenderType.None);
            writer.WriteObjectTyped("SenderOptions", SmsSenderOptions.XmlTypeNameMap, SenderOptions);
        }
        #endregion
    }
}
