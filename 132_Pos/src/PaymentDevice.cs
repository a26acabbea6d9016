/*
 * Payment device settings built on SettingsObjectBase, copied to and from a binary stream and XML.
 * The binary Read and Write call the base first, then walk the same fields in one fixed order.
 * Most enums travel as single bytes. In XML some properties fall back to fixed defaults when
 * missing, and the rest keep their current value. The Write calls pass the same fixed defaults.
 * After the normal fields, XML Read re-reads Model as text so older model names are mapped onto
 * current PaymentDeviceModel members.
 */
using Syrator.Foundation;
using System;
using System.Xml.Serialization;

namespace Pos
{
    /// <summary>
    /// This class contains the payment device information
    /// </summary>
    [Serializable]
    public class PaymentDevice : SettingsObjectBase
    {
        #region Properties

        [SerializeNull]
        public string UriAddress { get; set; }

        public bool AutoTenderEnabled { get; set; }

        public CardInputMethod CardInputMethod { get; set; }

        [SerializeNull]
        public string Chain { get; set; }

        /// <summary>
        /// A nullable byte, stored with the ByteNull methods in both formats.
        /// </summary>
        public byte? ComPort { get; set; }

        public bool ForceOffline { get; set; }

        /// <summary>
        /// The XmlSerializeDefault values here match the fallbacks that Read(IXmlReader) and
        /// Write(IXmlWriter) pass by hand. For example, PromptForTotal uses true in the attribute,
        /// in Read and in Write.
        /// </summary>
        [XmlSerializeDefault("null")]
        public GetCustomerInformationType? GetCustomerInformationType { get; set; }

        /// <summary>
        /// Unlike the other enums, this one is stored in binary as an Int32 rather than a byte.
        /// </summary>
        [XmlSerializeDefault("GiftCardProcessingMode.None")]
        public GiftCardProcessingMode GiftCardProcessingMode { get; set; }

        [SerializeNull]
        public string HostList { get; set; }

        [XmlSerializeDefault("null")]
        public bool? IsSwipeAheadEnabled { get; set; }

        [SerializeNull]
        public string Location { get; set; }

        [XmlSerializeDefault("null")]
        public short? MaximumNumberOfOfflineTransactions { get; set; }

        [XmlSerializeDefault("null")]
        public decimal? MaximumTransactionAmount { get; set; }

        [SerializeNull]
        public string MerchantId { get; set; }

        public PaymentDeviceModel Model { get; set; }

        public bool OpenCashDrawer { get; set; }

        [XmlSerializeDefault("PaymentMethod.None")]
        public PaymentMethod PaymentMethods { get; set; }

        /// <summary>
        /// The two ports are nullable ushorts and use the UInt16Null methods in both formats.
        /// </summary>
        public ushort? Port { get; set; }

        [XmlSerializeDefault("null")]
        public PaymentDeviceProcessorType? ProcessorType { get; set; }

        [XmlSerializeDefault("null")]
        public bool? PromptForTip { get; set; }

        /// <summary>
        /// A missing XML element yields true here, not the current value.
        /// </summary>
        [XmlSerializeDefault("true")]
        public bool PromptForTotal { get; set; }

        public ushort? SecondaryPort { get; set; }

        [SerializeNull]
        public string SecureDevice { get; set; }

        [SerializeNull]
        public string ReportingId { get; set; }

        [XmlSerializeDefault("false")]
        public bool ShowLineItems { get; set; }

        public bool ShowTipAmount { get; set; }

        public bool SupportStoreAndForward { get; set; }

        [SerializeNull]
        public string TcpIpAddress { get; set; }

        [SerializeNull]
        public string TerminalId { get; set; }

        public int? Timeout { get; set; }

        #endregion properties

        #region Read and Write methods

