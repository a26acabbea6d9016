/*
 * Holds royalty payment details, a bank account number as raw bytes plus a company name and
 * routing number as strings, each allowed to be null, and serializes them after the base class's
 * fields.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class RoyaltyOptions : OwnedSettingsObject
    {
        /// <summary>
        /// The account number is kept as a byte array rather than text, so it goes through the byte
        /// array Null pair instead of the string one.
        /// </summary>
        [SerializeNull]
        private byte[] _bankAccountNumber;

        [SerializeNull]
        private string _companyName;

        [SerializeNull]
        private string _routingNumber;


        [DataMember]
        public byte[] BankAccountNumber
        {
            get { return _bankAccountNumber; }
            set { SetProperty(ref _bankAccountNumber, value, "BankAccountNumber"); }
        }

        [DataMember]
        public string CompanyName
        {
            get { return _companyName; }
            set { SetProperty(ref _companyName, value, "CompanyName"); }
        }

        [DataMember]
        public string RoutingNumber
        {
            get { return _routingNumber; }
            set { SetProperty(ref _routingNumber, value, "RoutingNumber"); }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The order is account bytes, company name, then routing number, the same as in Write.
            _bankAccountNumber = reader.ReadByteArrayNull();
            _companyName = reader.ReadStringNull();
            _routingNumber = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteByteArrayNull(_bankAccountNumber);
            writer.WriteStringNull(_companyName);
            writer.WriteStringNull(_routingNumber);
        }
    }
}
