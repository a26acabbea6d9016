/*
 * Connects the POS order lifecycle to the Fenletec loyalty service through two clients: an
 * interactive one whose calls block the operator, and a queue client that runs through a request
 * queue. A guest lookup stores an encoded account number on the order, and later steps decode it
 * to identify the guest in every request. Each validated redemption becomes a POS discount whose
 * redemption data is kept in the order's additional data under the discount id. CloseOrder reads
 * that data to redeem the discounts, then queues the check-in, receipt and payment jobs.
 * ReopenOrder and VoidRewards undo those steps, and a shared location configuration supplies the
 * short key and receipt barcode settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Syrator.Credit;
using Pos.Loyalty.Core;
using Pos.Loyalty.Fenletec.Client;
using Pos.Loyalty.Fenletec.Client.Messages;
using Pos.Loyalty.Fenletec.Entity;
using Pos.Loyalty.Fenletec.Helpers;
using Pos.Loyalty.Fenletec.Interfaces;
using Pos.Loyalty.Fenletec.Response;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Common;

namespace Pos.Loyalty.Fenletec
{
    using DiscountType = Pos.Loyalty.Fenletec.Client.DiscountType;
    using MenuItem = Pos.Loyalty.Fenletec.Client.MenuItem;

    /// <summary>
    /// The Fenletec loyalty provider: the guest lookup (prompted, scanned or handed in by the
    /// external payment provider, 135), the rewards and redemption codes validated onto the order
    /// as discounts and redeemed when the order closes, the check-in and receipt details queued at
    /// close (the receipt voided when the order is reopened), the receipt's barcode under the
    /// order's Fenletec key, and the payment request of 135.
    /// The guest is kept in the order's customer account number ("p:5551234" for a phone number,
    /// FenletecHelper), each Fenletec discount's redemption in the order's additional data.
    /// </summary>
    public class FenletecLoyaltyProvider : IExternalLoyaltyProvider, IRewardsRedeemableLoyalty, IFenletecPaymentProvider
    {
        /// <summary>
        /// Applies only to the interactive client; the queue client is created without a timeout
        /// argument.
        /// </summary>
        private const int DefaultTimeoutSeconds = 30;

        private readonly IClientInterface _clientInterface;

        private readonly IFenletecClient _fenletecClient;

        /// <summary>
        /// Runs the calls that are queued as jobs (check-in, receipt details, payment update); the
        /// interactive client is still used for lookups, validation and redemptions.
        /// </summary>
        private readonly IFenletecClient _queueClient;

        private readonly FenletecSettings _settings;

        private readonly IFenletecRequestQueue _requestQueue;

        /// <summary>
        /// Shared state: the same instance is handed to the configuration verifier, which fills it,
        /// and this class reads ShortKey, PrintBarcodes, Header and Trailers from it.
        /// </summary>
        private readonly LocationConfigurationTuple _configuration = new LocationConfigurationTuple();

        private readonly IFenletecConfigurationVerifier _configurationVerifier;

        /// <summary>
        /// One generator instance is shared by all three request generators built in the
        /// constructor.
        /// </summary>
        private readonly IPosVersionGenerator _posVersionGenerator = new PosVersionGenerator();

        private readonly ICheckInRequestGenerator _checkInRequestGenerator;

        private readonly IStoreReceiptDetailsRequestGenerator _storeReceiptDetailsRequestGenerator;

        private readonly IPaymentRequestGenerator _paymentRequestGenerator;

        private readonly IOrderingFunctionHelper _orderingFunctionHelper;

        private readonly ILogger _logger;

        public IFenletecClient FenletecClient => _fenletecClient;

        public bool CanCancelGetCustomerInformation => false;

        public bool ModifyRedemptionsWhenOrderModified => false;

        public bool IsSameAsGiftCardProvider => false;

        public bool SupportsEnterLoyaltyCodeCommand => false;

        /// <summary>
        /// RedeemRewards shows its own reward list and redemption-code windows instead of a generic
        /// prompt.
        /// </summary>
        public ExternalLoyaltyProviderOptions Options => ExternalLoyaltyProviderOptions.HasCustomRedemptionPrompt;

        /// <summary>
        /// The settings are read once here and passed on, so the same object configures both
        /// clients and is kept as _settings.
        /// </summary>
        public FenletecLoyaltyProvider(LoyaltyConstructorParameters loyaltyConstructorArguments)
            : this(loyaltyConstructorArguments, GetSettings(loyaltyConstructorArguments))
        {
        }

        /// <summary>
        /// Both clients use the same two base URLs and location key. Only the interactive client
        /// gets a timeout, taken from the settings or else DefaultTimeoutSeconds (for example, a
        /// null Timeout gives 30 seconds).
        /// </summary>
        private FenletecLoyaltyProvider(LoyaltyConstructorParameters loyaltyConstructorArguments, FenletecSettings settings)
            : this(loyaltyConstructorArguments.ClientInterface,
                   FenletecClientFactory.CreateInteractiveFenletecClient(settings.BaseUrl1, settings.BaseUrl2, settings.LocationKey,
                       loyaltyConstructorArguments.LoggerFactory.CreateLogger<FenletecClient>(), settings.Timeout ?? DefaultTimeoutSeconds),
                   settings,
                   new FenletecRequestQueue(loyaltyConstructorArguments.LoggerFactory.CreateLogger<FenletecRequestQueue>()),
                   FenletecClientFactory.CreateQueueFenletecClient(settings.BaseUrl1, settings.BaseUrl2, settings.LocationKey,
                       loyaltyConstructorArguments.LoggerFactory.CreateLogger<FenletecClient>()),
                   loyaltyConstructorArguments.OrderingFunctionHelper,
                   loyaltyConstructorArguments.LoggerFactory.CreateLogger<FenletecLoyaltyProvider>())
        {
        }

        /// <summary>
        /// The queued calls (configuration refresh, check-in, receipt) go through the queue client,
        /// the interactive client when none is given.
        /// </summary>
        public FenletecLoyaltyProvider(IClientInterface clientInterface, IFenletecClient fenletecClient, FenletecSettings settings = null,
            IFenletecRequestQueue requestQueue = null, IFenletecClient queueClient = null, IOrderingFunctionHelper orderingFunctionHelper = null, ILogger logger = null)
        {
            _clientInterface = clientInterface;
            _fenletecClient = fenletecClient;
            _settings = settings ?? new FenletecSettings();
            _logger = logger;
            // Without a separate queue client, queued jobs fall back to the interactive client.
            _queueClient = queueClient ?? fenletecClient;
            // The queue must exist before the verifier on the next lines is built, because the
            // verifier receives _requestQueue.
            _requestQueue = requestQueue ?? new FenletecRequestQueue(logger);
            _orderingFunctionHelper = orderingFunctionHelper;
            // The verifier writes into _configuration, so later reads of the short key and barcode
            // settings see whatever it last loaded.
            _configurationVerifier = new FenletecConfigurationVerifier(_configuration, _fenletecClient, _requestQueue, logger);
            _checkInRequestGenerator = new CheckInRequestGenerator(_posVersionGenerator);
            // The lambda reads the client settings each time a receipt request is generated, not
            // when the provider is constructed.
            _storeReceiptDetailsRequestGenerator = new StoreReceiptDetailsRequestGenerator(_posVersionGenerator, () => _clientInterface.Settings);
            _paymentRequestGenerator = new PaymentRequestGenerator(_posVersionGenerator);
        }

        private static FenletecSettings GetSettings(LoyaltyConstructorParameters loyaltyConstructorArguments)
        {
            // The loyalty settings are taken from the client interface's settings through the
            // integration settings factory.
            return loyaltyConstructorArguments.IntegrationSettingsFactory.GetLoyaltySettings<FenletecSettings>(loyaltyConstructorArguments.ClientInterface.Settings);
        }

        public void ActivateAccount(LoyaltyAccountInfo accountInfo, Order order)
        {
            throw new NotSupportedException();
        }

        public void VoidActivateCard(IGiftCard card, Order order)
        {
            throw new NotSupportedException();
        }

        public bool CanCloseOrder(Order order)
        {
            // This provider never blocks an order from closing.
            return true;
        }

        public bool ModifyOrder(Order order)
        {
            return false;
        }

        public string GetOrderLabel(Order order)
        {
            return order == null ? string.Empty : order.GetAdditionalDataValue(FenletecHelper.GetFieldName(FenletecField.CustomerTitle)) ?? string.Empty;
        }

        /// <summary>
        /// Prompts for the guest's phone number, e-mail address or card number and looks the guest
        /// up; false when the prompt is cancelled or the lookup fails (its message is shown).
        /// </summary>
        public bool LookupCustomer(Order order)
        {
            try
            {
                var accountInfo = PromptForAccountInfo();
                // A cancelled prompt returns false without calling the service; failures from the
                // lookup overload arrive as LoyaltyException and are shown by the catch below.
                return accountInfo != null && LookupCustomer(order, accountInfo);
            }
            catch (LoyaltyException exception)
            {
                ShowMessage(exception.Message);
                return false;
            }
        }

        private static LoyaltyAccountInfo PromptForAccountInfo()
        {
            var window = new FenletecCustomerLookupWindow();
            // Modal: the view model is read only after the window closes.
            window.ShowDialog();
            var viewModel = window.ViewModel;
            // A cancelled window and empty text are treated the same way, so no lookup happens.
            if (viewModel.WasCanceled || string.IsNullOrEmpty(viewModel.LookupText))
            {
                return null;
            }
            // Any mode other than e-mail or phone, card number included, is treated as an account
            // number.
            switch (viewModel.LookupMode)
            {
                case FenletecCustomerLookupViewModel.CustomerLookupMode.EmailAddress:
                    return LoyaltyAccountInfo.FromEmailAddress(viewModel.LookupText);
                case FenletecCustomerLookupViewModel.CustomerLookupMode.PhoneNumber:
                    return LoyaltyAccountInfo.FromPhoneNumber(viewModel.LookupText);
                default:
                    return LoyaltyAccountInfo.FromAccountNumber(viewModel.LookupText);
            }
        }

        /// <summary>
        /// Looks the guest up by the scanned code (or the account, e-mail or phone given) and
        /// assigns the guest to the order. A single scan code also leaves its payment values on the
        /// order, in the order of SingleScanCodeToken, for the payment that follows.
        /// </summary>
        public bool LookupCustomer(Order order, LoyaltyAccountInfo accountInfo, bool showMessage = true)
        {
            // The lookup mode comes from whichever field of accountInfo is filled first, in the
            // priority order of GetUserLookupTuple.
            var userLookupTuple = GetUserLookupTuple(accountInfo);
            var user = _fenletecClient.LookupUser(userLookupTuple.Text, userLookupTuple.Mode, new LocalRequestInfo(LoyaltyProviderHelper.GetOrderIds(order)));
            // This overload does not catch anything: a missing guest throws, and its callers catch
            // and show the message.
            if (user == null)
            {
                throw new FenletecLoyaltyException(Properties.Resources.LoyaltyAccountNotFound);
            }

            if (user is SingleScanCodeUserInfoResponse singleScanUser)
            {
                // The five values are joined with '|' in a fixed order: payment mode, scanned
                // code, tip (defaulting to "0"), e-mail, and the selected card number or else the
                // gift card number. For example, mode "card", code "CODE", no tip, e-mail "EMAIL"
                // and card "CARD" give "card|CODE|0|EMAIL|CARD". QueueUpdatePayment later splits
                // this string on '|' to read the payment mode.
                var values = string.Join("|", singleScanUser.PaymentMode, userLookupTuple.Text, singleScanUser.SelectedTipAmount ?? "0",
                    singleScanUser.Email, singleScanUser.SelectedCardNumber ?? singleScanUser.SelectedGiftCardNumber);
                // The value is written through the client interface and also onto this order
                // instance, so code that keeps using this instance sees it without a reload.
                _clientInterface.SetOrderAdditionalData(order.Id, FenletecHelper.GetFieldName(FenletecField.SingleScanCode), values);
                order.SetAdditionalDataValue(FenletecHelper.GetFieldName(FenletecField.SingleScanCode), values);
            }

            // The account number encodes both the lookup mode and the text, so
            // FenletecHelper.GetUserLookupTuple can later recover how the guest was found (used by
            // Identify, RedeemRewards and CloseOrder).
            _clientInterface.AssignCustomer(order.Id, FenletecHelper.GetCustomerAccountNumber(userLookupTuple), CustomerIdentificationMethod.AccountNumber);
            _clientInterface.SetOrderAdditionalData(order.Id, FenletecHelper.GetFieldName(FenletecField.CustomerTitle), user.UserTitle);
            return true;
        }

        private static UserLookupTuple GetUserLookupTuple(LoyaltyAccountInfo accountInfo)
        {
            // The order of these checks sets the priority: QR code data, then e-mail, then phone,
            // then account number.
            if (!string.IsNullOrEmpty(accountInfo.QRCodeData))
            {
                // A QR code whose type is none of the single-scan kinds is looked up as an
                // ordinary user QR code.
                switch (FenletecQRCodeHelper.GetQRCodeType(accountInfo.QRCodeData))
                {
                    case QRCodeType.SingleScanToken:
                        return new UserLookupTuple(UserLookupMode.SingleScanToken, accountInfo.QRCodeData);
                    case QRCodeType.SingleScanPaymentToken:
                        return new UserLookupTuple(UserLookupMode.SingleScanPaymentToken, accountInfo.QRCodeData);
                    case QRCodeType.SingleScanCode:
                        return new UserLookupTuple(UserLookupMode.SingleScanCode, accountInfo.QRCodeData);
                    default:
                        return new UserLookupTuple(UserLookupMode.QRCode, accountInfo.QRCodeData);
                }
            }
            if (!string.IsNullOrEmpty(accountInfo.EmailAddress))
            {
                return new UserLookupTuple(UserLookupMode.EmailAddress, accountInfo.EmailAddress);
            }
            if (!string.IsNullOrEmpty(accountInfo.PhoneNumber))
            {
                return new UserLookupTuple(UserLookupMode.PhoneNumber, accountInfo.PhoneNumber);
            }
            // This is the fallback whenever no QR code, e-mail or phone is given, even if
            // AccountNumber is empty.
            return new UserLookupTuple(UserLookupMode.CardNumber, accountInfo.AccountNumber);
        }

        /// <summary>
        /// A scanned redemption or coupon code is validated onto the order; any other code looks
        /// the guest up.
        /// </summary>
        public bool ProcessLoyaltyAccountData(Order order, string accountData, bool showMessage = true)
        {
            try
            {
                var qrCodeType = FenletecQRCodeHelper.GetQRCodeType(accountData);
                // Redemption codes and coupon codes both go through RedeemCode and are validated
                // as the RedemptionCode discount type.
                if (qrCodeType == QRCodeType.RedemptionCode || qrCodeType == QRCodeType.CouponCode)
                {
                    return RedeemCode(order, accountData);
                }
                return LookupCustomer(order, LoyaltyAccountInfo.FromQRCode(accountData), showMessage);
            }
            catch (LoyaltyException exception)
            {
                // showMessage only controls whether an error is shown; the result is false either
                // way.
                if (showMessage)
                {
                    ShowMessage(exception.Message);
                }
                return false;
            }
        }

        /// <summary>
        /// With a guest on the order, the guest's rewards, banked rewards and unredeemed cards are
        /// offered (the reward list also takes a redemption code); without one, or with the offer
        /// display hidden, a redemption code is asked for. What is chosen is validated and applied.
        /// </summary>
        public void RedeemRewards(Order order, LoyaltyAccountInfo accountInfo)
        {
            try
            {
                // This is null when the order has no guest account number the helper can decode.
                var userLookupTuple = FenletecHelper.GetUserLookupTuple(order.CustomerAccountNumber);
                // With HideOfferDisplay set, even an identified guest gets only the
                // redemption-code prompt.
                if (userLookupTuple == null || _settings.HideOfferDisplay)
                {
                    var redemptionCode = PromptForRedemptionCode();
                    // A cancelled prompt or an empty code does nothing.
                    if (!string.IsNullOrEmpty(redemptionCode))
                    {
                        RedeemCode(order, redemptionCode);
                    }
                    return;
                }

                var info = GetLocalInfo(order);
                // The guest is looked up again so that the balance and rewards offered are current
                // rather than those seen at first lookup.
                var user = _fenletecClient.LookupUser(userLookupTuple.Text, userLookupTuple.Mode, info);
                var program = _fenletecClient.GetProgramMetaInfo(info);
                var account = new FenletecLoyaltyAccountViewModel
                {
                    GiftCardNumber = FenletecHelper.GetGiftCardNumberFromUserLookupTuple(userLookupTuple),
                    CustomerId = user.Id,
                    CustomerName = user.UserTitle,
                    PointBalance = user.Balance.PointBalance,
                    BankedRewards = user.Balance.BankedRewards,
                    UnredeemedCards = user.Balance.UnredeemedCards,
                    NetBalance = user.Balance.NetBalance,
                    VisitsPerCard = program?.VisitsPerCard,
                    ProgramType = program?.ProgramType ?? ProgramType.none,
                    PointsConversionType = program?.PointsConversionType ?? PointsConversionType.none,
                    Rewards = (user.Rewards ?? new List<Reward>()).Select(x => new PunchRewardViewModel
                    {
                        Id = x.Id, Name = x.Name, Description = x.Description, ImageUrl = x.ImageUrl, Type = x.Type
                    }).ToList(),
                };

                var selection = ShowRewards(account);
                if (selection == null)
                {
                    return;
                }
                // A typed code takes precedence: only the code is redeemed, and any selected
                // banked rewards or cards are not applied.
                if (!string.IsNullOrEmpty(selection.RedemptionCode))
                {
                    RedeemCode(order, selection.RedemptionCode);
                    return;
                }
                // Each reward is validated separately and gets its own discount. A failure throws
                // out of the loop, so the rewards applied before it stay on the order and the rest
                // are skipped.
                foreach (var reward in selection.Rewards)
                {
                    Redeem(order, new ValidateRedemptionRequest { DiscountType = DiscountType.Reward, RewardId = reward.Id }, DiscountTypeEnum.Reward, reward.Id, reward.Name, order.CustomerAccountNumber);
                }
                if (selection.BankedRewards > 0)
                {
                    // Invariant culture keeps '.' as the decimal separator (5.5 becomes "5.5"),
                    // matching the invariant parse in ProcessRedemptions.
                    var amount = selection.BankedRewards.ToString(CultureInfo.InvariantCulture);
                    Redeem(order, new ValidateRedemptionRequest { DiscountType = DiscountType.DiscountAmount, RedeemedPoints = amount }, DiscountTypeEnum.DiscountAmount, amount, Properties.Resources.BankedRewardsDiscountText, order.CustomerAccountNumber);
                }
                if (selection.UnredeemedCards > 0)
                {
                    // Card completion carries no redemption info; the redemption request at close
                    // gets no extra field for it.
                    Redeem(order, new ValidateRedemptionRequest { DiscountType = DiscountType.CardCompletion }, DiscountTypeEnum.CardCompletion, null, Properties.Resources.CardCompletionDiscountText, order.CustomerAccountNumber);
                }
            }
            catch (LoyaltyException exception)
            {
                ShowMessage(exception.Message);
            }
        }

        /// <summary>
        /// Holds the result of the reward list dialog: either a typed code or the chosen rewards,
        /// banked amount and cards.
        /// </summary>
        private class RewardSelection
        {
            public string RedemptionCode;
            public List<PunchRewardViewModel> Rewards;
            public decimal BankedRewards;
            public decimal UnredeemedCards;
        }

        /// <summary>
        /// Null when the reward list is cancelled.
        /// </summary>
        private RewardSelection ShowRewards(FenletecLoyaltyAccountViewModel account)
        {
            var dialog = new RewardListDialog(account, _orderingFunctionHelper);
            if (!dialog.Show())
            {
                return null;
            }
            return new RewardSelection
            {
                RedemptionCode = dialog.RedemptionCode,
                Rewards = string.IsNullOrEmpty(dialog.RedemptionCode) ? dialog.SelectedRewards : new List<PunchRewardViewModel>(),
                BankedRewards = dialog.SelectedBankedRewards,
                UnredeemedCards = dialog.SelectedUnredeemedCards,
            };
        }

        /// <summary>
        /// Null when the window is cancelled.
        /// </summary>
        private static string PromptForRedemptionCode()
        {
            var window = new GetRedemptionCodeWindow();
            window.ShowDialog();
            // When the window is not cancelled the code may still be empty, and the caller checks
            // for that.
            return window.ViewModel.WasCanceled ? null : window.ViewModel.RedemptionCode;
        }

        /// <summary>
        /// A redemption code (or coupon code) validated onto the order under its own name; the
        /// discount carries the code as its external loyalty account.
        /// </summary>
        private bool RedeemCode(Order order, string redemptionCode)
        {
            // The code serves three roles: the stored redemption info, the discount name and the
            // discount's external loyalty account.
            Redeem(order, new ValidateRedemptionRequest { DiscountType = DiscountType.RedemptionCode, RedemptionCode = redemptionCode },
                DiscountTypeEnum.RedemptionCode, redemptionCode, redemptionCode, redemptionCode);
            // This always returns true; failures surface as exceptions from Redeem.
            return true;
        }

        /// <summary>
        /// Asks the service whether the redemption applies to the order as it stands; a redemption
        /// worth nothing is refused. Its amount is applied as the Fenletec discount of the settings,
        /// and the redemption is kept on the order under that discount, to be redeemed when the
        /// order closes.
        /// </summary>
        private void Redeem(Order order, ValidateRedemptionRequest request, DiscountTypeEnum discountType, string redemptionInfo, string discountName, string externalLoyaltyAccount)
        {
            // An empty order is refused before the service is called.
            if (order.IsEmpty())
            {
                throw new FenletecLoyaltyException(Properties.Resources.RedemptionCannotBeProcessedForEmptyOrder);
            }
            // Payable is the order total, while both the receipt amount and the subtotal are the
            // order subtotal. ProcessRedemptions sends the same values at close.
            request.Payable = order.Total;
            request.ReceiptAmount = order.SubTotal;
            request.SubtotalAmount = order.SubTotal;
            // Both the timestamp (from the order's open time) and the transaction number (the
            // order id) are stable for the order, so validation and the later redemption describe
            // the same receipt.
            request.ReceiptTimestamp = FenletecRequest.FormatReceiptTimestamp(order.OpenTime);
            request.TransactionNumber = order.Id.ToString();
            request.SetMenuItems(MenuItemHelper.GetMenuItems(order, _clientInterface.Settings));
            // Identification runs after the order fields are set and fills the location key, the
            // employee and the guest on the request.
            Identify(request, order);

            var response = _fenletecClient.ValidateRedemption(request, GetLocalInfo(order));
            // A null response or an amount of zero or less throws before any discount is applied.
            if (response == null || response.RedemptionAmount <= 0)
            {
                throw new FenletecLoyaltyException(Properties.Resources.Fenletec_InvalidRedemption);
            }

            // The discount id comes from the settings, and the amount is the amount the service
            // validated. The returned order discount id keys the redemption data stored next.
            var orderDiscountId = _clientInterface.ApplyDiscount(order.Id, _settings.DiscountId, response.RedemptionAmount, 0m, new IdList(), discountName,
                Guid.Empty, 0, 0, 0, DiscountSource.LoyaltyAward, externalLoyaltyAccount);
            // This data marks the discount as a Fenletec redemption; ProcessRedemptions,
            // VoidRewards and RemoveCustomerFromOrder find their discounts only through it.
            SetRedemptionData(order, orderDiscountId, new FenletecRedemptionData { DiscountType = discountType, RedemptionInfo = redemptionInfo });
        }

        /// <summary>
        /// Redeems the order's validated redemptions, then queues the guest's check-in (once per
        /// order), the receipt details and the completion of the order's Fenletec payment.
        /// </summary>
        public void CloseOrder(Order order)
        {
            try
            {
                // These values are computed once and shared by all the steps below. The key is
                // empty when the configuration can't be read.
                var destination = GetDestination(order);
                var menuItems = MenuItemHelper.GetMenuItems(order, _clientInterface.Settings);
                var fenletecKey = EnsureOrderHasFenletecKey(order);
                var accountNumber = GetQueueAccountNumber(order);

                // Redemptions go through the interactive client synchronously, before any job is
                // queued.
                ProcessRedemptions(order, menuItems, fenletecKey);

                // A check-in is queued only for an order with a decodable guest, and only once,
                // guarded by the CheckInCreated flag.
                if (FenletecHelper.GetUserLookupTuple(order.CustomerAccountNumber) != null
                    && !FenletecHelper.GetOrderAdditionalDataValue(order, FenletecField.CheckInCreated, false))
                {
                    var checkInRequest = _checkInRequestGenerator.GenerateCheckInRequest(order, destination, menuItems, fenletecKey);
                    Identify(checkInRequest, order);
                    var info = GetLocalInfo(order);
                    // The flag is set before the job is queued, so a later close does not queue a
                    // second check-in.
                    _clientInterface.SetOrderAdditionalData(order.Id, FenletecHelper.GetFieldName(FenletecField.CheckInCreated), bool.TrueString);
                    // The lambda captures the request and info built now, so later changes to the
                    // order do not alter the queued check-in.
                    _requestQueue.AddRequestJob(nameof(IFenletecClient.CreateCheckIn), accountNumber, () => _queueClient.CreateCheckIn(checkInRequest, info));
                }

                // The receipt is sent once per close; ReopenOrder clears this flag, which lets the
                // next close send it again.
                if (!order.GetAdditionalDataValue(FenletecHelper.GetReceiptDetailsProcessedFieldName(), false))
                {
                    QueueReceiptDetails(order, destination, fenletecKey, false);
                    _clientInterface.SetOrderAdditionalData(order.Id, FenletecHelper.GetReceiptDetailsProcessedFieldName(), bool.TrueString);
                }

                // The payment update has no flag and is queued on every close that finds a
                // Fenletec payment.
                QueueUpdatePayment(order);
            }
            catch (LoyaltyException exception)
            {
                // Steps after the one that threw are skipped, while jobs already queued stay
                // queued; the error is both logged and shown.
                _logger?.LogError(exception, $"Fenletec close of order {LoyaltyProviderHelper.GetOrderIds(order)} failed");
                ShowMessage(exception.Message);
            }
        }

        /// <summary>
        /// The receipt sent at close is voided, so the order's next close sends it again.
        /// </summary>
        public void ReopenOrder(Order order)
        {
            // The void uses the stored key rather than EnsureOrderHasFenletecKey, so reopening
            // never makes a new key.
            if (order.GetAdditionalDataValue(FenletecHelper.GetReceiptDetailsProcessedFieldName(), false))
            {
                QueueReceiptDetails(order, GetDestination(order), FenletecHelper.GetOrderAdditionalDataValue<string>(order, FenletecField.FenletecKey), true);
                // The flag is cleared only after the void is queued.
                _clientInterface.ClearOrderAdditionalData(order.Id, FenletecHelper.GetReceiptDetailsProcessedFieldName());
            }
        }

        private void QueueReceiptDetails(Order order, Destination destination, string fenletecKey, bool toVoid)
        {
            // The request is built now and captured by the job, so it reflects the order at queue
            // time.
            var request = _storeReceiptDetailsRequestGenerator.GenerateStoreReceiptDetailsRequest(order, destination, fenletecKey, toVoid);
            var info = GetLocalInfo(order);
            // The job is labelled with the guest and order ids from GetQueueAccountNumber.
            _requestQueue.AddRequestJob(nameof(IFenletecClient.StoreReceiptDetails), GetQueueAccountNumber(order), () => _queueClient.StoreReceiptDetails(request, info));
        }

        /// <summary>
        /// The Fenletec payment the external payment provider (135) took on the order (the payment
        /// holding its reference id) is reported completed, with the single scan code or the
        /// guest's QR code it was paid with.
        /// </summary>
        private void QueueUpdatePayment(Order order)
        {
            var referenceIdField = FenletecHelper.GetFieldName(FenletecField.PaymentReferenceId);
            // The first payment that is not deleted and has the reference id field; payments with
            // null additional data are skipped by the "== true" check.
            var payment = order.Payments.FirstOrDefault(x => !x.Deleted && x.AdditionalData?.Any(y => y.Name == referenceIdField) == true);
            if (payment == null)
            {
                // Without such a payment, nothing is queued.
                return;
            }
            var paymentData = payment.AdditionalData;
            var singleScanCode = paymentData.GetValue(FenletecHelper.GetFieldName(FenletecField.SingleScanCode));
            var request = new UpdatePaymentRequest
            {
                PaymentType = paymentData.GetValue(FenletecHelper.GetFieldName(FenletecField.PaymentType)) ?? singleScanCode?.Split('|')[(int)SingleScanCodeToken.PaymentType],
                Email = paymentData.GetValue(FenletecHelper.GetFieldName(FenletecField.UserEmail)),
                Status = "completed",
            };
            // Exactly one of the single scan code and the user QR code is sent, with the single
            // scan code preferred.
            if (!string.IsNullOrEmpty(singleScanCode))
            {
                request.SingleScanCode = FenletecHelper.GetSingleScanCodeFromAdditionalData(singleScanCode);
            }
            else
            {
                request.UserAsQRCode = paymentData.GetValue(FenletecHelper.GetFieldName(FenletecField.UserAsQRCode));
            }
            var paymentReferenceId = paymentData.GetValue(referenceIdField);
            var info = GetLocalInfo(order);
            _requestQueue.AddRequestJob(nameof(IFenletecClient.UpdatePayment), GetQueueAccountNumber(order), () => _queueClient.UpdatePayment(request, paymentReferenceId, info));
        }

        private void ProcessRedemptions(Order order, List<MenuItem> menuItems, string fenletecKey)
        {
            // ToList takes a snapshot of the discounts, so the loop is unaffected by the
            // additional data it writes.
            foreach (var discount in order.GetActiveDiscounts().ToList())
            {
                var data = GetRedemptionData(order, discount.Id);
                // Discounts without redemption data are not Fenletec redemptions. Those already
                // redeemed are skipped, so a second close does not redeem them twice.
                if (data == null || data.IsRedeemed)
                {
                    continue;
                }

                // These fields match the ones sent at validation (Redeem), with ProcessRedemption
                // set and the order's key added.
                var request = new CreateRedemptionRequest
                {
                    DiscountType = GetWireDiscountType(data.DiscountType),
                    MenuItems = menuItems,
                    Payable = order.Total,
                    ProcessRedemption = true,
                    FenletecKey = fenletecKey,
                    ReceiptAmount = order.SubTotal,
                    ReceiptTimestamp = FenletecRequest.FormatReceiptTimestamp(order.OpenTime),
                    SubtotalAmount = order.SubTotal,
                    TransactionNumber = order.Id.ToString(),
                };
                // Card completion needs no extra field, so it has no case here.
                switch (data.DiscountType)
                {
                    case DiscountTypeEnum.RedemptionCode:
                        request.RedemptionCode = data.RedemptionInfo;
                        break;
                    case DiscountTypeEnum.Reward:
                        request.RewardId = data.RedemptionInfo;
                        break;
                    case DiscountTypeEnum.Redeemable:
                        request.RedeemableId = data.RedemptionInfo;
                        break;
                    case DiscountTypeEnum.DiscountAmount:
                        // Parses the invariant string written in RedeemRewards; for example, "5.5"
                        // becomes 5.5.
                        request.RedeemedPoints = decimal.Parse(data.RedemptionInfo, CultureInfo.InvariantCulture);
                        break;
                }
                Identify(request, order);

                var response = _fenletecClient.CreateRedemption(request, GetLocalInfo(order));
                // The data is marked redeemed and stored with the response's redemption id, which
                // is null when there is no response.
                data.IsRedeemed = true;
                data.RedemptionID = response?.RedemptionId;
                SetRedemptionData(order, discount.Id, data);
                // Code redemptions also get two entries keyed by the code itself; VoidRewards
                // clears them when the redemption is voided.
                if (data.DiscountType == DiscountTypeEnum.RedemptionCode)
                {
                    _clientInterface.SetOrderAdditionalData(order.Id, FenletecHelper.GetRedemptionCodeRedeemedFieldName(data.RedemptionInfo), bool.TrueString);
                    _clientInterface.SetOrderAdditionalData(order.Id, FenletecHelper.GetRedemptionCodeRedemptionIdFieldName(data.RedemptionInfo), data.RedemptionID);
                }
            }
        }

        /// <summary>
        /// Maps the stored enum to the string the service expects; Reward and any unlisted value
        /// map to Reward.
        /// </summary>
        private static string GetWireDiscountType(DiscountTypeEnum discountType)
        {
            switch (discountType)
            {
                case DiscountTypeEnum.CardCompletion:
                    return DiscountType.CardCompletion;
                case DiscountTypeEnum.DiscountAmount:
                    return DiscountType.DiscountAmount;
                case DiscountTypeEnum.RedemptionCode:
                    return DiscountType.RedemptionCode;
                case DiscountTypeEnum.Redeemable:
                    return DiscountType.Redeemable;
                default:
                    return DiscountType.Reward;
            }
        }

        /// <summary>
        /// The redemptions of the removed Fenletec discounts are voided with the service (those
        /// already redeemed) and dropped from the order; a void the service refuses throws, which
        /// keeps the discounts.
        /// </summary>
        public void VoidRewards(Order order, IEnumerable<int> orderDiscountIds)
        {
            // Takes a snapshot of the ids so that a caller's lazily built sequence is enumerated
            // only once.
            foreach (var orderDiscountId in orderDiscountIds.ToList())
            {
                var data = GetRedemptionData(order, orderDiscountId);
                // Ids without redemption data are not Fenletec discounts and are left untouched.
                if (data == null)
                {
                    continue;
                }
                // Redemptions not yet redeemed exist only on the order, so only their stored data
                // is dropped.
                if (data.IsRedeemed)
                {
                    var request = new VoidRedemptionRequest { RedemptionId = data.RedemptionID };
                    if (data.DiscountType == DiscountTypeEnum.RedemptionCode)
                    {
                        // Code redemptions also send the code along with the redemption id.
                        request.RedemptionCode = data.RedemptionInfo;
                    }
                    Identify(request, order);
                    _fenletecClient.VoidRedemption(request, GetLocalInfo(order));
                    if (data.DiscountType == DiscountTypeEnum.RedemptionCode)
                    {
                        _clientInterface.ClearOrderAdditionalData(order.Id, FenletecHelper.GetRedemptionCodeRedeemedFieldName(data.RedemptionInfo));
                        _clientInterface.ClearOrderAdditionalData(order.Id, FenletecHelper.GetRedemptionCodeRedemptionIdFieldName(data.RedemptionInfo));
                    }
                }
                // The stored data is removed only after any void succeeds. Ids handled earlier in
                // the loop stay cleared even if a later void throws.
                _clientInterface.ClearOrderAdditionalData(order.Id, GetRedemptionDataFieldName(orderDiscountId));
            }
        }

        /// <summary>
        /// The guest's Fenletec discounts go with the guest.
        /// </summary>
        public void RemoveCustomerFromOrder(Order order)
        {
            try
            {
                // Only discounts that carry Fenletec redemption data are collected.
                var discountIds = order.GetActiveDiscounts().Where(x => GetRedemptionData(order, x.Id) != null).Select(x => x.Id).ToList();
                if (discountIds.Count > 0)
                {
                    // The voids run first; if one throws, no discount is removed and the guest
                    // title stays.
                    VoidRewards(order, discountIds);
                    _clientInterface.RemoveDiscounts(order.Id, new IdList(discountIds));
                }
                _clientInterface.ClearOrderAdditionalData(order.Id, FenletecHelper.GetFieldName(FenletecField.CustomerTitle));
            }
            catch (LoyaltyException exception)
            {
                ShowMessage(exception.Message);
            }
        }

        /// <summary>
        /// The loyalty block of the receipt: the redemption codes redeemed, then (when the location
        /// prints barcodes and the destination does not suppress them) the location's header, the
        /// order's barcode and the trailers, framed by asterisk lines; empty when there is nothing.
        /// </summary>
        public PrintJob GetReceiptSummary(Order order)
        {
            var printJob = new PrintJob();
            try
            {
                // This makes sure the key and barcode exist before the barcode is read, and may
                // refresh the configuration read below.
                EnsureOrderHasFenletecKey(order);

                var redeemedCodes = FenletecHelper.GetRedeemedCodes(order);
                if (redeemedCodes.Count > 0)
                {
                    printJob.AddLine(string.Format(Properties.Resources.Receipt_RedemptionCodes, string.Join(", ", redeemedCodes)));
                }

                var barcode = FenletecHelper.GetOrderAdditionalDataValue<string>(order, FenletecField.Barcode);
                // The "!= true" check means a missing destination does not suppress the barcode.
                if (_configuration.PrintBarcodes && GetDestination(order)?.SuppressBarcode != true && !string.IsNullOrEmpty(barcode))
                {
                    printJob.AddNewLine();
                    if (!string.IsNullOrEmpty(_configuration.Header))
                    {
                        printJob.AddLine(_configuration.Header);
                        printJob.AddNewLine();
                    }
                    printJob.Center = true;
                    // Centering is turned on only around the barcode and turned off again so the
                    // trailers print normally.
                    printJob.AddBarCode(barcode, Syrator.Hardware.BarcodeSymbology.Code128CharSetAuto);
                    printJob.Center = false;
                    if (_configuration.Trailers.Count > 0)
                    {
                        printJob.AddNewLine();
                        printJob.AddLines(_configuration.Trailers);
                    }
                }

                // The frame is added only when there is content: the opening lines are inserted at
                // index 0 and the closing lines are appended.
                if (printJob.Items.Count > 0)
                {
                    printJob.Items.InsertRange(0, new PrintJob.PrintJobItemBase[] { new PrintJob.LineFeed(), new PrintJob.FilledLine('*'), new PrintJob.CenteredLine(Properties.Resources.Receipt_LoyaltySummary), new PrintJob.LineFeed() });
                    printJob.Items.AddRange(new PrintJob.PrintJobItemBase[] { new PrintJob.LineFeed(), new PrintJob.FilledLine('*') });
                }
            }
            catch (LoyaltyException exception)
            {
                // Errors are only logged here, with no message shown, and whatever lines were
                // already added are returned.
                _logger?.LogError(exception, $"Fenletec receipt summary of order {LoyaltyProviderHelper.GetOrderIds(order)} failed");
            }
            return printJob;
        }

        /// <summary>
        /// The order's Fenletec key (made once, from the location's short key, with the barcode
        /// that is the key and its GTIN check digit); the configuration is read first when it has
        /// expired. Empty when the configuration can't be read.
        /// </summary>
        private string EnsureOrderHasFenletecKey(Order order)
        {
            // The key is made at most once per order; once it is stored, the configuration is not
            // checked again here.
            var fenletecKey = FenletecHelper.GetOrderAdditionalDataValue<string>(order, FenletecField.FenletecKey);
            if (string.IsNullOrEmpty(fenletecKey))
            {
                try
                {
                    _configurationVerifier.EnsureConfigurationIsCurrent(order);
                }
                catch (LoyaltyException exception)
                {
                    // Without the location's short key no key is made; the order's requests go
                    // without one, and the next receipt or close tries again.
                    _logger?.LogError(exception, $"Fenletec configuration for order {LoyaltyProviderHelper.GetOrderIds(order)} unavailable");
                    return string.Empty;
                }
                // The key is derived from the location's short key and the order id, so it depends
                // only on those two values.
                fenletecKey = FenletecKeyGenerator.GenerateKey(_configuration.ShortKey, order.Id).ToString();
                _clientInterface.SetOrderAdditionalData(order.Id, FenletecHelper.GetFieldName(FenletecField.FenletecKey), fenletecKey);
                // The barcode is the key followed by one GTIN check digit computed over the key.
                _clientInterface.SetOrderAdditionalData(order.Id, FenletecHelper.GetFieldName(FenletecField.Barcode), fenletecKey + Pos.Windows.Utilities.BarcodeHelper.GetGtinCheckDigit(fenletecKey));
            }
            return fenletecKey;
        }

        /// <summary>
        /// The payment of the order's balance and tip under the order's key.
        /// </summary>
        public PostPaymentRequest CreatePostPaymentRequest(Order order, string paymentType, string qrCode, decimal tipAmount)
        {
            // The country defaults to "US" when any part of the settings path is null; only "CA"
            // gives CAD, and every other country gives USD.
            var country = _clientInterface.Settings?.Options?.Location?.Country ?? "US";
            return _paymentRequestGenerator.GeneratePaymentRequest(order, GetDestination(order), MenuItemHelper.GetMenuItems(order, _clientInterface.Settings),
                FenletecHelper.GetOrderAdditionalDataValue<string>(order, FenletecField.FenletecKey), qrCode, paymentType, tipAmount,
                country == "CA" ? "CAD" : "USD", _clientInterface.CurrentEmployee);
        }

        /// <summary>
        /// Fills what a request names through its identification interfaces: the location key, the
        /// order's guest (by the way the guest was looked up) and the current employee.
        /// </summary>
        private void Identify(object request, Order order)
        {
            // The checks are independent, so a request implementing several interfaces gets every
            // matching field.
            if (request is ILocationKey locationKey)
            {
                locationKey.LocationKey = _settings.LocationKey;
            }
            // The employee is filled only when the current employee is an Employee instance.
            if (request is IEmployeeIdentification employeeIdentification && _clientInterface.CurrentEmployee is Employee employee)
            {
                employeeIdentification.EmployeeId = employee.Id;
                employeeIdentification.EmployeeName = employee.FullName;
            }
            var user = FenletecHelper.GetUserLookupTuple(order.CustomerAccountNumber);
            // Without a decodable guest, only the location and employee fields are set.
            if (user == null)
            {
                return;
            }
            if (request is IUserIdentification userIdentification)
            {
                // Only these four modes fill a user field; the single-scan modes are handled below
                // or not at all.
                switch (user.Mode)
                {
                    case UserLookupMode.CardNumber:
                        userIdentification.CardNumber = user.Text;
                        break;
                    case UserLookupMode.EmailAddress:
                        userIdentification.EmailAddress = user.Text;
                        break;
                    case UserLookupMode.PhoneNumber:
                        userIdentification.PhoneNumber = user.Text;
                        break;
                    case UserLookupMode.QRCode:
                        userIdentification.QRCode = user.Text;
                        break;
                }
            }
            // Only the single scan token mode fills this field; single scan payment tokens and
            // codes leave it unset.
            if (request is ISingleScanFlowIdentification singleScan && user.Mode == UserLookupMode.SingleScanToken)
            {
                singleScan.SingleScanToken = user.Text;
            }
        }

        private static string GetRedemptionDataFieldName(int orderDiscountId)
        {
            // The field name combines the discount id and the type name, so each discount has its
            // own entry.
            return FenletecHelper.GetRedemptionDataFieldName(orderDiscountId.ToString(), nameof(FenletecRedemptionData));
        }

        private static FenletecRedemptionData GetRedemptionData(Order order, int orderDiscountId)
        {
            // Missing or unparseable data gives null, which callers read as "not a Fenletec
            // discount".
            return FenletecRedemptionData.TryParse(order.GetAdditionalDataValue(GetRedemptionDataFieldName(orderDiscountId)), out var data) ? data : null;
        }

        private void SetRedemptionData(Order order, int orderDiscountId, FenletecRedemptionData data)
        {
            // The data is stored as JSON and overwrites any earlier entry for the same discount.
            _clientInterface.SetOrderAdditionalData(order.Id, GetRedemptionDataFieldName(orderDiscountId), JsonConvert.SerializeObject(data));
        }

        /// <summary>
        /// The queue's jobs are told apart by the guest's account number and the order, with a
        /// fixed prefix for orders without a guest.
        /// </summary>
        private static string GetQueueAccountNumber(Order order)
        {
            // An empty or whitespace account number counts as no guest, so the key becomes
            // "ANONYMOUS_USER " followed by the order ids.
            var account = string.IsNullOrWhiteSpace(order.CustomerAccountNumber) ? "ANONYMOUS_USER" : order.CustomerAccountNumber;
            return account + " " + LoyaltyProviderHelper.GetOrderIds(order);
        }

        private Destination GetDestination(Order order)
        {
            // Returns null when the settings or their destination list are absent.
            return _clientInterface.Settings?.Destinations?.GetById(order.DestinationId);
        }

        private static LocalRequestInfo GetLocalInfo(Order order)
        {
            // A new info object is created on each call, carrying the order's ids.
            return new LocalRequestInfo(LoyaltyProviderHelper.GetOrderIds(order));
        }

        private static void ShowMessage(string message)
        {
            PosClientMessageBox.Show(message);
        }
    }
}