        /// <summary>
        /// Reads binary data into this instance's properties
        /// </summary>
        /// <param name="reader">IReader instance</param>
        protected override void Read(IReader reader)
        {
            // The base data is read first, so it precedes every field below in the stream.
            base.Read(reader);

            // read
            this.UriAddress = reader.ReadStringNull();
            this.AutoTenderEnabled = reader.ReadBoolean();
            // Stored as one byte, so only enum values 0 to 255 round-trip. Write's (byte) cast
            // keeps only the low 8 bits, so 256 would be written as 0.
            this.CardInputMethod = (CardInputMethod)reader.ReadByte();
            this.Chain = reader.ReadStringNull();
            this.ComPort = reader.ReadByteNull();
            this.ForceOffline = reader.ReadBoolean();
            // A nullable enum passes through byte?, so null stays null and any other value must
            // fit in a byte.
            this.GetCustomerInformationType = (GetCustomerInformationType?)reader.ReadByteNull();
            // Four bytes, matching WriteInt32 in Write.
            this.GiftCardProcessingMode = (GiftCardProcessingMode)reader.ReadInt32();
            this.HostList = reader.ReadStringNull();
            this.IsSwipeAheadEnabled = reader.ReadBooleanNull();
            this.Location = reader.ReadStringNull();
            this.MaximumNumberOfOfflineTransactions = reader.ReadInt16Null();
            this.MaximumTransactionAmount = reader.ReadDecimalNull();
            this.MerchantId = reader.ReadStringNull();
            // Like CardInputMethod, Model and PaymentMethods are single bytes in the stream.
            this.Model = (PaymentDeviceModel)reader.ReadByte();
            this.OpenCashDrawer = reader.ReadBoolean();
            this.PaymentMethods = (PaymentMethod)reader.ReadByte();
            this.Port = reader.ReadUInt16Null();
            this.ProcessorType = (PaymentDeviceProcessorType?)reader.ReadByteNull();
            this.PromptForTip = reader.ReadBooleanNull();
            this.PromptForTotal = reader.ReadBoolean();
            this.SecondaryPort = reader.ReadUInt16Null();
            this.SecureDevice = reader.ReadStringNull();
            this.ReportingId = reader.ReadStringNull();
            this.ShowLineItems = reader.ReadBoolean();
            this.ShowTipAmount = reader.ReadBoolean();
            this.SupportStoreAndForward = reader.ReadBoolean();
            this.TcpIpAddress = reader.ReadStringNull();
            this.TerminalId = reader.ReadStringNull();
            // Timeout is the last field, and Write ends with it too.
            this.Timeout = reader.ReadInt32Null();
        }

        /// <summary>
        /// Writes this instance's properties to a binary stream
        /// </summary>
        /// <param name="writer">IWriter instance</param>
        protected override void Write(IWriter writer)
        {
            // The field order below must match Read exactly. Inserting a field in one method and
            // not the other shifts every later value.
            base.Write(writer);

            // write
            writer.WriteStringNull(this.UriAddress);
            writer.WriteBoolean(this.AutoTenderEnabled);
            writer.WriteByte((byte)this.CardInputMethod);
            writer.WriteStringNull(this.Chain);
            writer.WriteByteNull(this.ComPort);
            writer.WriteBoolean(this.ForceOffline);
            writer.WriteByteNull((byte?)this.GetCustomerInformationType);
            writer.WriteInt32((int)this.GiftCardProcessingMode);
            writer.WriteStringNull(this.HostList);
            writer.WriteBooleanNull(this.IsSwipeAheadEnabled);
            writer.WriteStringNull(this.Location);
            writer.WriteInt16Null(this.MaximumNumberOfOfflineTransactions);
            writer.WriteDecimalNull(this.MaximumTransactionAmount);
            writer.WriteStringNull(this.MerchantId);
            writer.WriteByte((byte)this.Model);
            writer.WriteBoolean(this.OpenCashDrawer);
            writer.WriteByte((byte)this.PaymentMethods);
            writer.WriteUInt16Null(this.Port);
            writer.WriteByteNull((byte?)this.ProcessorType);
            writer.WriteBooleanNull(this.PromptForTip);
            writer.WriteBoolean(this.PromptForTotal);
            writer.WriteUInt16Null(this.SecondaryPort);
            writer.WriteStringNull(this.SecureDevice);
            writer.WriteStringNull(this.ReportingId);
            writer.WriteBoolean(this.ShowLineItems);
            writer.WriteBoolean(this.ShowTipAmount);
            writer.WriteBoolean(this.SupportStoreAndForward);
            writer.WriteStringNull(this.TcpIpAddress);
            writer.WriteStringNull(this.TerminalId);
            writer.WriteInt32Null(this.Timeout);
        }

