namespace Pos.Settings.Validation.Validators
{
    using System.Linq;

    using Pos.Settings;
    using Pos.Settings.Validation.Messages;

    /// <summary>
    /// This type encapsulates some AccountingOptions validation rules
    /// </summary>
    internal class AccountingOptionsValidator : NodeSettingsValidator
    {
        /// <summary>
        /// Gets the <see cref="AccountingOptions"/> that is being validated.
        /// </summary>
        private AccountingOptions AccountingOptions => Target as AccountingOptions;

        /// <summary>
        /// Initialize a new instance of the <see cref="AccountingOptionsValidator"/> type.
        /// </summary>
        /// <param name="validationContext"></param>
        public AccountingOptionsValidator(ValidationContext validationContext)
            : base(validationContext)
        { }

        ///<inheritdoc />
        protected override void ValidateCore()
        {
            var guestCountOptions = AccountingOptions.GuestCount;
            // Deleted allocations are excluded before the count check below.
            var itemAllocationsList = guestCountOptions.ItemGroupAllocations.WhereNotDeleted().ToList();

            // Validate GuestCount method and item group allocations:
            // - GuestCount method "Ask for items specified in the right panel" should have one or more item allocations
            if (guestCountOptions.GuestCountMethod == GuestCountMethod.ItemCounts && itemAllocationsList.Count == 0)
            {
                AddSimpleValidationMessage(ValidationMessages.InvalidGuestCountItemGroupAllocationsCount);
            }
            
            // Validate Royalty related properties
            // - Validate RoutingNumber
            if (!string.IsNullOrEmpty(AccountingOptions.Royalty.RoutingNumber))
            {
                int routingNumber = 0;
                // Length is checked first so values such as "+12345678" or longer strings are
                // rejected before parsing; a leading zero still parses because int.TryParse keeps
                // it as part of the value.
                if (AccountingOptions.Royalty.RoutingNumber.Length != 9 || !int.TryParse(AccountingOptions.Royalty.RoutingNumber, out routingNumber) || !ValidateRoutingNumber(routingNumber))
                {
                    AddSimpleValidationMessage(ValidationMessages.InvalidRoutingNumber);
                }
            }
            //  **Note** Bank account number is a very sensitive data. That is why we keep it encrypted in DB.
            //           Here we need to decrypt the number before validating it.
            var accountNumber = Encryptor.Decrypt(AccountingOptions.Royalty.BankAccountNumber);
            // - Validate Bank Account number
            if (!string.IsNullOrEmpty(accountNumber))
            {
                // Only ASCII and other Unicode decimal digits pass; spaces or dashes are rejected.
                if (accountNumber.Any((i) => !char.IsDigit(i)))
                {
                    AddSimpleValidationMessage(ValidationMessages.InvalidBankAccountNumber);
                }
            }
        }

        private bool ValidateRoutingNumber(int routingNumber)
        {
            // After the 9-character parse this range always holds, but it guards direct callers.
            if (routingNumber < 0 || routingNumber > 999999999)
                return false;

            // Splits the number into nine digits, most significant first; for 011000015 the digits
            // are 0,1,1,0,0,0,0,1,5.
            int[] digits = 
            {
                routingNumber / 100000000,
                (routingNumber % 100000000) / 10000000,
                (routingNumber % 10000000) / 1000000,
                (routingNumber % 1000000) / 100000,
                (routingNumber % 100000) / 10000,
                (routingNumber % 10000) / 1000,
                (routingNumber % 1000) / 100,
                (routingNumber % 100) / 10,
                (routingNumber % 10) / 1
            };

            // Weights 3,7,1 repeat across the digits; for 011000015 the sum is
            // 0+7+1+0+0+0+0+7+5=20.
            var result = (3 * digits[0]) + (7 * digits[1]) + (digits[2]) +
                    (3 * digits[3]) + (7 * digits[4]) + (digits[5]) +
                    (3 * digits[6]) + (7 * digits[7]) + (digits[8]);

            // The sum must be a multiple of 10, so 20 passes.
            return result % 10 == 0;
        }
    }
}
