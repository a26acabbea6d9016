namespace Syrator.Payment.Vantiv
{
    /// <summary>
    /// Record Type R007. Additional Amounts.
    /// </summary>
    public class AdditonalAmounts
    {
        private readonly decimal? _authorizedAmount;
        private readonly decimal? _availableBalance;

        /// <summary>
        /// Null unless the reply has an account type "03" record.
        /// </summary>
        public decimal? AuthorizedAmount
        {
            get { return _authorizedAmount; }
        }

        /// <summary>
        /// Null unless the reply has an account type "02" record.
        /// </summary>
        public decimal? AvailableBalance
        {
            get { return _availableBalance; }
        }

        public AdditonalAmounts(string response)
        {
            //Vantiv returns multiple 20char records for the Additional Amounts -- one for each account
            //We're interested in only 2 account types: "02" = Available Balance, "03" = Authorized Amount

            while (response.Length >= 20)
            {
                // Record layout, 20 characters: amount type (2), account type (2), currency (3),
                // C/D indicator (1), amount (12, in cents).
                string additionalAmountType = response.Substring(0, 2);
                string accountType = response.Substring(2, 2);
                string amountCurrencyCode = response.Substring(4, 3);
                string creditDebitIndicator = response.Substring(7, 1);
                // For example, "000000002550" becomes 25.50. A record of "0202840D000000002550"
                // would give an available balance of -25.50.
                decimal totalAmount = decimal.Parse(response.Substring(8, 12)) / 100M;

                //Amount is negative when Credit Debit Indicator is "D"
                if (creditDebitIndicator == "D")
                {
                    totalAmount = -totalAmount;
                }

                // A later record with the same account type overwrites an earlier one. Other
                // account types are read and then dropped.
                if (accountType == "02")
                {
                    _availableBalance = totalAmount;
                }
                else if (accountType == "03")
                {
                    _authorizedAmount = totalAmount;
                }

                //Set response to start at the start of the next record
                response = response.Substring(20);
            }
        }
    }
}
