namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    using System.Globalization;
    using Syrator.Hardware.PaymentDevice.Core;
    using Syrator.Credit;

    /// <summary>
    /// Financial Card Response
    /// </summary>
    public class FinancialResponse : BaseTenderRetailResponse
    {
        /// <summary>
        /// Gets or sets the account number.
        /// </summary>
        public string AccountNumber { get; set; }

        /// <summary>
        /// Gets or sets the aid.
        /// </summary>
        public string Aid { get; set; }

        /// <summary>
        /// Gets or sets the approved amount.
        /// </summary>
        public decimal ApprovedAmount { get; set; }

        /// <summary>
        /// Gets or sets the application request cryptogram.
        /// </summary>
        public string Arqc { get; set; }

        /// <summary>
        /// Gets or sets the authorization code.
        /// </summary>
        public string AuthorizationCode { get; set; }

        /// <summary>
        /// Gets or sets the balance.
        /// </summary>
        public string Balance { get; set; }

        /// <summary>
        /// Gets or sets the card holder.
        /// </summary>
        public string CardHolder { get; set; }

        /// <summary>
        /// Gets or sets the type of the card.
        /// </summary>
        public Syrator.Credit.CardType CardType { get; set; }

        /// <summary>
        /// Gets or sets the type of the payment.
        /// </summary>
        public PaymentDevicePaymentType PaymentType { get; set; }

        /// <summary>
        /// Gets or sets the reference number.
        /// </summary>
        public string ReferenceNumber { get; set; }

        /// <summary>
        /// Gets or sets the requested amount.
        /// </summary>
        public decimal RequestedAmount { get; set; }

        /// <summary>
        /// Gets or sets the tip amount.
        /// </summary>
        public decimal TipAmount { get; set; }

        /// <summary>
        /// Gets or sets the token record number.
        /// </summary>
        public string TokenRecordNumber { get; set; }

        /// <summary>
        /// Gets or sets the track2.
        /// </summary>
        public string Track2 { get; set; }

        /// <summary>
        /// Gets or sets the transaction date.
        /// </summary>
        public string TransactionDate { get; set; }

        /// <summary>
        /// Gets or sets the transaction time.
        /// </summary>
        public string TransactionTime { get; set; }

        /// <summary>
        /// Gets or sets the transaction request cryptogram.
        /// </summary>
        public string Trc { get; set; }

        /// <summary>
        /// Gets or sets the transaction status information.
        /// </summary>
        public string Tsi { get; set; }

        /// <summary>
        /// Gets or sets the terminal verification results.
        /// </summary>
        public string Tvr { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FinancialResponse" /> class.
        /// </summary>
        /// <param name="response">The response.</param>
        public FinancialResponse(string response)
            : base(response)
        {
            // Each field is read from the text after its tag up to the next CRLF, so every tag
            // lookup depends on the reply using "\r\n" line ends. The card number is masked here,
            // at parse time, so later code and the till only ever see the masked form.
            AccountNumber = CardHelper.MaskNumber(GetValueFromResponse(response, "CRN:", "\r\n"));
            Aid = GetValueFromResponse(response, "AID:", "\r\n");
            decimal approvedAmount;
            // A missing or unparsable TAT value leaves the approved amount at 0 rather than
            // throwing, so a zero here cannot tell "approved for nothing" apart from "field
            // absent".
            decimal.TryParse(GetValueFromResponse(response, "TAT:", "\r\n"), NumberStyles.Number, CultureInfo.InvariantCulture, out approvedAmount);
            ApprovedAmount = approvedAmount;
            Arqc = GetValueFromResponse(response, "ARQ:", "\r\n");
            AuthorizationCode = GetValueFromResponse(response, "AUT:", "\r\n");
            Balance = GetValueFromResponse(response, "RBA:", "\r\n");
            CardHolder = GetValueFromResponse(response, "CST:", "\r\n");
            // Card type and payment type both come from the same CRT value; a change to that
            // field's format affects both mappings together.
            CardType = GetCardType(GetValueFromResponse(response, "CRT:", "\r\n"));
            PaymentType = GetPaymentType(GetValueFromResponse(response, "CRT:", "\r\n"));
            ReferenceNumber = GetValueFromResponse(response, "REF:", "\r\n");
            decimal requestedAmount;
            // AMT and TIP fall back to 0 on a missing or bad value, just as TAT does.
            decimal.TryParse(GetValueFromResponse(response, "AMT:", "\r\n"), NumberStyles.Number, CultureInfo.InvariantCulture, out requestedAmount);
            RequestedAmount = requestedAmount;
            decimal tipAmount;
            decimal.TryParse(GetValueFromResponse(response, "TIP:", "\r\n"), NumberStyles.Number, CultureInfo.InvariantCulture, out tipAmount);
            TipAmount = tipAmount;
            // Track 2 is kept unmasked here; only log output is masked, by MaskSensitiveData in
            // the device class.
            TokenRecordNumber = GetValueFromResponse(response, "TOK:", "\r\n");
            Track2 = GetValueFromResponse(response, "TR2:", "\r\n");
            TransactionDate = GetValueFromResponse(response, "DAT:", "\r\n");
            TransactionTime = GetValueFromResponse(response, "TIM:", "\r\n");
            Trc = GetValueFromResponse(response, "TRC:", "\r\n");
            Tsi = GetValueFromResponse(response, "TSI:", "\r\n");
            Tvr = GetValueFromResponse(response, "TVR:", "\r\n");
        }
    }
}
