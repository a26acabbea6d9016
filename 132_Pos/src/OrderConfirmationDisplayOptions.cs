/*
 * Keeps the settings of one order confirmation display: COM port and baud rate, IP address and
 * port, model, interface type, default and eligible terminals, and the AutoClaim and
 * LimitRegisters flags. The values are layered on SettingsObjectBase: each Read and Write calls
 * the base first, then handles this class's fields in one fixed order. The binary pair must share
 * that order exactly. XML writes named elements, with defaults that mirror the XmlSerializeDefault
 * attributes.
 */
using System;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Microsoft.Win32;
using Pos.Resources;

namespace Pos
{
    #region OrderConfirmationDisplayOptions
    //**********************************************************************
    // Class Name: OrderConfirmationDisplayOptions
    // Class Description:  Used to store an instance of an order confirmation display
    //**********************************************************************
    [Serializable]
    public class OrderConfirmationDisplayOptions : SettingsObjectBase, IOrderConfirmationDisplayOptions, IDisplayOptions
    {
        /// <summary>
        /// Element name for each entry inside the EligibleTerminalIds list in XML, shared by Read
        /// and Write so the two agree.
        /// </summary>
        private const string SingleEligibleTerminalIdName = "EligibleTerminalId";
        /// <summary>
        /// Initialized so a new instance exposes an empty collection instead of null, and so the
        /// XML read has a non-null fallback.
        /// </summary>
        private EligibleTerminals eligibleTerminalIds = new EligibleTerminals();

        #region Properties
        [XmlSerializeDefault("false")]
        public bool AutoClaim { get; set; }
        [XmlSerializeDefault("0")]
        public int BaudRate { get; set; }
        [XmlSerializeDefault("0")]
        public int ComPort { get; set; }
        [XmlSerializeDefault("0")]
        public int DefaultTerminalId { get; set; }
        public EligibleTerminals EligibleTerminalIds
        {
			get { return eligibleTerminalIds; }
			set { eligibleTerminalIds = value; }
        }
        [XmlSerializeDefault("OrderConfirmationDisplayInterfaceType.None")]
        public OrderConfirmationDisplayInterfaceType InterfaceType { get; set; }

		[SerializeNull]
		public string IpAddress { get; set; }

		[XmlSerializeDefault("0")]
		public int IpPort { get; set; }
        public bool LimitRegisters { get; set; }
        
        [XmlSerializeDefault("OrderConfirmationDisplayModel.None")]
        public OrderConfirmationDisplayModel Model { get; set; } 
        #endregion Properties

        #region Construction
        public OrderConfirmationDisplayOptions(): base() { }
        #endregion Construction

        #region ISerialize Members
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            AutoClaim = reader.ReadBoolean();
            BaudRate = reader.ReadInt32();
            ComPort = reader.ReadInt32();
            DefaultTerminalId = reader.ReadInt32();
			// The property is reassigned from the stream, so any collection set earlier is
			// replaced.
			EligibleTerminalIds = reader.ReadObject<EligibleTerminals>();
            InterfaceType = (OrderConfirmationDisplayInterfaceType)reader.ReadInt32();
			// IpAddress is the one value read with the null-aware string reader, matching
			// WriteStringNull in Write; IpPort stays a plain Int32.
			IpAddress = reader.ReadStringNull();
			IpPort = reader.ReadInt32();
            LimitRegisters = reader.ReadBoolean();
            Model = (OrderConfirmationDisplayModel)reader.ReadInt32();
        }


        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(AutoClaim);
            writer.WriteInt32(BaudRate);
            writer.WriteInt32(ComPort);
            writer.WriteInt32(DefaultTerminalId);
            writer.WriteObject(EligibleTerminalIds);
            writer.WriteInt32((int)InterfaceType);
            writer.WriteStringNull(IpAddress);
            writer.WriteInt32(IpPort);
            writer.WriteBoolean(LimitRegisters);
            writer.WriteInt32((int)Model);
        }
        #endregion

        #region IXmlSerialize Members

        protected override void  Read(IXmlReader reader)
        {
            // Fallbacks are fixed values (false, 0, None), except for EligibleTerminalIds and
            // IpAddress, which fall back to their current values.
            base.Read(reader);
            AutoClaim = reader.ReadBoolean("AutoClaim", false);
            BaudRate = reader.ReadInt32("BaudRate", 0);
            ComPort = reader.ReadInt32("ComPort", 0);
            DefaultTerminalId = reader.ReadInt32("DefaultTerminalId", 0);
            // Reads a container element EligibleTerminalIds whose children are EligibleTerminal
            // objects, each named by SingleEligibleTerminalIdName.
            EligibleTerminalIds = reader.ReadObjectList<EligibleTerminals, EligibleTerminal>("EligibleTerminalIds", SingleEligibleTerminalIdName, EligibleTerminalIds);
            InterfaceType = reader.ReadEnum<OrderConfirmationDisplayInterfaceType>("InterfaceType", OrderConfirmationDisplayInterfaceType.None);
            IpAddress = reader.ReadString("IpAddress", IpAddress);
            IpPort = reader.ReadInt32("IpPort", 0);
            LimitRegisters = reader.ReadBoolean("LimitRegisters", false);
            Model = reader.ReadEnum<OrderConfirmationDisplayModel>("Model", OrderConfirmationDisplayModel.None);
        }

        protected override void  Write(IXmlWriter writer)
        {
            base.Write(writer);
            // Each default passed here equals the fallback used for the same element in the XML
            // Read.
            writer.WriteBoolean("AutoClaim", AutoClaim, false);
            writer.WriteInt32("BaudRate", BaudRate, 0);
            writer.WriteInt32("ComPort", ComPort, 0);
            writer.WriteInt32("DefaultTerminalId", DefaultTerminalId, 0);
            writer.WriteObjectList("EligibleTerminalIds", SingleEligibleTerminalIdName, EligibleTerminalIds);
            writer.WriteEnum<OrderConfirmationDisplayInterfaceType>("InterfaceType", InterfaceType, OrderConfirmationDisplayInterfaceType.None);
            writer.WriteString("IpAddress", IpAddress);
            writer.WriteInt32("IpPort", IpPort, 0);
            writer.WriteBoolean("LimitRegisters", LimitRegisters);
            writer.WriteEnum<OrderConfirmationDisplayModel>("Model", Model, OrderConfirmationDisplayModel.None);
        }
        #endregion IXmlSerialize Members
    }
    #endregion OrderConfirmationDisplayOptions
}
