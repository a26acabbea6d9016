/*
 * Connects the point-of-sale order workflow to the Fenletec2 loyalty service. It finds and assigns
 * customers, applies rewards and banked-reward discounts, redeems them when an order closes, and
 * adds loyalty lines and a barcode to receipts. Per-order state lives in the order's additional
 * data under "Fenletec2_<field>" keys: the user id, customer title, balances, the FenletecKey and
 * barcode, and the redemption reference. CheckAssignedUser reads that user id, and every other
 * method uses its result to decide whether to talk to the service. Server calls go straight
 * through IFenletec2Client. Check-in, receipt and payment updates are instead queued on
 * IFenletecRequestQueue under the user id. Most public entry points catch every exception and
 * route it to HandleFenletec2Exception, which shows a Fenletec2Exception's message and then logs
 * through the base handler.
 */
using FenletecKeyGenerator = Pos.Loyalty.Fenletec.Client.FenletecKeyGenerator;
using Syrator.Credit;
using Pos.Loyalty.Core;
using Pos.Loyalty.Fenletec2.Client;
using Pos.Loyalty.Fenletec2.Constants;
using Pos.Loyalty.Fenletec2.Entities;
using Pos.Loyalty.Fenletec2.Exceptions;
using Pos.Loyalty.Fenletec2.Helpers;
using Pos.Loyalty.Fenletec2.Properties;
using Pos.State;
using Pos.State.Ordering;
using Fenletec.PosLib.Common.Models;
using Pos.Utilities;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Enums;
using Pos.Windows.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Fenletec.PosLib.Common.Enums;

namespace Pos.Loyalty.Fenletec2
{
    /// <summary>
    /// Implements several loyalty interfaces, each of which the POS calls through its own members.
    /// All collaborators are chosen once in the constructor and never replaced.
    /// </summary>
    public class Fenletec2LoyaltyProvider : LoyaltyProviderBase, IExternalLoyaltyProvider, IRewardsRedeemableLoyalty, IOnlineOrderLoyalty, IFenletec2PaymentProvider
    {
        /// <summary>
        /// Fenletec2 settings loaded from the integration settings factory. DefaultDiscountId is
        /// the POS discount id used for every loyalty discount this class applies.
        /// </summary>
        private readonly Fenletec2Settings _settings;

        /// <summary>
        /// Service client used for lookups, discount-basket changes, redemptions and payment calls.
        /// It also holds the auto-redeem flag that IsAutoRedemption reads.
        /// </summary>
        private readonly IFenletec2Client _fenletec2Client;

        private readonly IMessageBox _messageBox;

        private readonly ICustomerLookupHandler _customerLookupHandler;

        private readonly ICreateUserWindowHandler _createUserWindowHandler;

        private readonly IDiscountWindowHandler _discountWindowHandler;

        private readonly IPosVersionGenerator _posVersionGenerator;

        /// <summary>
        /// POS client facade, used to assign customers, apply and remove discounts, write order
        /// data and read settings and the current employee. EnsureOrderHasFenletecKey casts it to
        /// ClientInterface to reach the open orders.
        /// </summary>
        private readonly IClientInterface? _clientInterface;

        /// <summary>
        /// Queue for the check-in, receipt and payment-update calls, which are enqueued instead of
        /// sent at once. The null-conditional calls on it mean the requests are skipped if it is
        /// null.
        /// </summary>
        private readonly IFenletecRequestQueue? _fenletecRequestQueue;

        private readonly IPaymentRequestGenerator _paymentRequestGenerator;

        /// <summary>
        /// The same instance is passed to the configuration verifier in the constructor. This class
        /// only reads ShortKey, PrintBarcodes, Header and Trailers from it.
        /// </summary>
        private readonly LocationConfigurationTuple _configuration = new();

        /// <summary>
        /// Called by EnsureOrderHasFenletecKey before a key is generated, so the ShortKey read from
        /// _configuration is current.
        /// </summary>
        private readonly IFenletec2ConfigurationVerifier _configurationVerifier;

        /// <summary>
        /// Lower bound on the number of attempts EnsureOrderHasFenletecKey makes to find an unused
        /// key, however few orders are open.
        /// </summary>
        private const int MINIMUM_ORDER_NUMBER_TO_GENERATE_BARCODE = 10;
        /// <summary>
        /// The customer lookup started here cannot be cancelled midway.
        /// </summary>
        public bool CanCancelGetCustomerInformation => false;

        /// <summary>
        /// True, so the POS notifies this provider on order changes; ModifyOrder then strips the
        /// loyalty discounts.
        /// </summary>
        public bool ModifyRedemptionsWhenOrderModified => true;

        public bool IsSameAsGiftCardProvider => false;

        public bool SupportsEnterLoyaltyCodeCommand => false;

        /// <summary>
        /// Advertises layaway support only; no other option flags are set.
        /// </summary>
        public ExternalLoyaltyProviderOptions Options => ExternalLoyaltyProviderOptions.SupportsLayaway;

        public IFenletec2Client Fenletec2Client => _fenletec2Client;

        /// <summary>
        /// Each optional dependency falls back to a concrete default when null, so tests can inject
        /// fakes one at a time. The owner window is required because the default window handlers
        /// are built on it.
        /// </summary>
        public Fenletec2LoyaltyProvider(LoyaltyConstructorParameters loyaltyConstructorArguments, IFenletec2Client? client = null,
            IMessageBox? messagebox = null, ICustomerLookupHandler? customerLookupHandler = null,
            ICreateUserWindowHandler? createUserWindowHandler = null, IDiscountWindowHandler? discountWindowHandler = null, IPosVersionGenerator? posVersionGenerator = null, IFenletecRequestQueue? fenletecRequestQueue = null, IPaymentRequestGenerator? paymentRequestGenerator = null, IFenletec2ConfigurationVerifier? fenletec2ConfigurationVerifier = null)
            : base(loyaltyConstructorArguments)
        {
            // Throws at once if there is no owner window, before any settings are read.
            var ownerWindow = Guard.ArgumentNotNull(loyaltyConstructorArguments.OwnerWindow, nameof(loyaltyConstructorArguments.OwnerWindow));

            LoyaltyNamePrefix = "Fenletec2";
            // The logger prefix is set before the settings are logged, so every later log line
            // carries it.
            Logger.Prefix = LoyaltyNamePrefix;

            ValidateIntegrationSettingsFactory(loyaltyConstructorArguments.IntegrationSettingsFactory, nameof(Fenletec2LoyaltyProvider));
            _clientInterface = loyaltyConstructorArguments.ClientInterface;

            // Settings are read through the base ClientInterface property right after the factory
            // has been validated.
            _settings = loyaltyConstructorArguments.IntegrationSettingsFactory.GetLoyaltySettings<Fenletec2Settings>(ClientInterface);

            ValidateExternalType(_settings, nameof(Fenletec2LoyaltyProvider));
            LogSettingsUsed(_settings);

            // A default client needs _settings and Logger, so it must be built after both exist.
            _fenletec2Client = client ?? new Fenletec2Client(_settings, Logger);
            _fenletecRequestQueue = fenletecRequestQueue ?? new FenletecRequestQueue();

            _messageBox = messagebox ?? new Pos.Windows.Common.MessageBox();
            _customerLookupHandler = customerLookupHandler ?? new CustomerLookupHandler(ownerWindow);
            _createUserWindowHandler = createUserWindowHandler ?? new CreateUserWindowHandler(ownerWindow);
            _discountWindowHandler = discountWindowHandler ?? new DiscountWindowHandler(ownerWindow);
            _posVersionGenerator = posVersionGenerator ?? new PosVersionGenerator();
            // The default payment generator reuses the same version generator as the check-in and
            // receipt requests.
            _paymentRequestGenerator = paymentRequestGenerator ?? new PaymentRequestGenerator(_posVersionGenerator);
            // The default verifier gets the shared _configuration plus the client and queue, so
            // those must be assigned first.
            _configurationVerifier = fenletec2ConfigurationVerifier ?? new FenletecConfigurationVerifier(_configuration, _fenletec2Client, _fenletecRequestQueue, LoggerFactory.CreateLogger("FenletecConfigurationVerifier"));
        }

        /// <summary>
        /// Convenience constructor that passes null for every dependency, so all defaults are
        /// built.
        /// </summary>
        public Fenletec2LoyaltyProvider(LoyaltyConstructorParameters loyaltyConstructorArguments)
            : this(loyaltyConstructorArguments, null, null, null, null, null, null, null, null, null)
        {
        }

