/*
 * Stores the connection settings for on-premise paging, where every setting except Type may be
 * unset. Binary persistence writes each value with a nullable-aware writer in a fixed order,
 * turning the nullable enums into nullable bytes on write and back on read. The two binary methods
 * must list the fields in the same sequence. XML persistence writes named elements, with null as
 * the default for most of them and None for Type. Serial values (baud rate, COM port, handshake,
 * parity) and network values (IP address and port) sit side by side, alongside InterfaceType.
 */
using Syrator;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using System;

namespace Pos
{
    #region OnPremisePagingOptions
    //**************************************************************************
    // Contains configurable options for on-premise paging.
    //**************************************************************************
    [Serializable]
    public class OnPremisePagingOptions : ISerialize, IXmlSerialize
    {
        #region Properties
        #region Public
        [XmlSerializeDefault("null")]
        public int? BaudRate { get; set; }

        /// <summary>
        /// A nullable byte, so COM port numbers are limited to 0–255 in both storage forms.
        /// </summary>
        [XmlSerializeDefault("null")]
        public byte? ComPort { get; set; }

        [XmlSerializeDefault("null")]
        public OnPremisePagingHandshake? Handshake { get; set; }

        [XmlSerializeDefault("null")]
        public OnPremisePagingInterfaceType? InterfaceType { get; set; }

        [SerializeNull]
        public string IPAddress { get; set; }

        [XmlSerializeDefault("null")]
        public int? IPPort { get; set; }

        [XmlSerializeDefault("null")]
        public OnPremisePagingParity? Parity { get; set; }

        [XmlSerializeDefault("null")]
        public int? TerminalId { get; set; }

        [XmlSerializeDefault("OnPremisePagingType.None")]
        public OnPremisePagingType Type { get; set; }
        #endregion Public
        #endregion Properties

        #region ISerialize Members
        void ISerialize.Read(IReader reader)
        {
            BaudRate = reader.ReadInt32Null();
            ComPort = reader.ReadByteNull();

            // Each nullable enum is stored as a nullable byte. The conditional keeps null as null
            // and casts any other byte to the enum, so a stored 2 becomes enum value 2 even if no
            // member has that value.
            byte? handshake = reader.ReadByteNull();
            Handshake = handshake != null ? (OnPremisePagingHandshake?)handshake : null;

            byte? interfaceType = reader.ReadByteNull();
            InterfaceType = (interfaceType != null ? (OnPremisePagingInterfaceType?)interfaceType : null);

            IPAddress = reader.ReadStringNull();
            IPPort = reader.ReadInt32Null();

            byte? parity = reader.ReadByteNull();
            Parity = (parity != null ? (OnPremisePagingParity?)parity : null);

            TerminalId = reader.ReadInt32Null();
            // Type is the only non-nullable value and is read and written as a plain byte, so it
            // is always present in the stream.
            Type = (OnPremisePagingType)reader.ReadByte();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32Null(BaudRate);
            writer.WriteByteNull(ComPort);
            // The enums are stored in one byte, so their values must stay within 0–255 to
            // round-trip.
            writer.WriteByteNull((byte?)Handshake);
            writer.WriteByteNull((byte?)InterfaceType);
            writer.WriteStringNull(IPAddress);
            writer.WriteInt32Null(IPPort);
            writer.WriteByteNull((byte?)Parity);
            writer.WriteInt32Null(TerminalId);
            writer.WriteByte((byte)Type);
        }
        #endregion

        #region IXmlSerialize Members
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Here the fallback is null rather than the current value, except for IPAddress, which
            // falls back to whatever it already holds.
            BaudRate = reader.ReadInt32Null("BaudRate", null);
            ComPort = reader.ReadByteNull("ComPort", null);
            Handshake = reader.ReadEnumNull<OnPremisePagingHandshake>("Handshake", null);
            InterfaceType = reader.ReadEnumNull<OnPremisePagingInterfaceType>("InterfaceType", null);
            IPAddress = reader.ReadString("IPAddress", IPAddress);
            IPPort = reader.ReadInt32Null("IPPort", null);
            Parity = reader.ReadEnumNull<OnPremisePagingParity>("Parity", null);
            TerminalId = reader.ReadInt32Null("TerminalId", null);
            Type = reader.ReadEnum<OnPremisePagingType>("Type", OnPremisePagingType.None);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            // The third argument matches the fallback the XML Read uses for the same element.
            writer.WriteInt32Null("BaudRate", BaudRate, null);
            writer.WriteByteNull("ComPort", ComPort, null);
            writer.WriteEnumNull<OnPremisePagingHandshake>("Handshake", Handshake, null);
            writer.WriteEnumNull<OnPremisePagingInterfaceType>("InterfaceType", InterfaceType, null);
            writer.WriteString("IPAddress", IPAddress);
            writer.WriteInt32Null("IPPort", IPPort, null);
            writer.WriteEnumNull<OnPremisePagingParity>("Parity", Parity, null);
            writer.WriteInt32Null("TerminalId", TerminalId, null);
            writer.WriteEnum<OnPremisePagingType>("Type", Type, OnPremisePagingType.None);
        }
        #endregion IXmlSerialize Members
    }
    #endregion OnPremisePagingOptions
}
