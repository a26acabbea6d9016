using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.Loyalty.Core;
using Pos.Loyalty.Fenletec.Client;
using Pos.Loyalty.Fenletec.Entity;
using Pos.Loyalty.Fenletec.Helpers;
using Pos.Loyalty.Fenletec.Response;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;

namespace Pos.Loyalty.Fenletec
{
    /// <summary>
    /// The Fenletec account and payment side that the external payment provider (135) creates:
    /// the client built from the location's Fenletec settings, the guest lookup that assigns the
    /// guest to the order, and the payment request for the order's balance.
    /// </summary>
    public class FenletecLoyaltyProvider : IFenletecPaymentProvider
    {
        private const int DefaultTimeoutSeconds = 30;

        private readonly IClientInterface _clientInterface;

        private readonly IFenletecClient _fenletecClient;

        public IFenletecClient FenletecClient => _fenletecClient;

        public FenletecLoyaltyProvider(LoyaltyConstructorParameters loyaltyConstructorArguments)
            : this(loyaltyConstructorArguments.ClientInterface, CreateClient(loyaltyConstructorArguments))
        {
        }

        public FenletecLoyaltyProvider(IClientInterface clientInterface, IFenletecClient fenletecClient)
        {
            _clientInterface = clientInterface;
            _fenletecClient = fenletecClient;
        }

        private static IFenletecClient CreateClient(LoyaltyConstructorParameters loyaltyConstructorArguments)
        {
            var settings = loyaltyConstructorArguments.IntegrationSettingsFactory.GetLoyaltySettings<FenletecSettings>(loyaltyConstructorArguments.ClientInterface.Settings);
            return FenletecClientFactory.CreateInteractiveFenletecClient(settings.BaseUrl1, settings.BaseUrl2, settings.LocationKey,
                loyaltyConstructorArguments.LoggerFactory.CreateLogger<FenletecClient>(), settings.Timeout ?? DefaultTimeoutSeconds);
        }

        /// <summary>
        /// Looks the guest up by the scanned code (or the account, e-mail or phone given) and
        /// assigns the guest to the order. A single scan code also leaves its payment values on the
        /// order, in the order of SingleScanCodeToken, for the payment that follows.
        /// </summary>
        public bool LookupCustomer(Order order, LoyaltyAccountInfo accountInfo, bool showMessage = true)
        {
            var userLookupTuple = GetUserLookupTuple(accountInfo);
            var user = _fenletecClient.LookupUser(userLookupTuple.Text, userLookupTuple.Mode, new LocalRequestInfo(LoyaltyProviderHelper.GetOrderIds(order)));
            if (user == null)
            {
                throw new FenletecLoyaltyException(Properties.Resources.LoyaltyAccountNotFound);
            }

            if (user is SingleScanCodeUserInfoResponse singleScanUser)
            {
                var values = string.Join("|", singleScanUser.PaymentMode, userLookupTuple.Text, singleScanUser.SelectedTipAmount ?? "0",
                    singleScanUser.Email, singleScanUser.SelectedCardNumber ?? singleScanUser.SelectedGiftCardNumber);
                _clientInterface.SetOrderAdditionalData(order.Id, FenletecHelper.GetFieldName(FenletecField.SingleScanCode), values);
                order.SetAdditionalDataValue(FenletecHelper.GetFieldName(FenletecField.SingleScanCode), values);
            }

            _clientInterface.AssignCustomer(order.Id, FenletecHelper.GetCustomerAccountNumber(userLookupTuple), CustomerIdentificationMethod.AccountNumber);
            _clientInterface.SetOrderAdditionalData(order.Id, FenletecHelper.GetFieldName(FenletecField.CustomerTitle), user.UserTitle);
            return true;
        }

        private static UserLookupTuple GetUserLookupTuple(LoyaltyAccountInfo accountInfo)
        {
            if (!string.IsNullOrEmpty(accountInfo.QRCodeData))
            {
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
            return new UserLookupTuple(UserLookupMode.CardNumber, accountInfo.AccountNumber);
        }

        /// <summary>
        /// The payment of the order's balance and tip; a single scan code is sent as such, a wallet
        /// code as the native QR code, any other code as the user's QR code.
        /// </summary>
        public PostPaymentRequest CreatePostPaymentRequest(Order order, string paymentType, string qrCode, decimal tipAmount)
        {
            var employee = _clientInterface.CurrentEmployee;
            var country = _clientInterface.Settings?.Options?.Location?.Country ?? "US";
            var request = new PostPaymentRequest
            {
                PaymentType = paymentType,
                Payable = order.Balance + tipAmount,
                Amount = order.Balance + tipAmount,
                SubtotalAmount = order.SubTotal,
                CurrencyCode = country == "CA" ? "CAD" : "USD",
                PosVersion = (System.Reflection.Assembly.GetEntryAssembly() ?? GetType().Assembly).GetName().Version.ToString(),
                EmployeeId = employee?.Id.ToString(),
                EmployeeName = employee?.FullName,
                ReceiptDateTime = order.OpenTime.ToUniversalTime().ToString("O"),
                FenletecKey = FenletecHelper.GetOrderAdditionalDataValue<string>(order, FenletecField.FenletecKey),
                TransactionNumber = $"{order.Id}-{DateTime.UtcNow.Ticks}",
            };
            var qrCodeType = FenletecQRCodeHelper.GetQRCodeType(qrCode);
            if (qrCodeType == QRCodeType.SingleScanCode)
            {
                request.SingleScanCode = qrCode;
            }
            else if (Enum.TryParse(paymentType, out FenletecPaymentType nativeType) && nativeType != FenletecPaymentType.PaypalBA)
            {
                request.QrCodeNative = qrCode;
            }
            else
            {
                request.UserAsQRCode = qrCode;
            }
            return request;
        }
    }
}