        /// <summary>
        /// Account activation is not offered by this provider and always throws.
        /// </summary>
        public void ActivateAccount(LoyaltyAccountInfo accountInfo, Order order)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Writes the account number both as the account and the masked value, then sets the order
        /// title. A missing name becomes "Fenletec2", so GetOrderLabel still has text. The method
        /// always returns true.
        /// </summary>
        protected bool AssignCustomerToOrder(Order order, UserLookupTuple userLookupTuple, string customerName, bool isAnonymous = false)
        {
            var accountNumber = Fenletec2Helper.GetCustomerAccountNumber(userLookupTuple);

            AssignCustomerToOrderInternal(order, accountNumber, accountNumber);

            if (string.IsNullOrEmpty(customerName))
            {
                customerName = "Fenletec2";
            }
            SetOrderCustomerTitle(order, customerName);

            return true;
        }
        /// <summary>
        /// Virtual so a subclass can change how the customer is attached. The POS records the
        /// customer by account number, which later lets CheckAssignedUser tell a known customer
        /// from an anonymous one.
        /// </summary>
        protected virtual void AssignCustomerToOrderInternal(Order order, string accountNumber, string maskedAccountNumber)
        {
            _clientInterface.AssignCustomer(order.Id, accountNumber, CustomerIdentificationMethod.AccountNumber);
        }

        /// <summary>
        /// Closing is never blocked by loyalty state.
        /// </summary>
        public bool CanCloseOrder(Order order)
        {
            return true;
        }

        /// <summary>
        /// Discounts are cleared and the basket unlocked while the user id is still stored. Both
        /// steps need CheckAssignedUser to see a user, so clearing the additional data first would
        /// skip them.
        /// </summary>
        public void RemoveCustomerFromOrder(Order order)
        {
            try
            {
                RemoveAllDiscountsFromOrder(order);
                UnlockCustomer(order);
                ClearCustomerAdditionalData(order);
            }
            catch (Exception exception)
            {
                HandleFenletec2Exception(exception);
            }
        }

        /// <summary>
        /// Removes only the title and user id. After this, CheckAssignedUser returns None for the
        /// order because the user id falls back to 0.
        /// </summary>
        private void ClearCustomerAdditionalData(Order order)
        {
            order.ClearAdditionalDataValue(GetFieldName(Fenletec2Field.CustomerTitle));
            order.ClearAdditionalDataValue(GetFieldName(Fenletec2Field.UserId));
        }

        /// <summary>
        /// Builds the basket once, then redeems selected rewards for assigned users. It queues the
        /// receipt data, updates any service payment and unlocks the basket. An exception anywhere,
        /// such as an unmatched serial number, skips every remaining step and goes to
        /// HandleFenletec2Exception.
        /// </summary>
        public void CloseOrder(Order order)
        {
            try
            {
                // Basket items are mapped from the order against the POS item and revenue-center
                // settings. The list is materialised because the redemption loop below changes
                // item amounts in place.
                var discountBasketMenuItems = DiscountBasketItemMapper.GetDiscountBasketMenuItems(order, _clientInterface.Settings.Items, _clientInterface.Settings.RevenueCenters).ToList();
                var menuItems = MenuItemHelper.GetMenuItems(discountBasketMenuItems, order, _clientInterface.Settings);

                var destination = GetDestination(order);
                // True for both a named customer and an anonymous coupon user, since both store a
                // user id.
                var hasRewardsRedemption = CheckAssignedUser(order) != Fenletec2UserType.None;
                // Stays empty when no user is assigned, so the queued jobs are then keyed by an
                // empty string.
                var userId = string.Empty;
                var employee = _clientInterface.CurrentEmployee;

                // Null when the order has no credit card payment.
                var last4 = GetLast4DigitsOfCreditCardPayment(order);
                var redemptionProcessed = false;

                if (hasRewardsRedemption)
                {
                    // A fresh discount lookup tells which discounts the service currently has
                    // selected for this order.
                    var discountLookupResponse = _fenletec2Client.DiscountLookup(CreateDiscountLookUpRequest(order));
                    userId = GetUserIdFromOrder(order).ToString();

                    if (discountLookupResponse.Data.SelectedDiscounts.Any())
                    {
                        // The request holds the same list object as discountBasketMenuItems, so
                        // the amount changes made below show up in it. Both amounts are the sum of
                        // SubTotal, DiscountTotal and PromotionTotal.
                        var batchRedemptionRequest = new ProcessBatchRedemptionsRequest()
                        {
                            UserId = userId,
                            FenletecKey = Guid.NewGuid().ToString(),
                            TransactionNo = order.Id.ToString(),
                            ReceiptAmount = Convert.ToDouble(order.SubTotal + order.DiscountTotal + order.PromotionTotal),
                            SubtotalAmount = Convert.ToDouble(order.SubTotal + order.DiscountTotal + order.PromotionTotal),
                            ReceiptDate = order.OpenTime,
                            BusinessDate = order.OpenTime,
                            ExternalUid = order.Id.ToString(),
                            Items = discountBasketMenuItems,
                            QueryOnly = true,
                        };

                        // Only "reward" discounts and, within them, qualified items of type "R"
                        // are added onto basket lines. Other discount types do not change the
                        // items.
                        foreach (var selectedDiscount in discountLookupResponse.Data.SelectedDiscounts.Where(x => x.DiscountType == "reward"))
                        {
                            foreach (var qualifiedItem in selectedDiscount.QualifiedItems.Where(x => x.ItemType == "R"))
                            {
                                // The local serial is normalised with FixSerialNumber before the
                                // compare, so "3.05" locally matches "3.5" from the service.
                                var matchingItem = discountBasketMenuItems.FirstOrDefault(x => FixSerialNumber(x.SerialNumber) == qualifiedItem.SerialNumber);
                                if (matchingItem == null)
                                {
                                    // A serial that cannot be matched aborts the whole close
                                    // through the outer catch, before any redemption, receipt or
                                    // payment step.
                                    throw new Exception($"Could not match serial number {qualifiedItem.SerialNumber} from discount lookup");
                                }
                                // Example: a basket line of 8.00 with a qualified amount of -2.00
                                // becomes 6.00. A line hit by two rewards takes both amounts.
                                matchingItem.Amount += qualifiedItem.Amount;
                            }
                        }

                        // The request is first sent as a query. It is then re-sent unchanged
                        // except for QueryOnly, so the real redemption reuses the same FenletecKey
                        // and items. If the query reports any failure, nothing is redeemed.
                        if (!_fenletec2Client.BatchRedemptionDiscountsPossible(batchRedemptionRequest).Data.Failures.Any())
                        {
                            // Only QueryOnly changes, so the real call has the same key, totals
                            // and adjusted items that the query approved.
                            batchRedemptionRequest.QueryOnly = false;
                            var batchRedemptionResponse = _fenletec2Client.ProcessBatchRedemptions(batchRedemptionRequest);
                            // The reference is stored so VoidRewards can void this batch if the
                            // order is reopened. If the response has no data, null is written.
                            _clientInterface.SetOrderAdditionalData(order.Id, GetFieldName(Fenletec2Field.RedemptionRef), batchRedemptionResponse?.Data?.RedemptionRef);
                            redemptionProcessed = true;
                        }
                    }

                    // The assigned-user state is read again here from the stored user id, and a
                    // check-in is queued only when it is now None.
                    if (CheckAssignedUser(order) == Fenletec2UserType.None)
                    {
                        // Decodes the stored account number's letter prefix into the lookup mode;
                        // Phone, Email and UserAsQRcode are filled only for the matching mode.
                        var userLookupTuple = GetUserLookupTuple(order.CustomerAccountNumber);

                        // The open time is converted to UTC and written in the round-trip "O"
                        // format.
                        var openTime = order.OpenTime.ToUniversalTime();
                        var checkInRequest = new CheckinRequest
                        {
                            MenuItems = menuItems,
                            ExternalUid = order.Id.ToString(),
                            Payable = Convert.ToDouble(order.Total),
                            POSType = Properties.Resources.PosType,
                            POSVersion = _posVersionGenerator.GetPosVersion(),
                            FenletecKey = Guid.NewGuid().ToString(),
                            ReceiptDateTime = openTime.ToString("O"),
                            ReceiptAmount = decimal.ToDouble(order.SubTotal),
                            RevenueCode = destination?.Name,
                            RevenueId = destination?.Id.ToString(),
                            SubTotalAmount = decimal.ToDouble(order.SubTotal),
                            TransactionNo = order.Id.ToString(),
                            Phone = userLookupTuple?.Mode == UserLookupMode.PhoneNumber ? userLookupTuple.Text : null,
                            Email = userLookupTuple?.Mode == UserLookupMode.EmailAddress ? userLookupTuple.Text : null,
                            UserAsQRcode = userLookupTuple?.Mode == UserLookupMode.QRCode ? userLookupTuple.Text : null,
                            Channel = Properties.Resources.POSChannel,
                            EmployeeId = employee.Id.ToString(),
                            EmployeeName = employee.FullName,
                            CCLast4 = last4
                        };
                        // Queued, not sent. The lambda captures the finished request and runs
                        // later under the user id key.
                        _fenletecRequestQueue?.AddRequestJob(nameof(CheckinRequest), userId, () => { _fenletec2Client.Checkin(checkInRequest); });
                    }
                }

                // TryParse leaves 0 on failure, so a null last4 becomes 0, and "0042" becomes 42
                // because the receipt field is numeric.
                int.TryParse(last4, out var last4Digits);
                // Sent for every closed order, with or without a customer, under a new key and
                // with Status null.
                var receiptDetailsRequest = new ReceiptDetailRequest
                {
                    MenuItems = menuItems,
                    ReceiptAmount = decimal.ToDouble(order.SubTotal),
                    Payable = Convert.ToDouble(order.Total),
                    POSType = Properties.Resources.PosType,
                    PosVersion = _posVersionGenerator.GetPosVersion(),
                    FenletecKey = Guid.NewGuid().ToString(),
                    ReceiptDateTime = order.OpenTime.ToUniversalTime().ToString("O"),
                    RevenueCode = destination?.Name,
                    RevenueId = destination?.Id.ToString(),
                    SubtotalAmount = decimal.ToDouble(order.SubTotal),
                    TransactionNo = order.Id.ToString(),
                    EmployeeId = employee.Id.ToString(),
                    EmployeeName = employee.FullName,
                    CCLast4 = last4Digits,
                    Status = null
                };
                // Queued under userId, which is an empty string when no user was assigned.
                _fenletecRequestQueue?.AddRequestJob(nameof(ReceiptDetailRequest), userId, () => { _fenletec2Client.ReceiptDataSink(receiptDetailsRequest); });

                try
                {
                    // The payment update uses the order's stored key. It is created here if no
                    // payment request has created it yet, and is empty if key creation failed.
                    UpdatePayment(order, EnsureOrderHasFenletecKey(order));
                }
                catch (LoyaltyException ex)
                {
                    // Only LoyaltyException is handled here; it is logged and shown, and the close
                    // then goes on to the unlock step.
                    Logger?.LogError($"Fenletec2LoyaltyProvider.CloseOrder: exception in UpdatePayment, exiting: for OrderId: {LoyaltyProviderHelper.GetOrderIds(order)}{ex.Message}", ex);
                    PosClientMessageBox.Show(Properties.Resources.Fenletec2_UpdatePaymentError);
                }

                // A processed batch redemption skips the explicit unlock; any other close releases
                // the basket lock so the customer can be used on another order.
                if (!redemptionProcessed)
                {
                    UnlockCustomer(order);
                }
            }
            catch (Exception exception)
            {
                HandleFenletec2Exception(exception);
            }
        }

