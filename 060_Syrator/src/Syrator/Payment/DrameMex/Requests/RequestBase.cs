/*
 * Base for DrameMex requests. Subclasses hold group objects, and ToXml asks the subclass through
 * UpdateInternal to place the built structures into the shared GMFMessageVariants, then serializes
 * it to a UTF-8 XML string. The base also keeps per-request identity (invoice, terminal,
 * transaction number, creation time) and derives the client reference string from terminal and
 * transaction numbers plus a version.
 */
using Syrator.Payment.DrameMex;
using Syrator.Payment.DrameMex.Groups;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
namespace Syrator.Payment.DrameMex.Requests
{
    using Syrator.Credit;
    
    
    public abstract class RequestBase
    {
        
        private readonly DrameMexConnectionProperties _connectionProperties;
        
        private readonly string _invoiceNumber;
        
        private readonly bool _isGift;
        
        private readonly Syrator.Credit.MerchantAccountType _merchantAccountType;
        
        private readonly int _terminalId;
        
        private readonly short _terminalTransactionNumber;
        
        private readonly System.DateTime _time;
        
        /// <summary>
        /// Shared with subclasses, which expose it for callers to fill and read it in
        /// UpdateInternal.
        /// </summary>
        protected Syrator.Payment.DrameMex.Groups.CommonGroup _commonGroup = new Syrator.Payment.DrameMex.Groups.CommonGroup();
        
        /// <summary>
        /// The root object that ToXml serializes, and UpdateInternal must set its Item.
        /// </summary>
        protected GMFMessageVariants _gmfMsgVar = new GMFMessageVariants();
        
        /// <summary>
        /// Leaves every readonly field at its default: null invoice and connection properties,
        /// terminal and transaction number 0, and a default DateTime as Time.
        /// </summary>
        protected RequestBase()
        {
        }
        
        protected RequestBase(bool isGift, string invoiceNumber, int terminalId, short terminalTransactionNumber, Syrator.Credit.MerchantAccountType merchantAccountType, Syrator.Payment.DrameMex.DrameMexConnectionProperties connectionProperties)
        {
            this._isGift = isGift;
            this._invoiceNumber = invoiceNumber;
            this._terminalId = terminalId;
            this._terminalTransactionNumber = terminalTransactionNumber;
            this._merchantAccountType = merchantAccountType;
            this._connectionProperties = connectionProperties;
            // Time is captured once when the request is created, not when it is serialized.
            this._time = System.DateTime.Now;
        }
        
        public DrameMexConnectionProperties ConnectionProperties
        {
            get
            {
                return this._connectionProperties;
            }
        }
        
        public string EmbossedCardNumber { get; protected set; }
        
        public string InvoiceNumber
        {
            get
            {
                return this._invoiceNumber;
            }
        }
        
        public bool IsCardPresent { get; protected set; }
        
        internal bool IsGift
        {
            get
            {
                return this._isGift;
            }
        }
        
        public Syrator.Credit.MerchantAccountType MerchantAccountType
        {
            get
            {
                return this._merchantAccountType;
            }
        }
        
        public System.DateTime Time
        {
            get
            {
                return this._time;
            }
        }
        
        public abstract void UpdateInternal();
        
        protected static string DecimalToNDigits(int digits, decimal value)
        {
            string format = "D" + digits.ToString();
            // Scales to cents and truncates through an int, e.g. 3.456 with 8 digits gives 345 and
            // then 00000345.
            return ((int)(value * 100M)).ToString(format);
        }
        
        internal string GetClientRef(System.Version version)
        {
            // Uses the values passed to the constructor. With the parameterless constructor both
            // are 0, giving 0000000 before the version suffix.
            return GetClientRef(this._terminalId, ((int)(this._terminalTransactionNumber)), version);
        }
        
        public string GetClientRef(int posTerminalId, int terminalTransactionNumber, System.Version version)
        {
            int referenceNumber;
            // Terminal ids 1 to 98 prefix the number: id 5 with transaction 12 gives 5 times
            // 100000 plus 11, or 500011, padded to 0500011, and version 3.2 then yields
            // 0500011VBv0302. Ids 99 to 999 throw, and any other id uses the transaction number
            // alone.
            if ((0 < posTerminalId)
                        && (posTerminalId < 1000))
            {
                if ((posTerminalId >= 99))
                {
                    throw new System.InvalidOperationException("POS Terminal id must be less than 99 for DrameMex");
                }
                referenceNumber = ((posTerminalId * 100000) + (terminalTransactionNumber - 1));
            }
            else
            {
                referenceNumber = terminalTransactionNumber;
            }

            string paddedReference = referenceNumber.ToString("D7");
            return string.Format("{0}VBv{1}{2}", paddedReference, version.Major.ToString("D2"), version.Minor.ToString("D2"));
        }

        protected static string GetExpirationDate(string expirationDate)
        {
            if (string.IsNullOrEmpty(expirationDate))
            {
                return string.Empty;
            }

            return ("20" + expirationDate.Substring(2, 2) + expirationDate.Substring(0, 2));
        }
        
        public string ToXml()
        {
            // Runs first so the message reflects the group properties as they are at serialization
            // time.
            this.UpdateInternal();
            string xml = string.Empty;
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.Xml.Serialization.XmlSerializer xsSubmit = new System.Xml.Serialization.XmlSerializer(_gmfMsgVar.GetType());
            System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(stream, System.Text.Encoding.UTF8);
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            xsSubmit.Serialize(writer, _gmfMsgVar);
            stream = ((System.IO.MemoryStream)(writer.BaseStream));
            xml = encoding.GetString(stream.ToArray());
            // Encoding.UTF8 makes the writer emit a byte-order mark, which decodes to one leading
            // character, and dropping the first character removes it.
            xml = xml.Substring(1, (xml.Length - 1));
            return xml;
        }
    }
}
