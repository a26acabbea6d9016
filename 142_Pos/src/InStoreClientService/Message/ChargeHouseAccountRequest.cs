/*
 * Asks for an amount to be charged to a house account for a given order, payment and business
 * date, with a flag recording master approval. The charge details sit in private fields with
 * read-only properties, so they are fixed once a constructor or Read sets them. Only
 * WasApprovedByMaster has a public setter. Write and Read keep the same field order, which puts
 * the approval flag before the business date.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class ChargeHouseAccountRequest : RequestBase, IOriginatingTerminalConnectionRequiredSinglePassthrough
    {
        private string _accountNumber;
        private decimal _amount;
        private DateTime _businessDate;
        private long _orderId;
        private int _paymentId;

        public string AccountNumber
        {
            get { return _accountNumber; }
        }

        public decimal Amount
        {
            get { return _amount; }
        }

        public DateTime BusinessDate
        {
            get { return _businessDate; }
        }

        public long OrderId
        {
            get { return _orderId; }
        }

        public int PaymentId
        {
            get { return _paymentId; }
        }

        public bool WasApprovedByMaster { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ChargeHouseAccountRequest()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ChargeHouseAccountRequest(string accountNumber, long orderId, int paymentId, decimal amount, DateTime businessDate)
        {
            // This overload leaves WasApprovedByMaster false; only the JSON constructor, the
            // setter and Read change it.
            _accountNumber = accountNumber;
            _amount = amount;
            _orderId = orderId;
            _paymentId = paymentId;
            _businessDate = businessDate;
        }

        /// <summary>
        /// JSON deserialization uses this overload. It takes the approval flag and lists its
        /// parameters in a different order from the other constructor.
        /// </summary>
        [JsonConstructor]
        public ChargeHouseAccountRequest(string accountNumber, decimal amount, DateTime businessDate, long orderId, int paymentId, bool wasApprovedByMaster)
        {
            _accountNumber = accountNumber;
            _amount = amount;
            _businessDate = businessDate;
            _orderId = orderId;
            _paymentId = paymentId;
            WasApprovedByMaster = wasApprovedByMaster;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _accountNumber = reader.ReadString();
            // The amount is carried as a decimal, so the charged value is read back without binary
            // floating-point rounding.
            _amount = reader.ReadDecimal();
            _orderId = reader.ReadInt64();
            _paymentId = reader.ReadInt32();
            WasApprovedByMaster = reader.ReadBoolean();
            _businessDate = reader.ReadDateTime();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteString(_accountNumber);
            writer.WriteDecimal(_amount);
            writer.WriteInt64(_orderId);
            writer.WriteInt32(_paymentId);
            writer.WriteBoolean(WasApprovedByMaster);
            // The business date is written last, after the approval flag, and Read must take it
            // from that same final position.
            writer.WriteDateTime(_businessDate);
        }
    }
}