        /// <summary>
        /// Only name, email and phone come from the form; every other field is sent as an empty
        /// string. Returns the response's Data.
        /// </summary>
        private UserCreateResponse CreateNewUser(FenletecCreateNewUserViewModel userInfo)
        {
            var userCreateRequest = new UserCreateRequest
            {
                FirstName = userInfo.FirstName,
                Addressline = "",
                Birthday = "",
                CardNumber = "",
                City = "",
                Email = userInfo.EmailAddress,
                Phone = userInfo.PhoneNumber,
                Gender = "",
                Lastname = userInfo.LastName,
                RedemptionCode = "",
                UserAsQRCode = "",
                UserToken = ""
            };

            return _fenletec2Client.CreateUser(userCreateRequest).Data;
        }

        /// <summary>
        /// Currency follows the location country, with "US" used when the country is missing, so
        /// only Canadian locations get CAD.
        /// </summary>
        public PaymentCreateRequest CreatePostPaymentRequest(Order order, string paymentType, string qrCode, decimal tipAmount)
        {
            var destination = GetDestination(order);
            var currencyCode = GetCurrencyCodeFromCountryCode(_clientInterface.Settings?.Options?.Location?.Country ?? "US");
            var discountBasketMenuItems = DiscountBasketItemMapper.GetDiscountBasketMenuItems(order, _clientInterface.Settings.Items, _clientInterface.Settings.RevenueCenters).ToList();
            var menuItems = MenuItemHelper.GetMenuItems(discountBasketMenuItems, order, _clientInterface.Settings);
            // The payment shares the order's single persistent FenletecKey, so later updates for
            // that payment can find it.
            var fenletecKey = EnsureOrderHasFenletecKey(order);
            var employee = _clientInterface.CurrentEmployee;

            // The generator assembles the request from these pieces; this method only gathers the
            // order's destination, menu items, key and current employee.
            return _paymentRequestGenerator.GeneratePaymentRequest(order, destination, menuItems, fenletecKey, qrCode, paymentType, tipAmount, currencyCode, employee);
        }
        /// <summary>
        /// Creates the order's FenletecKey and barcode once and returns the stored key on later
        /// calls. The configuration is refreshed first because key generation uses its ShortKey.
        /// Returns an empty string if anything throws.
        /// </summary>
        private string EnsureOrderHasFenletecKey(Order order)
        {
            // Keys are written only on first call, so repeated calls from CloseOrder, payments and
            // receipts all return the same value.
            try
            {
                var fenletecKey = order.GetAdditionalDataValue<string>(GetFieldName(Fenletec2Field.FenletecKey), null);

                if (fenletecKey == null)
                {
                    _configurationVerifier.EnsureConfigurationIsCurrent(order);
                    var barcode = string.Empty;
                    var keyIsUnique = false;
                    var clientInterface = (ClientInterface)_clientInterface;
                    // Keys of all orders held by the client are gathered, including orders with no
                    // key yet, so the new key can be checked against them.
                    var allFenletecKeys = clientInterface.Orders.Select(x => x.Value.GetAdditionalDataValue(GetFieldName(Fenletec2Field.FenletecKey))).ToList();
                    var maxLoop = clientInterface.Orders.Count;
                    var loopCounter = 0;

                    //loop through 10 (or the number of open orders, whichever is larger) times to generate a unique key
                    maxLoop = maxLoop < MINIMUM_ORDER_NUMBER_TO_GENERATE_BARCODE ? MINIMUM_ORDER_NUMBER_TO_GENERATE_BARCODE : maxLoop;
                    // Example: with 3 open orders the loop tries up to 10 times; with 25 it tries
                    // up to 25.
                    while (loopCounter < maxLoop)
                    {
                        fenletecKey = FenletecKeyGenerator.GenerateKey(_configuration.ShortKey, order.Id).ToString();

                        //if the unique key is not found, we're done, otherwise loop again
                        if (!allFenletecKeys.Contains(fenletecKey))
                        {
                            // The barcode is the key followed by its GTIN check digit.
                            barcode = fenletecKey + BarcodeHelper.GetGtinCheckDigit(fenletecKey);
                            keyIsUnique = true;
                            break;
                        }
                        loopCounter++;
                    }

                    //have to return something, so just generate one more key and use it
                    if (!keyIsUnique)
                    {
                        // After all attempts collide, one more key is generated and used without
                        // checking it against the others.
                        fenletecKey = FenletecKeyGenerator.GenerateKey(_configuration.ShortKey, order.Id).ToString();
                        barcode = fenletecKey + BarcodeHelper.GetGtinCheckDigit(fenletecKey);
                    }

                   // Key and barcode are stored together, so AddBarcodeToPrintJob can print the
                   // barcode later without recomputing it.
                   order.SetAdditionalDataValue(GetFieldName(Fenletec2Field.FenletecKey), fenletecKey);
                   order.SetAdditionalDataValue(GetFieldName(Fenletec2Field.Barcode), barcode);
                    LogInfo(order, $"Fenletec2LoyaltyProvider.EnsureOrderHasFenletecKey - OrderId: {LoyaltyProviderHelper.GetOrderIds(order)}  FenletecKey:{fenletecKey}  Barcode:{barcode}");
                }

                return fenletecKey;
            }
            catch (Exception exception)
            {
                // Any failure, including a failed configuration refresh, is logged and yields an
                // empty string, and nothing is stored, so a later call tries again.
                HandleException(exception);
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds the "Fenletec2_&lt;field&gt;" key under which each value is stored in the order's
        /// additional data.
        /// </summary>
        private string GetFieldName(Fenletec2Field field)
        {
            // Example: Fenletec2Field.UserId becomes "Fenletec2_UserId". Renaming the prefix or an
            // enum member orphans the values already stored on open orders.
            return string.Format("{0}_{1}", "Fenletec2", field);
        }

        /// <summary>
        /// Returns the stored customer title, or an empty string for a null order, a missing or
        /// blank title, or an error.
        /// </summary>
        public string GetOrderLabel(Order order)
        {
            Logger?.LogDebug($"Retrieving label of order {order?.Id}");

            try
            {
                if (order == null)
                {
                    return string.Empty;
                }

                var title = order.GetAdditionalDataValue(GetFieldName(Fenletec2Field.CustomerTitle));

                if (!string.IsNullOrWhiteSpace(title))
                {
                    return title;
                }
            }
            catch (Exception exception)
            {
                HandleFenletec2Exception(exception);
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns an empty PrintJob when there is nothing to show. Otherwise the lines are framed
        /// by a filled '*' line and a centred heading above, and another filled line below.
        /// </summary>
        public PrintJob GetReceiptSummary(Order order)
        {
            var printJob = new PrintJob();
            try
            {
                Guard.ArgumentNotNull(order, nameof(order));

                try
                {
                    // Called first so the barcode exists when AddBarcodeToPrintJob reads it. Any
                    // exception is ignored so the rest of the summary still prints.
                    EnsureOrderHasFenletecKey(order);
                }
                catch
                {
                    //  If exception is thrown here, Ignore and move forward           
                }

                var redeemedCodes = GetRedeemedCodes(order);
                // One code uses the singular resource text; two or more are joined with ", " into
                // the plural text.
                if (redeemedCodes.Count == 1)
                {
                    printJob.AddLine(string.Format(Properties.Resources.Receipt_RedemptionCode, redeemedCodes.Single()));
                }
                else if (redeemedCodes.Count > 1)
                {
                    printJob.AddLine(string.Format(Properties.Resources.Receipt_RedemptionCodes, string.Join(", ", redeemedCodes)));
                }

                // Takes the first non-deleted payment that has a transaction id field and prints
                // that value.
                var transactionId = GetPaymentByField(order, GetFieldName(Fenletec2Field.PaymentTransactionId))?.AdditionalData?.GetValue(GetFieldName(Fenletec2Field.PaymentTransactionId));
                if (!string.IsNullOrEmpty(transactionId))
                {
                    printJob.AddLine(string.Format(Properties.Resources.Receipt_PaymentTransactionId, transactionId));
                }

                var destination = GetDestination(order);
                // A destination with SuppressBarcode set to true hides the barcode even when
                // printing is enabled; a missing destination does not.
                if (_configuration.PrintBarcodes)
                {
                    var suppress = destination?.SuppressBarcode == true;

                    if (!suppress)
                    {
                        AddBarcodeToPrintJob(printJob, order);
                    }
                }

                // The frame is added only when some loyalty line was written above, so orders
                // without loyalty data get no empty block.
                if (printJob.Items.Count > 0)
                {
                    printJob.Items.InsertRange(0,
                    [
                        new PrintJob.LineFeed(),
                        new PrintJob.FilledLine('*'),
                        new PrintJob.CenteredLine(Properties.Resources.Receipt_LoyaltySummary),
                        new PrintJob.LineFeed(),
                    ]);

                    printJob.Items.AddRange(
                    [
                        new PrintJob.LineFeed(),
                        new PrintJob.FilledLine('*'),
                    ]);
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }

            return printJob;
        }

        /// <summary>
        /// Collects codes of active discounts that carry an external loyalty account and whose
        /// per-code redeemed flag in the order data is true. The HashSet drops duplicates when
        /// several discounts share a code.
        /// </summary>
        public ISet<string> GetRedeemedCodes(Order order)
        {
            var redemptionCodes = new HashSet<string>();

            foreach (var discount in order.GetActiveDiscounts().Where(i => !string.IsNullOrEmpty(i.ExternalLoyaltyAccount)))
            {
                if (order.GetAdditionalDataValue(GetRedemptionCodeRedeemedFieldName(discount.ExternalLoyaltyAccount), false))
                {
                    redemptionCodes.Add(discount.ExternalLoyaltyAccount);
                }
            }

            return redemptionCodes;
        }

        public string GetRedemptionCodeRedeemedFieldName(string redemptionCode)
        {
            // Example: code "SOLMEREN" gives "Fenletec2_RedemptionCodeRedeemed_SOLMEREN".
            return GetFieldName(Fenletec2Field.RedemptionCodeRedeemed) + "_" + redemptionCode;
        }

        /// <summary>
        /// Prints nothing if the order has no stored barcode. Otherwise it prints an optional
        /// header, the centred Code128 barcode, then any trailer lines.
        /// </summary>
        private void AddBarcodeToPrintJob(PrintJob printJob, Order order)
        {
            var barcode = order.GetAdditionalDataValue<string>(GetFieldName(Fenletec2Field.Barcode), null);

            if (string.IsNullOrEmpty(barcode))
            {
                return;
            }

            printJob.AddNewLine();

            if (!string.IsNullOrEmpty(_configuration.Header))
            {
                printJob.AddLine(_configuration.Header);
            }

            printJob.AddNewLine();

            // Centering is turned back off right after the barcode, so the trailers print with
            // normal alignment.
            printJob.Center = true;
            printJob.AddBarCode(barcode, Syrator.Hardware.BarcodeSymbology.Code128CharSetAuto);
            printJob.Center = false;

            if (_configuration.Trailers.Count > 0)
            {
                printJob.AddNewLine();
                _configuration.Trailers.ForEach(printJob.AddLine);
            }
        }

        /// <summary>
        /// Looks the customer up, stores their ids and balances on the order, assigns them, and
        /// applies discounts. It returns false whenever the user is not found, refuses, or is
        /// locked to another order.
        /// </summary>
        private bool LookupCustomerInternal(Order order, LoyaltyAccountInfo accountInfo)
        {
            // Called before every lookup; IsAutoRedemption later reads the client's IsAutoRedeem
            // flag.
            _fenletec2Client.SetAutoRedeemFlag();

            UserFindResponse? userFindResponse;
            UserLookupResponse? userLookupResponse = null;
            var isSingleScanCode = false;

            try
            {
                if (accountInfo.IdentifierType == LoyaltyAccountIdentifierType.QRCode)
                {
                    var qrCode = accountInfo.QRCodeData;
                    var qrCodeType = FenletecQRCodeHelper.GetQRCodeType(qrCode);

                    switch (qrCodeType)
                    {
                        case QRCodeType.Customer:
                            userLookupResponse = _fenletec2Client.UserLookup(GetUserLookupRequest(accountInfo))?.Data;
                            break;

                        case QRCodeType.SingleScanCode:
                            userLookupResponse = _fenletec2Client.UserLookup(GetUserLookupRequestBySingleScanCode(qrCode))?.Data;
                            isSingleScanCode = true;
                            // For a single-scan code, the account info is replaced by the identity
                            // in the lookup response, so the user find and the stored lookup mode
                            // use that identity, not the raw code.
                            accountInfo = userLookupResponse.GetLoyaltyAccountInfo();
                            break;

                        default:
                            _messageBox.Show(Properties.Resources.InvalidQrCode);
                            return false;
                    }
                    // Stored as five pipe-separated fields: payment mode, raw QR code, selected
                    // tip, email and selected card. It is written for customer QR codes as well as
                    // single-scan codes.
                    var singleScanCodeDetail = $"{userLookupResponse.PaymentMode}|{qrCode}|{userLookupResponse.SelectedTipAmount}|{userLookupResponse.Email}|{userLookupResponse.SelectedCardNumber}";
                    order.SetAdditionalDataValue(Fenletec2Helper.GetFieldName(Fenletec2Field.SingleScanCode), singleScanCodeDetail);
                }
                else
                {
                    userLookupResponse = _fenletec2Client.UserLookup(GetUserLookupRequest(accountInfo))?.Data;
                }

                var userFindRequest = GetUserFindRequest(accountInfo);
                // The order id is sent with the find, and the response's ExternalUid is checked
                // below to detect a basket locked to another order.
                userFindRequest.ExternalUid = order.Id.ToString();
                userFindResponse = _fenletec2Client.UserFind(userFindRequest).Data;
            }
            catch (UserNotFoundException exception)
            {
                // QR lookups cannot start account creation; the message goes out as a
                // Fenletec2Exception so the user sees it.
                if (accountInfo.IdentifierType == LoyaltyAccountIdentifierType.QRCode)
                {
                    HandleFenletec2Exception(new Fenletec2Exception(exception.Message));
                    return false;
                }
                HandleException(exception);
                if (_messageBox.Show(Properties.Resources.UserNotFoundCreateAccount, MessageBoxButtonType.YesNo) == MessageBoxResult.Yes)
                {
                    // If the cashier accepts, a new account is created from the entered details.
                    // The lookup is then retried by its phone number, or by email when there is no
                    // phone.
                    var userInfo = _createUserWindowHandler.PromptForUserCreateInfo(accountInfo);
                    if (userInfo != null)
                    {
                        var createdUser = CreateNewUser(userInfo);
                        LoyaltyAccountInfo? newAccountInfo = null;
                        if (createdUser.Phone != null)
                        {
                            newAccountInfo = LoyaltyAccountInfo.FromPhoneNumber(createdUser.Phone);
                        }
                        else if (createdUser.Email != null)
                        {
                            newAccountInfo = LoyaltyAccountInfo.FromEmailAddress(createdUser.Email);
                        }

                        return LookupCustomerInternal(order, newAccountInfo);
                    }
                    return false;
                }

                return false;
            }

            // A locked basket is accepted only if it is locked to this same order, so re-scanning
            // a customer on their own order still works.
            if (userFindResponse.IsBasketLocked)
            {
                if (userFindResponse.ExternalUid != order.Id.ToString())
                {
                    _messageBox.Show(Properties.Resources.CustomerAlreadyAssignedToAnotherOrder);
                    return false;
                }
            }

            var userId = userFindResponse.UserId;
            var userName = userFindResponse.FirstName.Trim() + " " + userFindResponse.LastName.Trim();

            var programData = _fenletec2Client.GetMetaData();

            // The user id must be stored before AssignCustomerToOrder and GetAndApplyDiscounts,
            // because both rely on CheckAssignedUser seeing it.
            _clientInterface.SetOrderAdditionalData(order.Id, GetFieldName(Fenletec2Field.UserId), userId.ToString());
            _clientInterface.SetOrderAdditionalData(order.Id, GetFieldName(Fenletec2Field.BankedRewardsBalance), userLookupResponse.Balance.BankedRewards.ToString());
            _clientInterface.SetOrderAdditionalData(order.Id, GetFieldName(Fenletec2Field.ProgramType), programData.Data.ProgramType);
            _clientInterface.SetOrderAdditionalData(order.Id, GetFieldName(Fenletec2Field.PointsConversionType), programData.Data.PointsConversionType);
            _clientInterface.SetOrderAdditionalData(order.Id, GetFieldName(Fenletec2Field.MembershipLevel), userLookupResponse.Balance.MembershipLevel);

            var userLookupTuple = GetUserLookupTuple(accountInfo);
            AssignCustomerToOrder(order, userLookupTuple, userName);

            // Only single-scan lookups pass the response along, so their pre-selected rewards are
            // used instead of showing the reward window.
            return GetAndApplyDiscounts(order, isSingleScanCode ? userLookupResponse : null);
        }

        /// <summary>
        /// A named customer already on the order is refused. An anonymous coupon user is replaced,
        /// and their discounts are removed before the cashier is prompted. Returns false if the
        /// prompt is cancelled.
        /// </summary>
        public bool LookupCustomer(Order order)
        {
            try
            {
                Guard.ArgumentNotNull(order, nameof(order));

                var assignedUser = CheckAssignedUser(order);

                switch (assignedUser)
                {
                    case Fenletec2UserType.FenletecCustomer:
                        _messageBox.Show(Properties.Resources.CustomerAlreadyAssigned);
                        return false;

                    case Fenletec2UserType.AnonymousUser:
                        RemoveAllDiscountsFromOrder(order);
                        break;

                    case Fenletec2UserType.None:
                        break;
                    default:
                        break;
                }

                var customerLookup = PromptForAccountInfo();

                if (customerLookup == null)
                {
                    return false;
                }

                return LookupCustomerInternal(order, customerLookup);
            }
            catch (Exception exception)
            {
                HandleFenletec2Exception(exception);
                return false;
            }
        }

        /// <summary>
        /// Reads the flag the client holds after SetAutoRedeemFlag was called during customer
        /// lookup.
        /// </summary>
        private bool IsAutoRedemption()
        {
            return _fenletec2Client!.IsAutoRedeem;
        }

        /// <summary>
        /// Goes straight to the internal lookup with no already-assigned check; showMessage is not
        /// used here.
        /// </summary>
        public bool LookupCustomer(Order order, LoyaltyAccountInfo accountInfo, bool showMessage)
        {
            return LookupCustomerInternal(order, accountInfo);
        }

        /// <summary>
        /// Returns true only after it removed loyalty discounts from an open order that has
        /// discounts and an assigned user. The POS then knows the redemptions changed.
        /// </summary>
        public bool ModifyOrder(Order order)
        {
            try
            {
                Guard.ArgumentNotNull(order, nameof(order));

                if (order == null || order.Closed || order.Discounts == null || order.Discounts.Count == 0 || CheckAssignedUser(order) == Fenletec2UserType.None)
                {
                    return false;
                }

                RemoveAllDiscountsFromOrder(order);

                return true;
            }
            catch (Exception exception)
            {
                HandleFenletec2Exception(exception);
                return false;
            }
        }

        /// <summary>
        /// Treats the scanned data as a QR code and follows the same assigned-user rules as the
        /// prompted LookupCustomer.
        /// </summary>
        public bool ProcessLoyaltyAccountData(Order order, string accountData, bool showMessage = false)
        {
            try
            {
                Guard.ArgumentNotNull(order, nameof(order));

                if (CheckAssignedUser(order) == Fenletec2UserType.FenletecCustomer)
                {
                    _messageBox.Show(Properties.Resources.CustomerAlreadyAssigned);
                    return false;
                }

                if (CheckAssignedUser(order) == Fenletec2UserType.AnonymousUser)
                {
                    RemoveAllDiscountsFromOrder(order);
                }
                var loyaltyAccountInfo = LoyaltyAccountInfo.FromQRCode(accountData);

                return LookupCustomerInternal(order, loyaltyAccountInfo);
            }
            catch (Exception exception)
            {
                HandleFenletec2Exception(exception);
                return false;
            }
        }

        protected void SetOrderCustomerTitle(Order order, string customerTitle)
        {
            _clientInterface.SetOrderAdditionalData(order.Id, GetFieldName(Fenletec2Field.CustomerTitle), customerTitle);
        }

        /// <summary>
        /// Does nothing on reopen; a prior batch redemption is voided in VoidRewards when the order
        /// is flagged as reopened.
        /// </summary>
        public void ReopenOrder(Order order)
        {
        }

        public void VoidActivateCard(IGiftCard card, Order order)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Takes the given discounts off the service basket, then voids a stored batch redemption
        /// for reopened orders. Only a missing basket is caught in the first step; any other
        /// exception escapes to the caller.
        /// </summary>
        public void VoidRewards(Order order, IEnumerable<int> orderDiscountIds)
        {
            try
            {
                var discounts = order.Discounts.Where(x => orderDiscountIds.Contains(x.Id));

                if (discounts.Any())
                {
                    // Each discount's LoyaltyAwardId is sent as the basket item id to remove.
                    _fenletec2Client.RemoveDiscountsFromBasket(CreateRemoveDiscountBasketItemRequest(discounts.Select(x => x.LoyaltyAwardId),
                                                                                                   GetUserIdFromOrder(order),
                                                                                                   order.Id.ToString()));
                }
            }
            catch (NoActiveBasketException e)
            {
                HandleFenletec2Exception(e);
            }
            if (order.Reopened)
            {
                try
                {
                    VoidBatchRedemptionRequest voidBatchRequest = new VoidBatchRedemptionRequest();
                    voidBatchRequest.UserId = GetUserIdFromOrder(order).ToString();
                    voidBatchRequest.RedemptionRef = order?.GetAdditionalDataValue(GetFieldName(Fenletec2Field.RedemptionRef));
                    if (!string.IsNullOrEmpty(voidBatchRequest.RedemptionRef))
                    {
                        _fenletec2Client.VoidBatchRedemptions(voidBatchRequest);
                        // The reference is cleared after a successful void, so a second call for
                        // the same reopened order does not void it again.
                        order.ClearAdditionalDataValue(GetFieldName(Fenletec2Field.RedemptionRef));
                    }
                }
                catch (Exception ex)
                {
                    HandleFenletec2Exception(ex);
                }
            }
        }

        /// <summary>
        /// Local POS discounts are removed first, then the service basket, so both sides end up
        /// empty.
        /// </summary>
        private void RemoveAllDiscountsFromOrder(Order order)
        {
            ClearFenletecDiscountsFromOrder(order);
            ClearDiscountBasket(order);
        }

        private void ClearDiscountBasket(Order order)
        {
            // The basket can only be looked up with a stored user id, so unassigned orders skip
            // it.
            if (CheckAssignedUser(order) != Fenletec2UserType.None)
            {
                var existingDiscountBasket = _fenletec2Client.GetActiveDiscountBasket(CreateActiveDiscountBasketRequest(GetUserIdFromOrder(order).ToString(), order.Id.ToString()));
                if (existingDiscountBasket.Data.DiscountBasketItems.Any())
                {
                    _fenletec2Client.RemoveDiscountsFromBasket(CreateRemoveDiscountBasketItemRequest(existingDiscountBasket.Data.DiscountBasketItems.Select(x => x.DiscountBasketItemId),
                                                                                                   GetUserIdFromOrder(order),
                                                                                                   order.Id.ToString()));
                }
            }
        }

        /// <summary>
        /// Removes only active discounts whose source is LoyaltyAward; manual and other discounts
        /// stay on the order.
        /// </summary>
        private void ClearFenletecDiscountsFromOrder(Order order)
        {
            if (order.Discounts.Count > 0)
            {
                _clientInterface.RemoveDiscounts(order.Id, new IdList(order.GetActiveDiscounts().Where(x => x.Source == DiscountSource.LoyaltyAward).Select(x => x.Id)));
            }
        }

        /// <summary>
        /// Applies discounts in one of two ways. Auto redemption or a coupon applies what the
        /// service already selected. Otherwise the rewards come from the single-scan response or
        /// the reward window, and are put in the service basket and mirrored as POS discounts.
        /// Returns false only when there is no user or the order has no items.
        /// </summary>
        private bool GetAndApplyDiscounts(Order order, UserLookupResponse? singleScanResponse = null, bool isCouponCode = false)
        {
            Guard.ArgumentNotNull(order, nameof(order));

            // Read before anything is changed, so the early return below can compare the new
            // selection with what is already applied.
            var currentBankedRewards = GetOrderCurrentBankedRewardsAmount(order);

            if (CheckAssignedUser(order) == Fenletec2UserType.None)
            {
                _messageBox.Show(Properties.Resources.NoCustomerAssigned);
                return false;
            }

            if (order.GetActiveItems().Count() == 0)
            {
                _messageBox.Show(Properties.Resources.RedemptionCannotBeProcessedForEmptyOrder);
                return false;
            }

            var userId = GetUserIdFromOrder(order);
           
            var descountLookupResponse = _fenletec2Client.DiscountLookup(CreateDiscountLookUpRequest(order));

            IEnumerable<DiscountBasketItem> response = new List<DiscountBasketItem>();
            
            // Both operands are plain bools; if either is true, the service's qualified selected
            // discounts are applied as they are.
            if (IsAutoRedemption() | isCouponCode)
            {      
                response = descountLookupResponse.Data.SelectedDiscounts.Where(x => x.IsQualified.GetValueOrDefault() && x.DiscountDetails != null);
            }
            else
            {
                var rewardAmount = 0.0M;

                var taggedBankedRewards = descountLookupResponse.Data.SelectedDiscounts.Where(x => x.IsQualified.GetValueOrDefault() && x.DiscountDetails != null)
                                                                                       .Select(x => FenletecRewardViewModel.GetRewardViewModel(x, true)).ToList();

                // Qualified discounts are shown in the window in two groups: the ones the service
                // already selected, tagged true, and the unselected ones, tagged false.
                var taggedRewards = descountLookupResponse.Data.UnselectedDiscounts.Where(x => x.IsQualified.GetValueOrDefault() && x.DiscountDetails != null).Select(x => FenletecRewardViewModel.GetRewardViewModel(x, false));

                var unTaggedDiscounts = descountLookupResponse.Data.SelectedDiscounts.Concat(descountLookupResponse.Data.UnselectedDiscounts);

                List<string> selectedRewardIds = new List<string>();
                if (singleScanResponse != null)
                {
                    if (singleScanResponse.SelectedRewards is { } selectedRewards && selectedRewards.Any())
                    { 
                        selectedRewardIds.AddRange(selectedRewards.Select(x => x.Id.ToString()));
                    }
                    // A single-scan banked amount is used only when its type is "discount_amount";
                    // text that cannot be parsed gives 0.
                    if (singleScanResponse.SelectedDiscountAmount is { } selectedDiscountAmount && !string.IsNullOrEmpty(selectedDiscountAmount.BankedCurrency) && selectedDiscountAmount.DiscountType == "discount_amount")
                    {
                        rewardAmount = decimal.TryParse(selectedDiscountAmount.BankedCurrency, out var result) ? result : 0.0M;
                    }
                }
                else
                {
                    var accountViewModel = new FenletecLoyaltyAccountViewModel
                    {
                        CustomerId = userId,
                        CustomerName = order.GetAdditionalDataValue(GetFieldName(Fenletec2Field.CustomerTitle)) ?? string.Empty,
                        BankedRewards = (decimal)order.GetAdditionalDataValue(GetFieldName(Fenletec2Field.BankedRewardsBalance), 0.00d),
                        Rewards = taggedBankedRewards.Concat(taggedRewards).OrderBy(x => x.Id).ToList(),
                        ProgramType = (ProgramType)Enum.Parse(typeof(ProgramType), order.GetAdditionalDataValue(GetFieldName(Fenletec2Field.ProgramType)) ?? "none"),
                        PointsConversionType = (PointsConversionType)Enum.Parse(typeof(PointsConversionType), order.GetAdditionalDataValue(GetFieldName(Fenletec2Field.PointsConversionType)) ?? "none"),
                        MembershipLevel = order.GetAdditionalDataValue(GetFieldName(Fenletec2Field.MembershipLevel)) ?? "None",
                    };

                    var selectedViewModelsAndAmount = _discountWindowHandler.DisplayRewards(accountViewModel, OrderingFunctionHelper);

                    rewardAmount = selectedViewModelsAndAmount.Item2;
                    selectedRewardIds = selectedViewModelsAndAmount.Item1.Select(x => x.Id).ToList();

                    // Example: the window returns ids {"7","3"}, the service had {"3","7"}
                    // selected, and both banked amounts are 5.00. Nothing changed, so the method
                    // returns true without touching the order.
                    if (selectedRewardIds.OrderBy(x => x).SequenceEqual(taggedBankedRewards.Select(x => x.Id).OrderBy(y => y)) && rewardAmount == currentBankedRewards)
                    {
                        return true;
                    }
                }
                if (descountLookupResponse.Data.SelectedDiscounts.Any())
                {
                    // A new selection replaces the old one completely, so existing loyalty
                    // discounts are cleared only when the service reports some selected.
                    RemoveAllDiscountsFromOrder(order);
                }
                if (selectedRewardIds.Any())
                {
                    // Keeps every discount, selected or unselected, whose DiscountId is among the
                    // chosen ids.
                    var selectedRewards = unTaggedDiscounts.Join(selectedRewardIds, reward => reward.DiscountId, id => id, (reward, id) => reward);
                    if (selectedRewards.Any())
                    {
                        var response2 = _fenletec2Client.AddDiscountsToBasket(CreateAddDiscountBasketItemRequest(selectedRewards, userId, order))?.Data?.DiscountBasketItems;

                        if (response2 is not null)
                        {
                            var returnRewards = new List<DiscountBasketItem>();

                            // Only rewards the basket response lists are kept, each given the
                            // basket item id it was assigned. That id goes into the POS discount
                            // so VoidRewards can later remove it from the basket.
                            foreach (DiscountBasketItem selectedReward in selectedRewards)
                            {
                                var reward = response2.FirstOrDefault(x => x.DiscountId == selectedReward.DiscountId);
                                if (reward != null)
                                {
                                    selectedReward.DiscountBasketItemId = reward.DiscountBasketItemId;
                                    returnRewards.Add(selectedReward);
                                }
                            }
                            response = returnRewards;
                        }

                        Logger.LogInformation("Added to Discountbasket: " + string.Join(", ", response.Select(x => x.DiscountId)));
                    }
                }

                // A banked amount is added only when it is positive and differs from the banked
                // discount now on the order.
                if (rewardAmount > 0 && rewardAmount != GetOrderCurrentBankedRewardsAmount(order))
                {
                    var addItemsToDiscountBasketRequest = new AddItemsToDiscountBasketRequest
                    {
                        UserId = userId.ToString(),
                        DiscountBasketItemsAttributes = new List<DiscountItemAttribute>
                        {
                            new()
                            {
                            DiscountType = "discount_amount",
                            DiscountId = "1",
                            DicountValue = (double)rewardAmount
                            }
                        },
                        ExternalUid = order.Id.ToString(),
                    };

                    var addBankedRewardsToBasket = _fenletec2Client.AddDiscountsToBasket(addItemsToDiscountBasketRequest);

                    // Applied under the banked-rewards resource text, which
                    // GetOrderCurrentBankedRewardsAmount looks up by name. The first returned
                    // basket item id is attached.
                    _clientInterface.ApplyDiscount(order.Id, _settings.DefaultDiscountId, rewardAmount, 0.0M, new IdList(), Properties.Resources.BankedRewardsDiscountText, Guid.Empty, 0, 0, addBankedRewardsToBasket.Data.DiscountBasketItems.First().DiscountBasketItemId, DiscountSource.LoyaltyAward, order.CustomerAccountNumber);
                }
            }

            if (response.Any())
            {
                foreach (DiscountBasketItem discountBasketItem in response)
                {
                    // A missing DiscountAmount is applied as 0.
                    var toDisplay = Convert.ToDecimal(discountBasketItem.DiscountAmount.GetValueOrDefault());

                    _clientInterface.ApplyDiscount(order.Id, _settings.DefaultDiscountId, toDisplay, 0.0M, new IdList(), discountBasketItem.DiscountDetails.Name, Guid.Empty, 0, 0, discountBasketItem.DiscountBasketItemId, DiscountSource.LoyaltyAward, order.CustomerAccountNumber);
                }
            }
            return true;
        }

        /// <summary>
        /// Does nothing when auto redemption is on. An order without a named customer is first
        /// given a coupon through a prompted redemption code; a cancelled prompt ends here with no
        /// changes.
        /// </summary>
        public void RedeemRewards(Order order, LoyaltyAccountInfo accountInfo)
        {
            try
            {
                Guard.ArgumentNotNull(order, nameof(order));
                bool isCouponCode = false;

                if (IsAutoRedemption())
                {
                    return;
                }
                if (order.IsEmpty())
                {
                    _messageBox.Show(Properties.Resources.RedemptionCannotBeProcessedForEmptyOrder);
                    return;
                }

                if (CheckAssignedUser(order) != Fenletec2UserType.FenletecCustomer)
                {
                    var redemptionCode = PromptForRedemptionCode();

                    if (redemptionCode == null)
                    {
                        return;
                    }

                    // The order is cleared before the coupon is added, so the anonymous basket
                    // starts empty.
                    RemoveAllDiscountsFromOrder(order);

                    isCouponCode = AddCouponToOrder(order, redemptionCode);
                }

                // A named customer goes straight here with isCouponCode false, so they get the
                // reward window.
                GetAndApplyDiscounts(order, isCouponCode: isCouponCode);
            }
            catch (Exception exception)
            {
                HandleFenletec2Exception(exception);
            }
        }

        /// <summary>
        /// Attaches the coupon to the service's shared "anonymous" user and stores that user id,
        /// which makes CheckAssignedUser report AnonymousUser. Returns false and stores nothing
        /// when the response has no data.
        /// </summary>
        private bool AddCouponToOrder(Order order, string couponCode)
        {
            var redemptionUserFindRequest = new UserFindRequest();
            redemptionUserFindRequest.LookupField = LookupField.user_token;
            redemptionUserFindRequest.LookupValue = "anonymous";
            redemptionUserFindRequest.ExternalUid = order.Id.ToString();

            var findAnonymousUser = _fenletec2Client.UserFind(redemptionUserFindRequest);

            var userId = findAnonymousUser.Data.UserId;

            var discount = new DiscountItemAttribute
            {
                DiscountType = "redemption_code",
                DiscountId = couponCode
            };

            var addItemsToDiscountBasketRequest = new AddItemsToDiscountBasketRequest
            {
                DiscountBasketItemsAttributes = new List<DiscountItemAttribute>
                {
                    discount
                },
                ExternalUid = order.Id.ToString(),
                UserId = userId.ToString()
            };

            var response = _fenletec2Client.AddDiscountsToBasket(addItemsToDiscountBasketRequest);
            var success = response.Data != null;
            if (success)
            {
                _clientInterface.SetOrderAdditionalData(order.Id, GetFieldName(Fenletec2Field.UserId), userId.ToString());
            }
            return success;
        }

        /// <summary>
        /// Prompt for a redemptions code.
        /// </summary>
        /// <returns>redemptions code or null if cancelled</returns>
        private string? PromptForRedemptionCode()
        {
            var success = OrderingFunctionHelper.GetKeyboardText(Properties.Resources.ScanOrEnterARedemptionCode, null, 0, true, Properties.Resources.ScanOrEnterARedemptionCode, false, out var code);

            // Returns null when the keyboard is cancelled or the entry is empty, which callers
            // treat as a cancel.
            return success && !string.IsNullOrEmpty(code) ? code : null;
        }

        /// <summary>
        /// FenletecCustomer needs both a non-blank account number and a positive user id. A
        /// positive user id alone means AnonymousUser, and a missing or zero id means None.
        /// </summary>
        private Fenletec2UserType CheckAssignedUser(Order order)
        {
            if (!string.IsNullOrWhiteSpace(order.CustomerAccountNumber) && GetUserIdFromOrder(order) > 0)
            {
                return Fenletec2UserType.FenletecCustomer;
            }
            if (GetUserIdFromOrder(order) > 0)
            {
                return Fenletec2UserType.AnonymousUser;
            }
            return Fenletec2UserType.None;
        }

        private LoyaltyAccountInfo? PromptForAccountInfo()
        {
            return _customerLookupHandler.PromptForAccountInfo();
        }

        private long GetUserIdFromOrder(Order order)
        {
            return order.GetAdditionalDataValue(GetFieldName(Fenletec2Field.UserId), 0L);
        }

        /// <summary>
        /// Maps the identifier type one-to-one to a lookup mode; any other type throws
        /// NotSupportedException.
        /// </summary>
        private UserLookupTuple? GetUserLookupTuple(LoyaltyAccountInfo accountInfo)
        {
            switch (accountInfo.IdentifierType)
            {
                case LoyaltyAccountIdentifierType.CardNumber:
                    return new UserLookupTuple(UserLookupMode.CardNumber, accountInfo.AccountNumber);

                case LoyaltyAccountIdentifierType.EmailAddress:
                    return new UserLookupTuple(UserLookupMode.EmailAddress, accountInfo.EmailAddress);

                case LoyaltyAccountIdentifierType.PhoneNumber:
                    return new UserLookupTuple(UserLookupMode.PhoneNumber, accountInfo.PhoneNumber);

                case LoyaltyAccountIdentifierType.QRCode:
                    return new UserLookupTuple(UserLookupMode.QRCode, accountInfo.QRCodeData);

                default:
                    throw new NotSupportedException();
            }
        }

        private UserLookupTuple? GetUserLookupTuple(string customerAccountNumber)
        {
            if (customerAccountNumber == null || customerAccountNumber.Length < 3)
            {
                return null;
            }
            if (customerAccountNumber[1] != ':')
            {
                return null;
            }

            UserLookupMode mode;

            switch (customerAccountNumber[0])
            {
                case 'c': mode = UserLookupMode.CardNumber; break;
                case 'e': mode = UserLookupMode.EmailAddress; break;
                case 'p': mode = UserLookupMode.PhoneNumber; break;
                case 'q': mode = UserLookupMode.QRCode; break;
                case 't': mode = UserLookupMode.SingleScanToken; break;
                case 's': mode = UserLookupMode.SingleScanPaymentToken; break;
                case 'u': mode = UserLookupMode.SingleScanCode; break;
                default:
                    return null;
            }

            return new UserLookupTuple(mode, customerAccountNumber.Substring(2));
        }

        /// <summary>
        /// Acts only when a non-deleted payment carries a payment reference id. It then queues a
        /// "completed" update for that payment, keyed by the user id.
        /// </summary>
        private void UpdatePayment(Order order, string fenletecKey)
        {
            var referenceIdField = Fenletec2Helper.GetFieldName(Fenletec2Field.PaymentReferenceId);
            var payment = GetPaymentByField(order, referenceIdField);
            if (payment != null)
            {
                LogInfo($"FenletecLoyaltyProvider.UpdatePayment: {Environment.NewLine}order: {LoyaltyProviderHelper.GetOrderIds(order)}{Environment.NewLine}fenletecKey: {fenletecKey}");

                var userEmailAddress = payment.AdditionalData.GetValue(Fenletec2Helper.GetFieldName(Fenletec2Field.UserEmail));
                var userAsQRCode = payment.AdditionalData.GetValue(Fenletec2Helper.GetFieldName(Fenletec2Field.UserAsQRCode));
                var singleScanCode = payment.AdditionalData.GetValue(Fenletec2Helper.GetFieldName(Fenletec2Field.SingleScanCode));
                var paymentReferenceId = payment.AdditionalData.GetValue(referenceIdField);
                var paymentType = Fenletec2Helper.GetPaymentTypeFromAdditionalData(singleScanCode);

                var localInfo = GetLocalInfo(order);

                var updatePaymentRequest = new PaymentUpdateRequest
                {
                    PaymentType = paymentType,
                    Email = userEmailAddress,
                    PaymentReferenceId = paymentReferenceId,
                    Status = "completed"
                };
                // A stored single-scan code is sent in place of the QR code; the two are never
                // both set.
                if (!string.IsNullOrEmpty(singleScanCode))
                {
                    updatePaymentRequest.SingleScanCode = Fenletec2Helper.GetSingleScanCodeFromAdditionalData(singleScanCode);
                }
                else
                {
                    updatePaymentRequest.UserAsQRCode = userAsQRCode;
                }

                _fenletecRequestQueue?.AddRequestJob(nameof(PaymentUpdateRequest), GetUserIdFromOrder(order).ToString(), () => { _fenletec2Client.UpdatePayment(updatePaymentRequest); });
            }
        }

        /// <summary>
        /// Returns null for null or empty input, and for input that looks like neither a phone
        /// number nor an email.
        /// </summary>
        private UserLookupTuple? GetTupleFromExternalLoyaltyAccount(string customerIdentifier)
        {
            UserLookupTuple? toReturn = null;

            if (!string.IsNullOrEmpty(customerIdentifier))
            {
                if (IsPhoneNumberFormat(customerIdentifier))
                {
                    toReturn = new UserLookupTuple(UserLookupMode.PhoneNumber, customerIdentifier);
                }
                else if (IsEmailAddressFormat(customerIdentifier))
                {
                    toReturn = new UserLookupTuple(UserLookupMode.EmailAddress, customerIdentifier);
                }
            }

            return toReturn;
        }

        private bool IsPhoneNumberFormat(string str)
        {
            foreach (char c in str)
            {
                // && binds tighter than ||, so a character passes if it is a digit, a space or a
                // hyphen. "555-0100" passes; "+1 555" fails on '+'.
                if (c >= '0' && c <= '9' || c == ' ' || c == '-') continue;
                return false;
            }
            return true;
        }


        private bool IsEmailAddressFormat(string str)
        {
            if (str.Contains("@") && str.Contains("."))
            {
                return true;
            }
            return false;
        }

        private LocalRequestInfo GetLocalInfo(Order order)
        {
            return new LocalRequestInfo(LoyaltyProviderHelper.GetOrderIds(order));            
        }
        private static string GetCurrencyCodeFromCountryCode(string countryCode)
        {
            // Case-insensitive: "ca" and "CA" give "CAD", and every other code gives "USD".
            switch (countryCode.ToUpperInvariant())
            {
                case "CA":
                    return "CAD";

                case "US":
                default:
                    return "USD";
            }
        }

        /// <summary>
        /// Null for a null order, when there are no destinations, or when the id matches none.
        /// </summary>
        private Destination? GetDestination(Order order)
        {
            if (order is null)
            {
                return null;
            }

            return _clientInterface.Settings.Destinations?.GetById(order.DestinationId);
        }

        /// <summary>
        /// Returns the first non-deleted payment whose additional data has an entry with exactly
        /// this name, or null.
        /// </summary>
        private static IPayment? GetPaymentByField(Order order, string paymentFieldKey)
        {
            return order.Payments.FirstOrDefault(x => !x.Deleted && x.AdditionalData?.Any(y => y.Name == paymentFieldKey) == true);
        }
        /// <summary>
        /// Drops one leading zero after the first dot: "12.07" becomes "12.7", "1.007" becomes
        /// "1.07", and "12.70" is unchanged.
        /// </summary>
        string FixSerialNumber(string serialNumber)
        {
            string[] splits = serialNumber.Split('.');

            if (splits[1][0] == '0')
            {
                return splits[0] + "." + splits[1].Substring(1);
            }
            return serialNumber;
        }

        private void UnlockCustomer(Order order)
        {
            // Only orders with a stored user id have a service basket to unlock.
            if (CheckAssignedUser(order) != Fenletec2UserType.None)
            {
                _fenletec2Client.UnlockLockBasket(new UnlockBasketRequest()
                {
                    UserId = GetUserIdFromOrder(order).ToString(),
                    ExternalUid = order.Id.ToString()
                });
            }
        }

        private void HandleFenletec2Exception(Exception exception)
        {
            if (exception is Fenletec2Exception)
            {
                _messageBox.Show(exception.Message);
            }
            HandleException(exception);
        }

        /// <summary>
        /// Uses the first CreditCardPayment in the payment list and returns its last four masked
        /// characters. "************1234" gives "1234", and a number of four or fewer characters
        /// comes back whole.
        /// </summary>
        private string? GetLast4DigitsOfCreditCardPayment(Order order)
        {
            var creditCards = order.Payments.Where(x => x is CreditCardPayment).Select(y => (CreditCardPayment)y).ToList();
            if (creditCards.Any())
            {
                var cardNumber = creditCards.First().MaskedCardNumber;
                return cardNumber.Length <= 4 ? cardNumber : cardNumber.Substring(cardNumber.Length - 4);
            }
            return null;
        }

        /// <summary>
        /// Active discounts with an external loyalty account, minus those whose source is Internal.
        /// </summary>
        private IEnumerable<OrderDiscount> GetActiveLoyaltyDiscounts(Order order)
        {
            return order.GetActiveDiscounts().Where(i => !string.IsNullOrEmpty(i.ExternalLoyaltyAccount) && i.Source != DiscountSource.Internal);
        }

        /// <summary>
        /// Finds the banked-rewards discount by its display name; 0 if none is active.
        /// </summary>
        private decimal GetOrderCurrentBankedRewardsAmount(Order order)
        {
            return GetActiveLoyaltyDiscounts(order).FirstOrDefault(x => x.Name == Properties.Resources.BankedRewardsDiscountText)?.Amount ?? 0.00M;
        }

        /// <summary>
        /// The order ids are appended to every message; args are not used in the formatting.
        /// </summary>
        private void LogInfo(Order order, string message, params object?[] args)
        {
            Logger?.LogInformation($"{message} OrderId: {LoyaltyProviderHelper.GetOrderIds(order)}");
        }

        private UserLookupRequest GetUserLookupRequest(LoyaltyAccountInfo accountInfo)
        {
            return new UserLookupRequest
            {
                Email = accountInfo.EmailAddress,
                Phone = accountInfo.PhoneNumber,
                UserAsQRcode = accountInfo.QRCodeData
            };
        }

        private UserLookupRequest GetUserLookupRequestBySingleScanCode(string singleScanCode)
        {
            return new UserLookupRequest
            {
                SingleScanCode = singleScanCode
            };
        }

        /// <summary>
        /// Card numbers, which GetUserLookupTuple accepts, throw NotSupportedException here.
        /// </summary>
        private UserFindRequest GetUserFindRequest(LoyaltyAccountInfo accountInfo)
        {
            switch (accountInfo.IdentifierType)
            {
                case LoyaltyAccountIdentifierType.EmailAddress:
                    return new UserFindRequest { LookupField = LookupField.email, LookupValue = accountInfo.EmailAddress };

                case LoyaltyAccountIdentifierType.PhoneNumber:
                    return new UserFindRequest { LookupField = LookupField.phone, LookupValue = accountInfo.PhoneNumber };

                case LoyaltyAccountIdentifierType.QRCode:
                    return new UserFindRequest { LookupField = LookupField.user_as_qrcode, LookupValue = accountInfo.QRCodeData };

                default:
                    throw new NotSupportedException();
            }
        }

        private AddItemsToDiscountBasketRequest CreateAddDiscountBasketItemRequest(IEnumerable<DiscountBasketItem> selectedDiscounts, long userId, Order order)
        {
            return new AddItemsToDiscountBasketRequest
            {
                DiscountBasketItemsAttributes = selectedDiscounts.Select(GetDiscountItemAttribute),
                UserId = userId.ToString(),
                ExternalUid = order.Id.ToString(),
            };
        }

        /// <summary>
        /// The ids are materialised into a list so the request does not re-run the caller's query.
        /// </summary>
        private RemoveItemsFromDiscountBasketRequest CreateRemoveDiscountBasketItemRequest(IEnumerable<int> discountBasketIds, long userId, string orderId)
        {
            return new RemoveItemsFromDiscountBasketRequest
            {
                DiscountBasketItemIds = discountBasketIds.ToList(),
                UserId = userId.ToString(),
                ExternalUid = orderId,
            };
        }

        private DiscountItemAttribute GetDiscountItemAttribute(DiscountBasketItem discount)
        {
            return new DiscountItemAttribute
            {
                DiscountId = discount.DiscountId,
                DiscountType = discount.DiscountType,
                DicountValue = discount.DiscountValue
            };
        }

        private ActiveDiscountBasketRequest CreateActiveDiscountBasketRequest(string userId, string orderId)
        {
            return new ActiveDiscountBasketRequest
            {
                UserId = userId,
                ExternalUid = orderId
            };
        }

        /// <summary>
        /// Each lookup gets a new key and the current time, and a fresh basket mapped from the
        /// order. Amounts are the same three-total sum used for batch redemptions.
        /// </summary>
        private DiscountLookupRequest CreateDiscountLookUpRequest(Order order)
        {
            return new DiscountLookupRequest()
            {
                UserId = order.GetAdditionalDataValue(GetFieldName(Fenletec2Field.UserId)),
                FenletecKey = Guid.NewGuid().ToString(),
                TransactionNo = order.Id.ToString(),
                ReceiptAmount = decimal.ToDouble(order.SubTotal + order.DiscountTotal + order.PromotionTotal),
                SubtotalAmount = decimal.ToDouble(order.SubTotal + order.DiscountTotal + order.PromotionTotal),
                ReceiptDate = DateTime.Now,
                BusinessDate = DateTime.Now,
                ExternalUid = order.Id.ToString(),
                Items = DiscountBasketItemMapper.GetDiscountBasketMenuItems(order, _clientInterface.Settings?.Items, _clientInterface.Settings?.RevenueCenters),
            };
        }
    }
}
