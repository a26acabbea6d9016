namespace Pos.InStoreClientService.Message
{
    using Syrator.Credit;
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Serializable CardTransactionProcessed Request.
    /// </summary>
    /// <remarks>
    /// <para>Use to confirm or deny the occurrence of a card transaction.</para>
    /// <para>Responsibilities</para>
    /// <list type="bullet">
    /// <item>
    ///   <description>Expose function that marshal/unmarshal the CardTransactionProcessed Request object.</description>
    /// </item>
    /// </list>
    /// </remarks>
    [XmlSerializeIgnore]
    public class CardTransactionProcessedRequest : RequestBase
    {
        /// <summary>
        /// Backing fields are set only by the constructor or Read, so the request is read-only once
        /// built.
        /// </summary>
        private bool _isCredit;

        private MerchantAccountType _merchantAccountType;

        private bool _succeeded;

        private short _terminalTransactionNumber;

        /// <summary>
        /// Gets a value representing whether this was a credit transaction or not.
        /// </summary>
        /// <value><c>true</c> if a credit transaction;  otherwise, <c>false</c>.</value>
        public bool IsCredit => _isCredit;

        /// <summary>
        /// Gets the Merchant Account used for the transaction.
        /// </summary>
        /// <value>The merchant account for the transaction.</value>
        /// <remarks>
        /// Gift Card merchant accounts are only designated for Renewable Account Transactions.
        /// </remarks>
        public MerchantAccountType MerchantAccountType => _merchantAccountType;

        /// <summary>
        /// Gets a value representing whether the source operation succeeded.
        /// </summary>
        /// <value>
        /// A value representing whether the source operation succeeded.
        /// <c>true</c> if succeeded; <c>false</c> if failed.
        /// </value>
        public bool Succeeded => _succeeded;

        /// <summary>
        /// Gets the terminal number and next transaction number used when initiating a new transaction.
        /// </summary>
        /// <value>The terminal number and next transaction number used when initiating the new transaction.</value>
        /// <remarks>
        /// <para>
        /// The first number is the terminal number that initiated the transaction.
        /// Transaction Numbers tend to be small (restart at 1 per Business day and per terminal)
        /// so the protocol depends on a terminal number to disambiguate uniquely.
        /// </para>
        /// <para>
        /// The second number is the transaction number used when initiating a new transaction.
        /// The transaction numbers between 9000 and 9090 are reserved by the Register.
        /// </para>
        /// </remarks>
        public short TerminalTransactionNumber => _terminalTransactionNumber;

        /// <inheritdoc />
        public CardTransactionProcessedRequest() {}

        /// <inheritdoc />
        [JsonConstructor]
        public CardTransactionProcessedRequest(
            bool succeeded, MerchantAccountType merchantAccountType, short terminalTransactionNumber, bool isCredit)
        {
            _succeeded = succeeded;
            _merchantAccountType = merchantAccountType;
            _terminalTransactionNumber = terminalTransactionNumber;
            _isCredit = isCredit;
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            // Field order on the wire: credit flag, one-byte merchant account type, success flag,
            // 16-bit transaction number.
            base.Read(reader);

            _isCredit = reader.ReadBoolean();
            // The account type travels as one byte, so its enum values must fit in 0 to 255 to
            // survive the round trip.
            _merchantAccountType = (MerchantAccountType)reader.ReadByte();
            _succeeded = reader.ReadBoolean();
            // Sixteen bits hold the terminal and transaction numbers together, as described on the
            // property; the range 9000 to 9090 belongs to the Register.
            _terminalTransactionNumber = reader.ReadInt16();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            // Must mirror Read exactly; the enum is narrowed to a byte here.
            base.Write(writer);

            writer.WriteBoolean(_isCredit);
            writer.WriteByte((byte)_merchantAccountType);
            writer.WriteBoolean(_succeeded);
            writer.WriteInt16(_terminalTransactionNumber);
        }
    }
}
