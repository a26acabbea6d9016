/*
 * Connects the point-of-sale order lifecycle to an external loyalty service. A customer lookup
 * sends an identity request, assigns the returned loyalty user to the order and stores the whole
 * response as JSON in the order's additional data. Later calls read that stored lookup back: the
 * close check validates the order remotely, closing commits it (as claimed, or unclaimed when no
 * lookup was stored), and removing the customer voids the remote transaction. The commit response
 * is kept on the order and later printed on the receipt. Every remote call is preceded by
 * SetOrderId on the shared client, and most public operations log failures and show them in a
 * dialog instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Credit;
using Pos.Clients;
using Pos.Loyalty.Core;
using Pos.Loyalty.VELDALIX.Client;
using Pos.Loyalty.VELDALIX.Constants;
using Pos.Loyalty.VELDALIX.Entities;
using Pos.Loyalty.VELDALIX.Exceptions;
using Pos.Loyalty.VELDALIX.Requests;
using Pos.Loyalty.VELDALIX.Responses;
using Pos.Loyalty.Veldalix.Windows;
using Pos.Ordering;
using Pos.Settings;
using Pos.State;
using Newtonsoft.Json;
using Pos.State.Ordering;

namespace Pos.Loyalty.VELDALIX
{
    /// <summary>
    /// Keeps no per-order state in fields; everything that must survive between calls for one order
    /// lives in that order's additional data under keys built by GetFieldName, so several orders
    /// can be handled by one instance.
    /// </summary>
    public class VeldalixLoyaltyProvider : LoyaltyProviderBase, IExternalLoyaltyProvider, IRewardsRedeemableLoyalty, IOnlineOrderLoyalty
    {
        /// <summary>
        /// Shared across orders, which is why each remote operation first calls SetOrderId with the
        /// current order before sending its request.
        /// </summary>
        private readonly IVeldalixExternalClient _externalClient;
        /// <summary>
        /// Used only by PromptForAccountInfo to ask the operator for an account number; replaceable
        /// through the constructor.
        /// </summary>
        private ICustomerLookupWindowWrapper _customerLookupWindowWrapper;
        private readonly VeldalixSettings _settings;

        /// <summary>
        /// Built once from the executing assembly version and sent as the Operator of every vendor
        /// block.
        /// </summary>
        private readonly string _clientEnvironment;

        /// <summary>
        /// Currency code placed in every validate and commit request, fixed at construction from
        /// the location country.
        /// </summary>
        private readonly string _currency;

        /// <summary>
        /// The capability flags below are constants reported to the host; none depends on settings
        /// or order state.
        /// </summary>
        public bool CanCancelGetCustomerInformation
        {
            get
            {
                return false;
            }
        }

        public bool ModifyRedemptionsWhenOrderModified
        {
            get
            {
                return true;
            }
        }

        public bool IsSameAsGiftCardProvider
        {
            get { return false; }
        }

        public bool SupportsEnterLoyaltyCodeCommand
        {
            get { return false; }
        }

        public ExternalLoyaltyProviderOptions Options
        {
            get { return ExternalLoyaltyProviderOptions.EnforceTender; }
        }

        /// <summary>
        /// Construction order matters: settings must be loaded before the external client is
        /// created, because the default client is built from them and the country.
        /// </summary>
        public VeldalixLoyaltyProvider(LoyaltyConstructorParameters loyaltyConstructorArguments, IVeldalixExternalClient externalClient, ICustomerLookupWindowWrapper customerLookupWindowWrapper = null) : base(loyaltyConstructorArguments)
        {
            LoyaltyNamePrefix = "VELDALIX";
            Logger.Prefix = LoyaltyNamePrefix;

            // Checks the settings factory before it is dereferenced on the next line.
            ValidateIntegrationSettingsFactory(loyaltyConstructorArguments.IntegrationSettingsFactory, nameof(VeldalixLoyaltyProvider));

            // Loads this provider's typed settings through the host client interface; they supply
            // the store id used in vendor info and matching ids.
            _settings = loyaltyConstructorArguments.IntegrationSettingsFactory.GetLoyaltySettings<VeldalixSettings>(ClientInterface);

            // Validates the loaded settings object before anything reads from it.
            ValidateExternalType(_settings, nameof(VeldalixLoyaltyProvider));
            // Falls back to "US" when any link of the location chain is missing, so
            // DetermineCurrency always receives a non-null country.
            string country = ClientInterface.Settings?.Options?.Location?.Country ?? "US";
            _currency = DetermineCurrency(country);

            // An injected client is validated and used as is; only when none is passed is a
            // concrete client built from the logger, settings and country.
            if (externalClient != null)
            {
                ValidateExternalType(externalClient, nameof(VeldalixLoyaltyProvider));
                _externalClient = externalClient;
            }
            else
            {
                _externalClient = new VeldalixExternalClient(Logger, _settings, country);
            }

            // A window wrapper bound to the owner window is created only when none is injected.
            _customerLookupWindowWrapper = customerLookupWindowWrapper ?? new CustomerLookupWindowWrapper(OwnerWindow);

            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            _clientEnvironment = "Syrator POS: " + (assembly.GetName().Version.ToString(3));

            LogSettingsUsed(_settings);
        }

        /// <summary>
        /// Case-insensitive map from country code to currency: "ca" or "CA" gives "CAD", while "US"
        /// and any unrecognised code give "USD".
        /// </summary>
        private string DetermineCurrency(string country)
        {
            switch (country.ToUpper())
            {
                case "US":
                    return "USD";
                case "CA":
                    return "CAD";
                default:
                    return "USD";
            }
        }

        /// <summary>
        /// Convenience constructor that lets the provider create its own client and lookup window.
        /// </summary>
        public VeldalixLoyaltyProvider(LoyaltyConstructorParameters loyaltyConstructorArguments) : this(loyaltyConstructorArguments, null, null)
        {
        }

        public void ActivateAccount(LoyaltyAccountInfo accountInfo, Order order)
        {
        }

        /// <summary>
        /// Returns true without any remote call when no lookup with a loyalty user is stored, so
        /// orders without a loyalty customer are never blocked.
        /// </summary>
        public bool CanCloseOrder(Order order)
        {
            LogDebug($"Validating order - {order?.Id}");

            try
            {
                var lookup = GetLookupFromOrder(order);
                if (lookup?.LoyaltyUser != null)
                {
                    // ValidateTransaction catches its own errors and returns false, which here
                    // blocks closing the order.
                    return ValidateTransaction(order, lookup);
                }

                return true;
            }
            catch (Exception e)
            {
                // Any failure while reading the stored lookup is shown to the user and the order
                // is kept open.
                HandleUnsuccessfulResponse(e);
                return false;
            }
        }

        /// <summary>
        /// Runs the commit whether or not a customer was looked up; with no stored lookup,
        /// CommitClaimedTransaction sends the unclaimed request instead.
        /// </summary>
        public void CloseOrder(Order order)
        {
            LogDebug($"Closing order - {order?.Id}");

            try
            {
                var lookup = GetLookupFromOrder(order);
                // Empty orders send nothing, so no balance data or transaction id is written for
                // them.
                if (!order.IsEmpty())
                {
                    CommitClaimedTransaction(order, lookup);
                }
            }
            catch (Exception e)
            {
                HandleUnsuccessfulResponse(e);
            }
        }

        /// <summary>
        /// Returns the customer title written by SetOrderCustomerTitle, or an empty string when
        /// there is no order, no title or a read error.
        /// </summary>
        public string GetOrderLabel(Order order)
        {
            LogDebug($"Retrieving label of order {order?.Id}");

            try
            {
                if (order == null)
                {
                    return string.Empty;
                }

                var customerInfo = order.GetAdditionalDataValue(GetFieldName(VeldalixField.CustomerTitle.ToString()));

                if (!string.IsNullOrWhiteSpace(customerInfo))
                {
                    return customerInfo;
                }
            }
            catch (Exception e)
            {
                HandleUnsuccessfulResponse(e);
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds receipt lines from the commit response that SaveBalanceDataToOrder stored when
        /// the order was closed.
        /// </summary>
        public PrintJob GetReceiptSummary(Order order)
        {
            PrintJob printJob = new PrintJob();

            try
            {
                // No stored balance data, as for orders never committed, gives an empty print job
                // rather than an error.
                var orderData = order.GetAdditionalDataValue(GetFieldName(VeldalixField.BalanceData.ToString())); 
                if (string.IsNullOrWhiteSpace(orderData))
                {
                    return printJob;
                }

                // Deserializes the same response type that was serialized at commit time, so the
                // presentation fields come back as sent by the service.
                var balanceData = JsonConvert.DeserializeObject<VeldalixTransactionResponse>(orderData);

                // A blank line before and after brackets the loyalty block; each non-empty
                // presentation field becomes one centered line in the fixed order identifier,
                // header, earned, redeemed, total, marketing, footer.
                printJob.AddNewLine();

                // The identifier line is the only one reformatted, through ProcessTransactionId,
                // to split its long number into groups.
                if (!string.IsNullOrEmpty(balanceData.Presentation.Identifier))
                {
                    printJob.AddCenteredLine(ProcessTransactionId(balanceData.Presentation.Identifier));
                }
                if (!string.IsNullOrEmpty(balanceData.Presentation.Header))
                {
                    printJob.AddCenteredLine(balanceData.Presentation.Header);
                }
                if (!string.IsNullOrEmpty(balanceData.Presentation.PointsEarned))
                {
                    printJob.AddCenteredLine(balanceData.Presentation.PointsEarned);
                }
                if (!string.IsNullOrEmpty(balanceData.Presentation.PointsRedeemed))
                {
                    printJob.AddCenteredLine(balanceData.Presentation.PointsRedeemed);
                }
                if (!string.IsNullOrEmpty(balanceData.Presentation.TotalPoints))
                {
                    printJob.AddCenteredLine(balanceData.Presentation.TotalPoints);
                }
                if (!string.IsNullOrEmpty(balanceData.Presentation.Marketing))
                {
                    printJob.AddCenteredLine(balanceData.Presentation.Marketing);
                }
                if (!string.IsNullOrEmpty(balanceData.Presentation.Footer))
                {
                    printJob.AddCenteredLine(balanceData.Presentation.Footer);
                }

                printJob.AddNewLine();

                return printJob;
            }
            catch (Exception e)
            {
                // Lines added before the failure stay in the returned job, so a partial block can
                // still print.
                HandleUnsuccessfulResponse(e);
                return printJob;
            }
        }

        /// <summary>
        /// Regroups the digits after "Transaction ID: " into blocks of five joined by dashes; input
        /// without that pattern, or any exception, returns the input unchanged.
        /// </summary>
        private string ProcessTransactionId(string input)
        {
            try
            {

                // Only the matched label and digits are rebuilt, so text before or after the match
                // in the input is not part of the result.
                System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(input, @"Transaction ID: (\d+)");

                if (match.Success)
                {
                    string numberPart = match.Groups[1].Value;
                    System.Text.StringBuilder modifiedNumber = new System.Text.StringBuilder();

                    // Example: 12 digits give chunks = 2 and remainder = 2, so "123456789012"
                    // becomes "12345-67890-12".
                    int chunkSize = 5;
                    int totalLength = numberPart.Length;
                    int remainder = totalLength % chunkSize;
                    int chunks = totalLength / chunkSize;

                    // Every full chunk is followed by a dash, leaving a trailing dash that the
                    // remainder either follows or is removed below.
                    for (int i = 0; i < chunks; i++)
                    {
                        int index = i * chunkSize;
                        modifiedNumber.Append(numberPart.Substring(index, chunkSize));
                        modifiedNumber.Append("-");
                    }

                    // Append remainder if any
                    if (remainder > 0)
                    {
                        int remainderIndex = chunks * chunkSize;
                        modifiedNumber.Append(numberPart.Substring(remainderIndex, remainder));
                    }
                    else
                    {
                        // With no remainder the last full chunk's dash is dropped: 10 digits give
                        // "12345-67890" rather than "12345-67890-".
                        modifiedNumber.Remove(modifiedNumber.Length - 1, 1);
                    }

                    return "Transaction ID: " + modifiedNumber.ToString();
                }

                return input;
            }
            catch (Exception)
            {
                return input;
            }
        }
        /// <summary>
        /// Stores the commit response as JSON under the balance-data key read back by
        /// GetReceiptSummary.
        /// </summary>
        private void SaveBalanceDataToOrder(Order order, VeldalixTransactionResponse dataResponse)
        {
            var balanceData = JsonConvert.SerializeObject(dataResponse);

            PersistToOrderAdditionalData(order, GetFieldName(VeldalixField.BalanceData.ToString()), balanceData);
        }

        /// <summary>
        /// Interactive lookup: refuses orders that already have a customer, then asks the operator
        /// for an account number.
        /// </summary>
        public bool LookupCustomer(Order order)
        {
            LogDebug($"LookupCustomer - Looking up customer for order {order?.Id}");

            try
            {
                if (order == null)
                {
                    throw new ArgumentNullException(nameof(order));
                }

                // Any non-blank customer account number on the order counts as assigned, whatever
                // provider set it.
                if (IsVeldalixCustomerAssigned(order))
                {
                    ShowMessageDialog(Properties.Resources.CustomerAlreadyAssigned);
                    return false;
                }

                // A cancelled or blank prompt yields null, so the method returns false without
                // contacting the service.
                var accountInfo = PromptForAccountInfo();
                return accountInfo != null && LookupCustomerInternal(order, accountInfo);
            }
            catch (Exception e)
            {
                HandleUnsuccessfulResponse(e);
                return false;
            }
        }

        /// <summary>
        /// Same checks as the interactive overload but uses the supplied account info instead of
        /// prompting; a null account info returns false.
        /// </summary>
        public bool LookupCustomer(Order order, LoyaltyAccountInfo accountInfo, bool showMessage = true)
        {
            LogDebug($"LookupCustomer - Looking up customer w/ LoyaltyAccountInfo for order {order?.Id}");

            try
            {
                if (order == null)
                {
                    throw new ArgumentNullException(nameof(order));
                }

                if (IsVeldalixCustomerAssigned(order))
                {
                    ShowMessageDialog(Properties.Resources.CustomerAlreadyAssigned);
                    return false;
                }

                return accountInfo != null && LookupCustomerInternal(order, accountInfo);
            }
            catch (Exception e)
            {
                HandleUnsuccessfulResponse(e);
                return false;
            }
        }

        /// <summary>
        /// Reads only the order's CustomerAccountNumber; a null order is rejected by the callers
        /// before this runs.
        /// </summary>
        private static bool IsVeldalixCustomerAssigned(Order order)
        {
            return !string.IsNullOrWhiteSpace(order.CustomerAccountNumber);
        }

        /// <summary>
        /// Performs the remote balance inquiry and, on success, assigns the customer, orders
        /// eligible items and persists the lookup for later validate, commit and void calls.
        /// </summary>
        private bool LookupCustomerInternal(Order order, LoyaltyAccountInfo accountInfo)
        {
            // The vendor block built here also creates and stores the order's matching id on first
            // use, so later requests reuse it.
            var request = new VeldalixIdentityRequest(
                accountInfo.AccountNumber,
                GenerateVendorInfo(order),
                GetTranslatedDestination(order),
                GetChannel(),
                DateTime.Now);

            _externalClient.SetOrderId(order?.Id.ToString());

            // Runs the inquiry through PerformWaitAction; exceptions propagate to the public
            // LookupCustomer, which shows them.
            var lookup = PerformWaitAction(() => _externalClient.GetBalanceInquiry(request));
            if (lookup.LoyaltyUser != null)
            {
                // A null name becomes an empty string, which AssignCustomerToOrder then replaces
                // with "VELDALIX" as the title.
                var name = (lookup.LoyaltyUser.Name ?? "").Trim();

                var result = AssignCustomerToOrder(order, lookup.LoyaltyUser.Id, name);

                // Each eligible discount orders its product as a loyalty item on the order, found
                // by converting its ProductId to an integer item id.
                lookup.EligibleDiscounts?.ToList().ForEach(item =>
                {
                    Item productItem = ClientInterface.Settings.Items.GetById(Convert.ToInt32(item?.ProductId));
                    OrderingFunctionHelper.OrderLoyaltyItem(order, productItem?.Id, null);
                });

                // The lookup is persisted after the items are ordered; its TransactionId is later
                // used by VoidRewards and the commit requests.
                PersistLookupToOrder(order, lookup);
                // The pre-validate flag is written as the text "True" under the plain enum name,
                // without GetFieldName.
                PersistPreValidateToOrder(order);
                // AssignCustomerToOrder always returns true, so a found loyalty user means
                // success; no user found means false.
                return result;
            }

            return false;
        }

        private void PersistLookupToOrder(Order order, VeldalixIdentityResponse lookup)
        {
            var lookupData = JsonConvert.SerializeObject(lookup);

            PersistToOrderAdditionalData(order, GetFieldName(VeldalixField.Lookup.ToString()), lookupData);
        }

        /// <summary>
        /// Marks the order as looked up; the key here is the raw enum name, unlike the other keys
        /// that go through GetFieldName.
        /// </summary>
        private void PersistPreValidateToOrder(Order order)
        {
            PersistToOrderAdditionalData(order, VeldalixField.VELDALIXPreValidate.ToString(), true.ToString());
        }

        /// <summary>
        /// Stores the transaction id returned by the commit response under its own key.
        /// </summary>
        private void PersistTransactionIdToOrder(Order order, string transactionId)
        {
            PersistToOrderAdditionalData(order, GetFieldName(VeldalixField.VeldalixTransactionId.ToString()), transactionId);
        }

        /// <summary>
        /// Returns null when there is no order or no stored lookup; otherwise rebuilds the response
        /// saved by PersistLookupToOrder.
        /// </summary>
        private VeldalixIdentityResponse GetLookupFromOrder(Order order)
        {
            if (order == null || order.GetAdditionalDataValue(GetFieldName(VeldalixField.Lookup.ToString())) == null)
            {
                return null;
            }

            return JsonConvert.DeserializeObject<VeldalixIdentityResponse>(order?.GetAdditionalDataValue(GetFieldName(VeldalixField.Lookup.ToString())));

        }

        /// <summary>
        /// Builds the vendor block shared by lookup, validate and commit requests; TransactionId is
        /// the POS order id, not the service's transaction id.
        /// </summary>
        private PosVendor GenerateVendorInfo(Order order)
        {
            var vendorInfo = new PosVendor { StoreId = _settings.StoreId };
            // GetMatchingId persists its value on first call, so every request for one order
            // carries the same matching id.
            vendorInfo.MatchingId = GetMatchingId(order, _settings.StoreId, DateTime.Now, ClientInterface.CurrentTerminal?.Number.ToString());
            vendorInfo.Operator = _clientEnvironment;
            vendorInfo.PosType = "Syrator";
            vendorInfo.Terminal = ClientInterface.CurrentTerminal?.Number.ToString();
            vendorInfo.TransactionId = order.Id.ToString();
            return vendorInfo;
        }

        /// <summary>
        /// Returns the stored matching id when present; otherwise generates one from the current
        /// settings, time, terminal and order id and stores it.
        /// </summary>
        private string GetMatchingId(Order order, string storeId, DateTime visitDate, string registerNum)
        {
            string matchingId = order.GetAdditionalDataValue(GetFieldName(VeldalixField.MatchingId.ToString()));
            if (!string.IsNullOrEmpty(matchingId))
            {
                return matchingId;
            }

            // The id is generated from the settings store id, the current time and the current
            // terminal rather than from this method's parameters.
            matchingId = GenerateCouponCode(_settings.StoreId, DateTime.Now, ClientInterface.CurrentTerminal?.Number.ToString(), order.Id.ToString());
            PersistToOrderAdditionalData(order, GetFieldName(VeldalixField.MatchingId.ToString()), matchingId);
            return matchingId;
        }

        /// <summary>
        /// Packs store, visit time, register and order into a 21-character code: 20 digits taken
        /// from a fixed base in a shuffled order, then a check digit.
        /// </summary>
        private string GenerateCouponCode(string storeId, DateTime visitDate, string registerNum, string transactionNum)
        {
            // PadLeft only widens, so store "123" becomes "000123" and register "4" becomes "04";
            // longer values keep their length.
            string formattedStoreId = storeId.PadLeft(6, '0');
            string formattedRegisterNum = registerNum.PadLeft(2, '0');
            string month = visitDate.ToString("MM");
            string day = visitDate.ToString("dd");
            // Only the last digit of the year is used, so years ten apart give the same digit.
            int year = visitDate.Year % 10;
            string hour = visitDate.ToString("HH");
            string minute = visitDate.ToString("mm");
            string second = visitDate.ToString("ss");
            // Takes the last two characters of the order id, so "1057" gives "57"; the id needs at
            // least two characters.
            string formattedTransactionNum = transactionNum.Substring(transactionNum.Length - 2);

            // The base is 6 store + 2 month + 2 day + 1 year + 2 hour + 2 minute + 2 second + 2
            // register + 2 order characters, 21 in total.
            string codeBase = $"{formattedStoreId}{month}{day}{year}{hour}{minute}{second}{formattedRegisterNum}{formattedTransactionNum}";

            // The check digit is computed over the unshuffled base, not over the final order of
            // characters.
            string luhnDigit = CalculateLuhnDigit(codeBase);
            // The shuffle takes 20 characters from the parts, using store positions 0 to 4 but not
            // 5, and appends the check digit last.
            string matchingId = $"{hour[1]}{formattedStoreId[3]}{formattedTransactionNum[0]}{formattedStoreId[1]}{month[1]}{minute[1]}{formattedTransactionNum[1]}{formattedStoreId[0]}{formattedRegisterNum[1]}{hour[0]}{minute[0]}{day[1]}{formattedStoreId[2]}{day[0]}{second[1]}{month[0]}{year}{formattedRegisterNum[0]}{formattedStoreId[4]}{second[0]}{luhnDigit}";

            Logger?.LogInformation($" VisitDate: {visitDate:F}\nMatchingId: {matchingId}");

            return matchingId;
        }

        /// <summary>
        /// Computes a Luhn check digit for a string of decimal digits, starting the doubling at the
        /// rightmost character.
        /// </summary>
        private string CalculateLuhnDigit(string couponCode)
        {
            int sum = 0;
            int dpos = 0;

            // Iterate from right to left
            for (int i = couponCode.Length - 1; i >= 0; i--)
            {
                // Subtracting '0' turns a digit character into its value; every character is
                // expected to be a decimal digit.
                int digit = (couponCode[i] - '0'); // Convert char to int
                // Position 0 is the rightmost digit, so that digit and every second one to its
                // left are doubled, subtracting 9 when the double exceeds 9.
                if (dpos % 2 == 0) // if digit position is even
                {
                    digit *= 2;
                    if (digit > 9)
                    {
                        digit -= 9;
                    }
                }
                sum += digit;
                dpos++;
            }

            // (sum * 9) % 10 is the digit that makes the full code pass the Luhn check: for "12",
            // 2 doubles to 4, plus 1 gives 5, and 45 % 10 gives 5, making "125" valid.
            int lastDigit = (sum * 9) % 10;
            return lastDigit.ToString();
        }

        /// <summary>
        /// Picks the most specific message available, logs the exception and shows that message to
        /// the user in a dialog.
        /// </summary>
        private void HandleUnsuccessfulResponse(Exception responseStatus)
        {
            // Precedence from weakest to strongest: a fixed fallback text, the exception message,
            // the inner exception message, then the first rule-evaluation message.
            string errorMessage = string.IsNullOrEmpty(responseStatus?.Message) ? "Unexpected Error" : responseStatus?.Message;
            if (!string.IsNullOrEmpty(responseStatus?.InnerException?.Message))
            {
                errorMessage = responseStatus.InnerException.Message;
            }

            try
            {
                // For any exception that is not a VeldalixResponseException the cast throws, and a
                // missing rule-evaluation list also throws; both are swallowed so the earlier
                // message is kept.
                string ruleEvaluationMessage = ((VeldalixResponseException)responseStatus)?.Error?.Details?.RuleEvaluation[0]?.Message;
                if(!string.IsNullOrEmpty(ruleEvaluationMessage)) 
                    errorMessage = ruleEvaluationMessage;
            }
            catch
            {
                // do nothing
            }

            // Service response exceptions are logged as information, while every other exception
            // is logged as an error with its stack trace.
            if (errorMessage != null && responseStatus is VeldalixResponseException)
            {
                Logger?.LogInformation($"VELDALIX - [] - HandleUnsuccessfulResponse method returned unsuccessful status\nError: {responseStatus.Message}\nInner Exception: {responseStatus?.InnerException?.Message}");
            }
            else
            {
                Logger?.LogError($" Unexpected Error: \n{responseStatus.Message} \nInner Exception: {responseStatus?.InnerException?.Message} \n- {responseStatus.StackTrace}");
            }

            ShowMessageDialog(errorMessage);
        }

        /// <summary>
        /// Assigns a customer to an order and sets the order customer title.
        /// </summary>
        protected bool AssignCustomerToOrder(Order order, string accountNumber, string customerName)
        {
            // The account number is passed as both the real and the masked number.
            AssignCustomerToOrderInternal(order, accountNumber, accountNumber);
            // An empty name falls back to "VELDALIX" so the order label is never blank after an
            // assignment.
            if (string.IsNullOrEmpty(customerName))
            {
                customerName = "VELDALIX";
            }
            SetOrderCustomerTitle(order, customerName);
            return true;

        }

        /// <summary>
        /// Sets the order customer title.
        /// </summary>
        protected void SetOrderCustomerTitle(Order order, string customerTitle)
        {
            PersistToOrderAdditionalData(order, GetFieldName(VeldalixField.CustomerTitle.ToString()), customerTitle);
        }

        /// <summary>
        /// Clears order additional data used to store customer title, lookup and pre-validation.
        /// </summary>
        protected virtual void ClearOrderCustomerTitle(Order order)
        {
            ClearOrderAdditionalData(order, GetFieldName(VeldalixField.CustomerTitle.ToString()));
            ClearOrderAdditionalData(order, GetFieldName(VeldalixField.Lookup.ToString()));
            ClearOrderAdditionalData(order, GetFieldName(VeldalixField.VELDALIXPreValidate.ToString()));
        }

        protected virtual void AssignCustomerToOrderInternal(Order order, string accountNumber, string maskedAccountNumber)
        {
            // The identification method is always reported as a scanned barcode, including for ids
            // typed into the prompt.
            ClientInterface.AssignCustomer(order.Id, accountNumber, maskedAccountNumber, CustomerIdentificationMethod.ScannedBarcode);
        }

        private LoyaltyAccountInfo PromptForAccountInfo()
        {
            // Spaces are removed so a number typed in groups is sent as one string; a cancelled
            // prompt stays null.
            string accountNumber = _customerLookupWindowWrapper.GetAccountNumber();
            accountNumber = accountNumber?.Replace(" ", "");
            if (string.IsNullOrEmpty(accountNumber))
            {
                return null;
            }

            return LoyaltyAccountInfo.FromAccountNumber(accountNumber);
        }

        public bool ModifyOrder(Order order)
        {
            return true;
        }

        public bool ProcessLoyaltyAccountData(Order order, string accountData, bool showMessage = true)
        {
            return true;
        }

        public void RedeemRewards(Order order, LoyaltyAccountInfo accountInfo)
        {
        }

        /// <summary>
        /// Voids the remote transaction before clearing local data; VoidRewards handles its own
        /// errors, so the local data is cleared even when the void fails.
        /// </summary>
        public void RemoveCustomerFromOrder(Order order)
        {
            try
            {
                // Only the customer title, lookup and prefixed pre-validate entries are removed;
                // the matching id, balance data and committed transaction id stay on the order.
                VoidRewards(order, null);
                ClearOrderCustomerTitle(order);
            }
            catch (Exception e)
            {
                HandleUnsuccessfulResponse(e);
            }
        }

        public void ReopenOrder(Order order)
        {
        }

        public void VoidActivateCard(IGiftCard card, Order order)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Acts only when the stored lookup carries a transaction id; orders without a lookup or
        /// with an empty id return without a remote call.
        /// </summary>
        public void VoidRewards(Order order, System.Collections.Generic.IEnumerable<int> orderDiscountIds)
        {
            try
            {
                _externalClient.SetOrderId(order?.Id.ToString());

                var lookup = GetLookupFromOrder(order);
                if (string.IsNullOrEmpty(lookup?.TransactionId))
                {
                    return;
                }

                // Uses the transaction id from the stored lookup, not the one saved after a
                // commit.
                PerformWaitAction(() => _externalClient.VoidTransaction(lookup.TransactionId));
            }
            catch (Exception e)
            {
                HandleUnsuccessfulResponse(e);
            }
        }

        /// <summary>
        /// Sends the current order as a claimed transaction for checking; success means only that
        /// the client call did not throw, since its result is not used.
        /// </summary>
        private bool ValidateTransaction(Order order, VeldalixIdentityResponse lookup)
        {
            LogDebug($"ValidateTransaction - Validating transaction order {order?.Id}");

            try
            {
                _externalClient.SetOrderId(order?.Id.ToString());

                // Works on a clone because BuildOrderItems zeroes component prices, and that
                // change must not reach the live order.
                var veldalixOrderItems = BuildOrderItems(order.Clone(), lookup.Order);

                // The request carries the lookup's items plus the current order's items, all
                // payments and totals, and the discounts that match items by product id.
                var request = new VeldalixValidateTransactionRequest
                {
                    Channel = GetChannel(),
                    LoyaltyId = lookup.LoyaltyUser.Id,
                    Created = DateTime.Now,
                    ServiceMode = GetTranslatedDestination(order),
                    Status = "CLAIMED",
                    TransactionDetails = new TransactionDetails
                    {
                        Currency = _currency,
                        PosVendor = GenerateVendorInfo(order),
                        Order = veldalixOrderItems,
                        Payments = BuildPayments(order),
                        AppliedDiscounts = GetAppliedDiscounts(lookup?.EligibleDiscounts, veldalixOrderItems)
                    },
                    TransactionId = lookup.TransactionId,
                    UserDateTime = DateTime.Now
                };

                PerformWaitAction(() => _externalClient.ValidateTransaction(request));
                return true;
            }
            catch (Exception e)
            {
                HandleUnsuccessfulResponse(e);
                return false;
            }
        }

        /// <summary>
        /// Links each eligible discount to the first order entry with the same product id;
        /// discounts with no matching entry are dropped, and null inputs give an empty array.
        /// </summary>
        private AppliedDiscount[] GetAppliedDiscounts(EligibleDiscount[] eligibleDiscounts, VeldalixItem[] veldalixItems)
        {
            var discountsUsed = new List<AppliedDiscount>();
            if (eligibleDiscounts == null || veldalixItems == null)
            {
                return discountsUsed.ToArray();
            }
            for (int i = 0; i < eligibleDiscounts.Length; i++)
            {
                // Two discounts on the same product both link to the same first entry, since the
                // search restarts from the start of the list each time.
                VeldalixItem item = veldalixItems?.FirstOrDefault(k => k.ProductId == eligibleDiscounts[i].ProductId);
                if (item != null)
                {
                    var discount = new AppliedDiscount
                    {
                        Details = eligibleDiscounts[i].Details,
                        ProductId = eligibleDiscounts[i].ProductId,
                        ReferenceId = item.ReferenceId
                    };
                    discountsUsed.Add(discount);
                }
            }
            return discountsUsed.ToArray();
        }

        /// <summary>
        /// Commits the finished order remotely and stores the response for the receipt and the
        /// returned transaction id.
        /// </summary>
        private void CommitClaimedTransaction(Order order, VeldalixIdentityResponse lookup)
        {
            LogDebug($"CommitTransaction - Commiting transaction order {order?.Id}");

            try
            {
                _externalClient.SetOrderId(order?.Id.ToString());

                // Items come from a clone for the same reason as in ValidateTransaction; a null
                // lookup contributes no starting items.
                var veldalixOrderItems = BuildOrderItems(order.Clone(), lookup?.Order);

                // Both requests are built up front, but only one is sent; the claimed one adds
                // applied discounts and the lookup's loyalty id and transaction id.
                var claimedRequest = new VeldalixCommitClaimedTransactionRequest
                {
                    Channel = GetChannel(),
                    LoyaltyId = lookup?.LoyaltyUser.Id,
                    Created = DateTime.Now,
                    ServiceMode = GetTranslatedDestination(order),
                    Status = "CLAIMED",
                    TransactionDetails = new TransactionDetails
                    {
                        Currency = _currency,
                        PosVendor = GenerateVendorInfo(order),
                        Order = veldalixOrderItems,
                        Payments = BuildPayments(order),
                        AppliedDiscounts = GetAppliedDiscounts(lookup?.EligibleDiscounts, veldalixOrderItems)
                    },
                    TransactionId = lookup?.TransactionId,
                    UserDateTime = DateTime.Now
                };

                var unclaimedRequest = new VeldalixCommitUnclaimedTransactionRequest
                {
                    Channel = GetChannel(),
                    LoyaltyId = lookup?.LoyaltyUser.Id,
                    Created = DateTime.Now,
                    ServiceMode = GetTranslatedDestination(order),
                    Status = "CLAIMED",
                    TransactionDetails = new TransactionDetails
                    {
                        Currency = _currency,
                        PosVendor = GenerateVendorInfo(order),
                        Order = veldalixOrderItems,
                        Payments = BuildPayments(order),
                    },
                    TransactionId = lookup?.TransactionId,
                    UserDateTime = DateTime.Now
                };

                // A missing lookup, meaning no customer was looked up, selects the unclaimed
                // commit; otherwise the claimed one is sent.
                Func<VeldalixTransactionResponse> commitTransaction = () => lookup == null ?
                _externalClient.CommitUnclaimedTransaction(unclaimedRequest) :
                _externalClient.CommitClaimedTransaction(claimedRequest);

                // Future orders call the service directly without the wait display; all other
                // orders go through PerformWaitAction.
                var responseTransaction =

                order.FutureOrder != null ?
                commitTransaction() :
                PerformWaitAction(commitTransaction);

                // The response is saved even when it carries no transaction id, so receipt data
                // can still print; the id is stored only when present.
                SaveBalanceDataToOrder(order, responseTransaction);
                if (!string.IsNullOrEmpty(responseTransaction?.TransactionId))
                {
                    PersistTransactionIdToOrder(order, responseTransaction.TransactionId);
                }
            }
            catch (Exception e)
            {
                HandleUnsuccessfulResponse(e);
            }
        }

        /// <summary>
        /// Flattens the order into service items: lookup items first, then each live entry with its
        /// components and modifiers as children whose prices and taxes are rolled into the parent.
        /// </summary>
        private VeldalixItem[] BuildOrderItems(Order order, VeldalixItem[] items)
        {
            // The lookup's item array is copied into a new list, so the stored array is not
            // changed by the additions below.
            var allItems = items != null ? items.ToList() : null;

            if (allItems == null)
            {
                allItems = new List<VeldalixItem>();
            }

            // Deleted and voided entries are left out; cleared entries are excluded only when
            // checking for components.
            var orderItems = order?.Entries?.Items?.Where(x => x.Deleted == false && x.Voided == false).ToList();

            List<int> compositeItemsToSkip = new List<int>();
            if (orderItems != null && orderItems.Count > 0)
            {
                orderItems.ForEach(item =>
                {
                    decimal rolledUpPrice = 0;
                    decimal rolledUpTax = 0;
                    // An entry is composite when at least one live, uncleared entry names it as
                    // its composite parent.
                    bool isCompositeItem = order.Entries.Items.Any(o => o.CompositeOrderItemId == item.Id && !o.Cleared && !o.Deleted && !o.Voided);

                    // Components are sorted by component id so they are sent in a stable order.
                    var componentOrderItems = order.Entries.Items.Where(i => i.CompositeOrderItemId == item.Id && !i.Cleared && !i.Deleted && !i.Voided).OrderBy(i => i.CompositeComponentId).ToList();

                    if (isCompositeItem)
                    {
                        Item itemInfo = ClientInterface.Settings.Items.GetById(item.ItemId);
                        foreach (OrderItem orderItem in componentOrderItems)
                        {
                            // Recording the component id lets it be skipped when the loop reaches
                            // it later, since it has already been sent under its parent.
                            compositeItemsToSkip.Add(orderItem.Id);
                            rolledUpPrice += orderItem.PriceWithModifiers;
                            rolledUpTax += orderItem.GetTaxTotalsByType().Sum(s => s.Value);
                            // Zeroing the price changes the cloned entry, which is why both
                            // callers pass order.Clone().
                            orderItem.Price = 0;
                            var orderItemData = new VeldalixItem
                            {
                                Name = orderItem.Description,
                                Price = orderItem.PriceWithModifiers,
                                ProductId = orderItem.ItemId.ToString(),
                                ProductType = VeldalixProductType.item.ToString(),
                                Quantity = 1,
                                ReferenceId = orderItem.Id.ToString(),
                                Tax = 0,
                                ParentReferenceId = item.Id.ToString()
                            };
                            allItems.Add(orderItemData);
                        }
                    }

                    // Modifiers that are also components are excluded so they are not sent or
                    // counted twice.
                    item.Modifiers.Where(modifier => !componentOrderItems.Select(compItem => compItem.Id).Contains(modifier.Id))
                    .ToList()
                    .ForEach(modifier =>
                    {
                        rolledUpPrice += modifier.PriceWithModifiers;
                        rolledUpTax += modifier.Taxes.Sum(s => !s.Deleted ? s.Amount : 0);
                        var orderItemData = new VeldalixItem
                        {
                            Name = modifier.Description,
                            Price = modifier.Price,
                            ProductId = modifier.ItemId.ToString(),
                            ProductType = VeldalixProductType.item.ToString(),
                            Quantity = 1,
                            ReferenceId = modifier.Id.ToString(),
                            Tax = 0,
                            ParentReferenceId = item.Id.ToString()
                        };
                        allItems.Add(orderItemData);
                    });

                    // Skipping happens after the modifiers are added, and only for components
                    // whose parent came earlier in the list.
                    if (compositeItemsToSkip.Contains(item.Id))
                        return;

                    // Example: a parent priced 5.00 with components totalling 3.50 and a 0.50
                    // modifier is sent at 9.00, its tax including theirs, while each child is sent
                    // with tax 0.
                    var veldalixItem = new VeldalixItem
                    {
                        Name = item.Description,
                        Price = item.Price + rolledUpPrice,
                        ProductId = item.ItemId.ToString(),
                        ProductType = VeldalixProductType.item.ToString(),
                        Quantity = item.Quantity,
                        ReferenceId = item.Id.ToString(),
                        Tax = item.Taxes.Sum(s => !s.Deleted ? s.Amount : 0) + rolledUpTax,
                        ParentReferenceId = item.CompositeOrderItemId > 0 ? item.CompositeOrderItemId.ToString() : null,
                    };

                    // Top-level entries have no parent reference; entries with a positive
                    // composite id point to their parent.
                    allItems.Add(veldalixItem);
                });
            }
            return allItems.ToArray();
        }

        /// <summary>
        /// Sends each non-deleted payment with its upper-cased type, then summary rows for subtotal
        /// and tax, plus discounts when the order has any.
        /// </summary>
        private Entities.Payment[] BuildPayments(Order order)
        {
            var payments = new List<Entities.Payment>();
            // The token is read once, and the same token is attached to every payment whose type
            // is CREDITCARD.
            var cardToken = GetCardTokenOfCreditCardPayment(order);

            var eligiblePayments = order?.Payments?.Where(x => x.Deleted == false)
                .Select(x =>
                {
                    var payment = new Entities.Payment
                    {
                        Amount = x.Amount,
                        Type = x.Type.ToString().ToUpper()
                    };

                    // A payment type named CreditCard becomes "CREDITCARD" after ToUpper, which is
                    // the text this check matches.
                    if (payment.Type == "CREDITCARD" && !string.IsNullOrEmpty(cardToken))
                    {
                        payment.CcToken = cardToken;
                    }

                    return payment;
                });
            payments.AddRange(eligiblePayments);
            // The subtotal and tax rows are always added, even when their amounts are zero.
            payments.Add(new Entities.Payment
            {
                Amount = order.SubTotal,
                Type = "SUBTOTAL"
            });
            payments.Add(new Entities.Payment
            {
                Amount = order.Tax,
                Type = "TAXES"
            });
            // The discount row is added only when the order has at least one discount entry, so a
            // 10.00 cash order with 9.00 subtotal and 1.00 tax sends three rows.
            if (order.Discounts != null && order.Discounts.Count() > 0)
            {
                payments.Add(new Entities.Payment
                {
                    Amount = order.DiscountTotal,
                    Type = "DISCOUNTS"
                });
            }
            return payments.ToArray();
        }
        /// <summary>
        /// Returns the card token of the first credit card payment when it is non-empty, otherwise
        /// an empty string.
        /// </summary>
        private string GetCardTokenOfCreditCardPayment(Order order)
        {
            try
            {
                // Deleted payments are not filtered out here, so the first credit card payment in
                // list order is used.
                var creditCardPaymentsInfo = order?.Payments?.Where(x => x is CreditCardPayment).Select(y => y as CreditCardPayment)?.ToList();
                if (creditCardPaymentsInfo.Any())
                {
                    var cardToken = creditCardPaymentsInfo.First().CardToken;
                    if (!string.IsNullOrEmpty(cardToken))
                    {
                        return cardToken;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, including one caused by an order with no payment list, is logged
                // and gives an empty token.
                Logger?.LogError($"Error fetching CardToken from order: {e.Message}, Exception type: {e.GetType().Name}, Stack Trace: {e.StackTrace}");
            }

            return string.Empty;
        }

        /// <summary>
        /// Looks up the order's destination by id and maps its name to a service mode.
        /// </summary>
        private string GetTranslatedDestination(Order order)
        {
            var destination = ClientInterface.Settings.Destinations.GetById(order.DestinationId);
            return TranslateDestination(destination.Name);
        }

        /// <summary>
        /// Exact, case-sensitive names are matched; "DINE IN" and any unknown name both map to
        /// "EAT_IN".
        /// </summary>
        private string TranslateDestination(string sourceDestination)
        {
            switch (sourceDestination)
            {
                case "CURBSIDE":
                    return "CURBSIDE";
                case "DELIVERY":
                    return "DELIVERY";
                case "DRIVE THRU":
                    return "DRIVE_THRU";
                case "DINE IN":
                    return "EAT_IN";
                case "TAKE OUT":
                    return "TAKEOUT";
                case "CATERING":
                    return "CATERING_PICKUP";
                default:
                    return "EAT_IN";
            }
        }

        /// <summary>
        /// Every request is sent with the fixed channel "RESTAURANT".
        /// </summary>
        private string GetChannel()
        {
            return "RESTAURANT";
        }
    }
}