        /// <summary>
        /// Reads xml data into this instance's properties
        /// </summary>
        /// <param name="reader">IXmlReader instance</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // read
            this.UriAddress = reader.ReadString("UriAddress", this.UriAddress);
            // This field and the other fixed-fallback fields reset to a constant when missing.
            // Those are AutoTenderEnabled, the enums given None, the nullables given null,
            // PromptForTotal and ShowLineItems. The remaining fields keep their current value.
            this.AutoTenderEnabled = reader.ReadBoolean("AutoTenderEnabled", false);
            // A missing element resets this field to None, which matches the default that Write
            // omits.
            this.CardInputMethod = reader.ReadEnum<CardInputMethod>("CardInputMethod", CardInputMethod.None);
            this.Chain = reader.ReadString("Chain", this.Chain);
            this.ComPort = reader.ReadByteNull("ComPort", this.ComPort);
            this.ForceOffline = reader.ReadBoolean("ForceOffline", this.ForceOffline);
            // A missing element sets null rather than keeping the previous value.
            this.GetCustomerInformationType = reader.ReadEnumNull<GetCustomerInformationType>("GetCustomerInformationType", null);
            this.GiftCardProcessingMode = reader.ReadEnum<GiftCardProcessingMode>("GiftCardProcessingMode", GiftCardProcessingMode.None);
            this.HostList = reader.ReadString("HostList", this.HostList);
            this.IsSwipeAheadEnabled = reader.ReadBooleanNull("IsSwipeAheadEnabled", null);
            this.Location = reader.ReadString("Location", this.Location);
            this.MaximumNumberOfOfflineTransactions = reader.ReadInt16Null("MaximumNumberOfOfflineTransactions", this.MaximumNumberOfOfflineTransactions);
            this.MaximumTransactionAmount = reader.ReadDecimalNull("MaximumTransactionAmount", this.MaximumTransactionAmount);
            this.MerchantId = reader.ReadString("MerchantId", this.MerchantId);
            // This value can be replaced by the legacy-name handling at the end of this method.
            this.Model = reader.ReadEnum<PaymentDeviceModel>("Model", this.Model);
            this.OpenCashDrawer = reader.ReadBoolean("OpenCashDrawer", this.OpenCashDrawer);
            this.PaymentMethods = reader.ReadEnum<PaymentMethod>("PaymentMethods", PaymentMethod.None);
            this.Port = reader.ReadUInt16Null("Port", this.Port);
            this.ProcessorType = reader.ReadEnumNull<PaymentDeviceProcessorType>("ProcessorType", null);
            this.PromptForTip = reader.ReadBooleanNull("PromptForTip", null);
            // The fallback true matches the default that Write passes for this field.
            this.PromptForTotal = reader.ReadBoolean("PromptForTotal", true);
            this.SecondaryPort = reader.ReadUInt16Null("SecondaryPort", this.SecondaryPort);
            this.SecureDevice = reader.ReadString("SecureDevice", this.SecureDevice);
            this.ReportingId = reader.ReadString("ReportingId", this.ReportingId);
            this.ShowLineItems = reader.ReadBoolean("ShowLineItems", false);
            this.ShowTipAmount = reader.ReadBoolean("ShowTipAmount", this.ShowTipAmount);
            this.SupportStoreAndForward = reader.ReadBoolean("SupportStoreAndForward", this.SupportStoreAndForward);
            this.TcpIpAddress = reader.ReadString("TcpIpAddress", this.TcpIpAddress);
            this.TerminalId = reader.ReadString("TerminalId", this.TerminalId);
            this.Timeout = reader.ReadInt32Null("Timeout", this.Timeout);

            // Support legacy model names
            var model = reader.ReadString("Model", null);
            if (model != null)
            {
                // Only these three exact, case-sensitive names are renamed. Any other text passes
                // through unchanged. For example, "Mercury" becomes "DatacapPdcx".
                switch (model)
                {
                    case "DatacapCanada":
                        model = PaymentDeviceModel.DatacapCanadianEmv.ToString();
                        break;
                    case "Mercury":
                        model = PaymentDeviceModel.DatacapPdcx.ToString();
                        break;
                    case "VeriFoneMX915":
                        model = PaymentDeviceModel.VeriFonePoint.ToString();
                        break;
                }

                // Enum.Parse ignores case here. A name with no PaymentDeviceModel member throws
                // ArgumentException and ends the read.
                this.Model = (PaymentDeviceModel)Enum.Parse(typeof(PaymentDeviceModel), model, true);
            }
        }

        /// <summary>
        /// Writes this instance's properties to an xml stream
        /// </summary>
        /// <param name="writer">IXmlWriter instance</param>
        protected override void Write(IXmlWriter writer)
        {
            // Base data is written first, matching Read(IXmlReader).
            base.Write(writer);

            // write
            writer.WriteString("UriAddress", this.UriAddress);
            // Each default passed here is the same constant that Read(IXmlReader) falls back to
            // for that field.
            writer.WriteBoolean("AutoTenderEnabled", this.AutoTenderEnabled, false);
            writer.WriteEnum<CardInputMethod>("CardInputMethod", this.CardInputMethod, CardInputMethod.None);
            writer.WriteString("Chain", this.Chain);
            writer.WriteByteNull("ComPort", this.ComPort);
            writer.WriteBoolean("ForceOffline", this.ForceOffline);
            writer.WriteEnumNull<GetCustomerInformationType>("GetCustomerInformationType", this.GetCustomerInformationType, null);
            writer.WriteEnum<GiftCardProcessingMode>("GiftCardProcessingMode", this.GiftCardProcessingMode, GiftCardProcessingMode.None);
            writer.WriteString("HostList", this.HostList);
            writer.WriteBooleanNull("IsSwipeAheadEnabled", this.IsSwipeAheadEnabled, null);
            writer.WriteString("Location", this.Location);
            writer.WriteInt16Null("MaximumNumberOfOfflineTransactions", this.MaximumNumberOfOfflineTransactions);
            writer.WriteDecimalNull("MaximumTransactionAmount", this.MaximumTransactionAmount);
            writer.WriteString("MerchantId", this.MerchantId);
            // Model is written with no default argument. Read re-reads this same element as text
            // for the legacy mapping.
            writer.WriteEnum<PaymentDeviceModel>("Model", this.Model);
            writer.WriteBoolean("OpenCashDrawer", this.OpenCashDrawer);
            writer.WriteEnum<PaymentMethod>("PaymentMethods", this.PaymentMethods, PaymentMethod.None);
            writer.WriteUInt16Null("Port", this.Port);
            writer.WriteEnumNull<PaymentDeviceProcessorType>("ProcessorType", this.ProcessorType, null);
            writer.WriteBooleanNull("PromptForTip", this.PromptForTip, null);
            // The default true must stay in step with Read and the XmlSerializeDefault attribute.
            writer.WriteBoolean("PromptForTotal", this.PromptForTotal, true);
            writer.WriteUInt16Null("SecondaryPort", this.SecondaryPort);
            writer.WriteString("SecureDevice", this.SecureDevice);
            writer.WriteString("ReportingId", this.ReportingId);
            writer.WriteBoolean("ShowLineItems", this.ShowLineItems, false);
            writer.WriteBoolean("ShowTipAmount", this.ShowTipAmount);
            writer.WriteBoolean("SupportStoreAndForward", this.SupportStoreAndForward);
            writer.WriteString("TcpIpAddress", this.TcpIpAddress);
            writer.WriteString("TerminalId", this.TerminalId);
            writer.WriteInt32Null("Timeout", this.Timeout);
        }

        #endregion
    }
}
