using Syrator.Credit;
using Syrator.Credit.Core;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.Core.Interfaces;
using Syrator.Hardware.PaymentDevice.Core.Structures.Enums;
using Syrator.Hardware.PaymentDevice.BraraVo.Models;
using Syrator.Hardware.PaymentDevice.BraraVo.Properties;
using Syrator.Integration.Settings;
using NameValuePairs = Syrator.NameValuePairs;

using Syrator.Services;
using Payment.Common;

using Payment.Common.Services.NonCashAdjustment;

using Pos.Ordering;
using Pos.Settings;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    public partial class BraraVoPaymentDeviceClient : PaymentDeviceClient, IGiftCardPaymentDeviceClient, IAppleVASPaymentDevice, INonCashAdjustmentSettings, IRefundWithoutCardPaymentDevice, IPreAuthorizationSupportedDevice
    {
        public IIntegrationSettingsFactory _integrationSettingsFactory;
        private BraraVoPaymentDeviceSettings _braraVoPaymentDeviceModel;

        /// <summary>
        /// Property for Apple Pay enabled
        /// </summary>
        public bool IsAppleVASEnabled { get; set; }

        /// <summary>
        /// Property for Voucher Application enabled
        /// </summary>
        public bool IsNonCashAdjustmentEnabled { get; set; }

        public bool IsRefundWithoutCardSupported { get; set; }

        private const int RECEIPT_WIDTH = 40;

        private const string OFFLINE_SALE_STORED = "OFFLINE SALE STORED";
        private const string OFFLINE_REFUND_STORED = "OFFLINE REFUND STORED";

        private const string PostAuthTransactionType = "05";
        private const string PreAuthTransactionType = "04";
        private const string IsRefundWithoutCardEnabled = "IsRefundWithoutCardEnabled";

        /// <summary>
        /// Initializes a new instance of the <see cref="BraraVoPaymentDeviceClient"/> class.
        /// </summary>
        /// <param name="clientInterface">The client interface.</param>
        /// <param name="locationSettings">The location settings.</param>
        /// <param name="integrationSettingsFactory">Integration Settings</param>
        /// <exception cref="System.ArgumentNullException">integrationSettingsFactory</exception>
        public BraraVoPaymentDeviceClient(IClientInterface clientInterface, ILocationSettings locationSettings, IOrderingPrintService orderingPrintService, IIntegrationSettingsFactory integrationSettingsFactory) : base(clientInterface, locationSettings, orderingPrintService)
        {
            _integrationSettingsFactory = integrationSettingsFactory ?? throw new ArgumentNullException(nameof(integrationSettingsFactory));
            _braraVoPaymentDeviceModel = _integrationSettingsFactory.GetPaymentDeviceSettings<BraraVoPaymentDeviceSettings>(locationSettings, clientInterface.CurrentTerminalId);
            IsAppleVASEnabled = _braraVoPaymentDeviceModel?.IsAppleVASEnabled ?? false;
            IsNonCashAdjustmentEnabled = _braraVoPaymentDeviceModel?.IsNonCashAdjustmentEnabled ?? false;
            // A missing or unparsable config value leaves enabled false, so refund without card
            // stays off by default.
            _ = bool.TryParse(BraraVoConfig.Instance.GetValue(IsRefundWithoutCardEnabled), out bool enabled);
            // When the location has no country, it is treated as "US". The comparison is ordinal
            // and case-sensitive, so "us" does not enable the feature.
            var country = Settings?.Options?.Location?.Country ?? "US";
            IsRefundWithoutCardSupported = enabled && country.Equals("US");
        }

        public BraraVoPaymentDeviceClient(IClientInterface clientInterface, ILocationSettings locationSettings, IOrderingPrintService orderingPrintService) : this(clientInterface, locationSettings, orderingPrintService, Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(errorIfNotExists: true))
        {

        }

        /// <summary>
        /// Update the check or credit card tip suggestion to the provided amount.
        /// Note: this method is only supported by some devices.
        /// </summary>
        /// <param name="request">Items that are needed to handle a Adjust request</param>
        /// <returns>
        ///   <para>On success, <see cref="PaymentDeviceAdjustResult.ResultCode"/> will equal <see cref="PaymentDeviceResultCode.Success"/>
        ///         and <see cref="PaymentDeviceAdjustResult.Amount"/> and <see cref="PaymentDeviceAdjustResult.TipAmount"/> will be non-null.</para>
        ///   <para>On failure, <see cref="PaymentDeviceAdjustResult.ResultCode"/> will equal <see cref="PaymentDeviceResultCode.Failed"/>, or <see cref="PaymentDeviceResultCode.TimedOut"/>.</para>
        ///   <para>Result Messages will likely contain technical information and may not be suitable
        ///         to present to the user. The POS should combine the failure message with
        ///         its own localized message when informing its user.</para>
        /// </returns>
        /// <exception cref="PaymentDeviceException">If the request could not be completed. For example, a connection error,
        ///         protocol error, or invalid data error, etc.</exception>
        public override PaymentDeviceAdjustResult Adjust(PaymentDeviceAdjustRequest request)
        {
            Guard.ArgumentNotNull(request, nameof(request));
            Guard.ArgumentNotNull(request.AdditionalData, nameof(request.AdditionalData));
            Guard.ArgumentNotNull(request.PaymentDevice, nameof(request.PaymentDevice));
            var terminalId = ClientInterface.CurrentTerminalId.ToString();
            var referenceNumber = GetValue(request.AdditionalData, PaymentDeviceField.CheckNumber);
            var originalTicketNumber = GetValue(request.AdditionalData, PaymentDeviceField.PaymentProviderTransactionId);
            var transactionId = GetValue(request.AdditionalData, PaymentDeviceField.SplunkKeyTransactionId);
            var orderId = PaymentDevicePacker.GetOrderId(request.AdditionalData);
            var amount = request.Amount;

            // The device needs both the original ticket number and the transaction id to find the
            // payment, so the request is rejected before anything is sent to the device.
            if (string.IsNullOrWhiteSpace(transactionId) || string.IsNullOrWhiteSpace(originalTicketNumber))
            {
                return new PaymentDeviceAdjustResult(PaymentDeviceResultCode.Failed, Properties.Resources.UnableToAdjustTipAmount);
            }

            var device = ((BraraVoPaymentDevice)request.PaymentDevice);

            var adjustRequest = new BraraVoAdjustTipRequest
            {
                POSID = terminalId,
                CCTID = terminalId,
                APPID = "1",
                TransAmountDetails_TransactionTotal = request.Amount + request.TipAmount,
                ReferenceNumber = referenceNumber,
                TransAmountDetails_TipAmount = request.TipAmount,
                OrigGaldeNoTicketNum = originalTicketNumber,
                OrigTransactionIdentifier = transactionId,
            };

            var response = device.Adjust(adjustRequest);

            // The receipt is printed before the response code is checked, so failed adjusts also
            // produce a receipt.
            PrintReceipt(
                "ADJUST",
                adjustRequest,
                response,
                orderId,
                0.00m
            );

            // A null response also takes this branch, since null != "00000", and then
            // response.ResponseText throws a NullReferenceException.
            if (response?.ResponseCode != "00000")
            {
                return new PaymentDeviceAdjustResult(PaymentDeviceResultCode.Failed, response.ResponseText);
            }

            // An approved response is still treated as a failure when the tip amount is missing or
            // is not a number, so the caller never gets a success result without a confirmed tip.
            if (!decimal.TryParse(response?.TransDetailsData?.TransDetailData?.TipAmount, out var tipAmount))
            {
                return new PaymentDeviceAdjustResult(PaymentDeviceResultCode.Failed, Properties.Resources.CannotAdjustPayment);
            }

            // A missing or unparsable approved amount leaves approvedAmount at 0 rather than
            // failing the adjust.
            decimal.TryParse(response.TransDetailsData?.TransDetailData?.TotalApprovedAmount, out var approvedAmount);
            // This line assumes TransDetailData is non-null; the TryParse above only guarantees
            // that when the tip was present.
            GetCardType(response.TransDetailsData.TransDetailData.CardType, out _, out _, out _);
            var extensionData = new NameValuePairs();
            SetAdditionalDataForCreditCard(extensionData, response, adjustRequest.ReferenceNumber);

            PaymentDeviceResultCode resultCode = PaymentDeviceResultCode.Success;

            if (response.ResponseCode != "00000")
            {
                resultCode = PaymentDeviceResultCode.Failed;
                return new PaymentDeviceAdjustResult(resultCode, response.ResponseText, extensionData);
            }

            return new PaymentDeviceAdjustResult(resultCode, amount, referenceNumber, approvedAmount, extensionData);
        }

        private string GetCardEntryMethod(string cardEntryMode, string countryCode)
        {
            if (string.IsNullOrWhiteSpace(cardEntryMode))
            {
                return "";
            }
            // T- NFC Entry , I –Insert-ICC, K-Key entry,  F- Fallback, M- Mobile , C - Clientele KI /check, P - processor card token, R – Referred Transaction Record, B – Barcode scan
            var entryMethod = cardEntryMode.ToUpperInvariant();
            switch (entryMethod)
            {
                case "S":
                    return "Swipe Card";
                case "T":
                    return "NFC Entry";
                case "I":
                    // Inserted chip cards are labelled in full only for US; every other country
                    // gets the single letter "C", which is the same code the device uses for
                    // Clientele KI/Check.
                    if (countryCode == "US")
                    {
                        return "Insert - ICC";
                    }
                    else
                    {
                        return "C";
                    }

                case "B":
                    return "Barcode scan";

                case "K":
                    return "Keyed/Manual Card Entry";

                case "F":
                    return "Fallback";

                case "M":
                    return "Mobile";

                case "C":
                    return "Clientele KI/Check";

                case "P":
                    return "Processor Card Token";

                case "R":
                    return "Referred transaction Record";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Get the customer's Phone number.
        /// </summary>
        /// <param name="request">Items that are needed to handle a Get Customer Phone number request</param>
        /// <returns>On success, <see cref="PaymentDeviceGetCustomerPhoneNumberResult.ResultCode"></see> will equal <see cref="PaymentDeviceResultCode.Success"/>
        /// and <see cref="PaymentDeviceGetCustomerPhoneNumberResult.PhoneNumber"/> will be non-null.
        /// On failure, <see cref="PaymentDeviceGetCustomerPhoneNumberResult.ResultCode"/> will equal <see cref="PaymentDeviceResultCode.Failed"/>, or <see cref="PaymentDeviceResultCode.TimedOut"/>.</returns>
        /// <exception cref="PaymentDeviceException">If the request could not be completed. For example, a connection error,
        /// protocol error, or invalid data error, etc.</exception>
        public override PaymentDeviceGetCustomerPhoneNumberResult GetCustomerPhoneNumber(PaymentDeviceGetCustomerPhoneNumberRequest request)
        {
            Guard.ArgumentNotNull(request, nameof(request));
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            var braraVoPaymentDevice = ((BraraVoPaymentDevice)request.PaymentDevice);
            var transInputRequest = new BraraVoGetUserInputRequest
            {
                POSID = ClientInterface.CurrentTerminalId.ToString(),
                CCTID = ClientInterface.CurrentTerminalId.ToString(),
                APPID = "1",
                Type = 3,
                ADSDKSpecVer = "6.12.8",
                ButtonText1 = Syrator.Hardware.PaymentDevice.BraraVo.Resources.Messages.ButtonOkText,
                ButtonText2 = Syrator.Hardware.PaymentDevice.BraraVo.Resources.Messages.ButtonCancelText,
                ButtonText3 = "",
                HeaderText = Syrator.Hardware.PaymentDevice.BraraVo.Resources.Messages.CustomerPhoneNumberHeaderText,
                MessageLine1 = Syrator.Hardware.PaymentDevice.BraraVo.Resources.Messages.CustomerPhoneNumberMessageText,
                MessageLine2 = "",
                ScreenTimeOut = Constants.DefaultConstants.DefaultScreenTimeout,
                SessionId = 1,
                MinInputLimit = 10,
                MaxInputLimit = 10
            };
            var response = braraVoPaymentDevice.GetUserInput(transInputRequest);

            var resultCode = PaymentDeviceResultCode.Success;
            if (response.ResponseCode != "00000")
            {
                var additionalData = new NameValuePairs();
                SetAdditionalDataForInputResponse(additionalData, response);
                resultCode = PaymentDeviceResultCode.Failed;
                var message = GetFailureMessage(response);
                return new PaymentDeviceGetCustomerPhoneNumberResult(resultCode, message, additionalData);
            }

            return new PaymentDeviceGetCustomerPhoneNumberResult(resultCode, response.InputData);
        }

        private Dictionary<string, string> GetEMVValues(string emvData)
        {
            // Every expected key is preset to an empty string so that receipt code can index any
            // of them without a missing-key exception, even when the device omits a tag.
            var details = new Dictionary<string, string>
            {
                ["AID"] = "",
                ["TVR"] = "",
                ["TSI"] = "",
                ["IAD"] = "",
                ["ARC"] = "",
                ["ACI"] = "",
                ["ISO"] = "",
                ["APP LABEL"] = "",
                ["RESPDATE"] = "",
                ["RESPTIME"] = "",
            };

            if (string.IsNullOrWhiteSpace(emvData))
            {
                // response date and time are crazy, we're going to set it here.
                details["RESPDATE"] = DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                details["RESPTIME"] = DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture);

                return details;
            }

            // Entries are separated by the literal text "[FS]" and empty entries are dropped, so
            // leading, trailing or doubled separators do no harm.
            var pairs = emvData.Split(new[] { "[FS]" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var pair in pairs)
            {
                var keyVal = pair.Split(new[] { "~" }, StringSplitOptions.None);
                // Each pair must contain a '~', otherwise keyVal[1] throws
                // IndexOutOfRangeException. A key that repeats overwrites the earlier value, and
                // unknown keys are added alongside the preset ones.
                details[keyVal[0].ToUpperInvariant()] = keyVal[1];
            }

            // response date and time are crazy, lets do some string cleanup
            var rawDate = details["RESPDATE"];
            var rawTime = details["RESPTIME"];
            // The date is reformatted only when it is exactly 8 digits and the time exactly 6, for
            // example "01312024" becomes "01/31/2024" and "134501" becomes "13:45:01". Other
            // lengths are kept as the device sent them.
            if (rawDate.Length == 8 && rawTime.Length == 6)
            {
                details["RESPDATE"] = rawDate.Substring(0, 2) + "/" + rawDate.Substring(2, 2) + "/" + rawDate.Substring(4, 4);
                details["RESPTIME"] = rawTime.Substring(0, 2) + ":" + rawTime.Substring(2, 2) + ":" + rawTime.Substring(4, 2);
            }

            return details;
        }

        private string GetFailureMessage(BraraVoTransResponse response)
        {
            //Timeout occurred waiting for the customer to process the transaction (as defined in field 3.2.92).
            if (string.Equals(response.ResponseCode, "40003", StringComparison.OrdinalIgnoreCase))
            {
                return Properties.Resources.ResponseTimeout;
            }

            //The transaction was cancelled by the operator.
            if (string.Equals(response.ResponseCode, "30001", StringComparison.OrdinalIgnoreCase))
            {
                return Properties.Resources.TransactionCancelled;
            }
            return response.ResponseText;
        }

        private string GetFailureMessage(BraraVoGetUserInputResponse response)
        {
            //Timeout occurred waiting for the customer to process the transaction (as defined in field 3.2.92).
            if (string.Equals(response.ResponseCode, "40003", StringComparison.OrdinalIgnoreCase))
            {
                return Syrator.Hardware.PaymentDevice.BraraVo.Resources.Messages.LoyaltyAccountLookupTimeout;
            }

            //The transaction was cancelled by the operator.
            if (string.Equals(response.ResponseCode, "30001", StringComparison.OrdinalIgnoreCase))
            {
                return Syrator.Hardware.PaymentDevice.BraraVo.Resources.Messages.LoyaltyAccountLookupCancelled;
            }
            return response.ResponseText;
        }

        private string GetFailureMessage(BraraVoGetCardBINResponse response)
        {
            //Timeout occurred waiting for the customer to process the transaction (as defined in field 3.2.92).
            if (string.Equals(response.ResponseCode, "40003", StringComparison.OrdinalIgnoreCase))
            {
                return Properties.Resources.ResponseTimeout;
            }

            //The transaction was cancelled by the operator.
            if (string.Equals(response.ResponseCode, "30001", StringComparison.OrdinalIgnoreCase))
            {
                return Properties.Resources.TransactionCancelled;
            }
            return response.ResponseText;
        }

        /// <summary>
        /// Get the customer's loyalty info.
        /// </summary>
        /// <param name="request">Items that are needed to handle Get loyalty token request</param>
        /// <returns>On success, <see cref="PaymentDeviceGetLoyaltyPaymentTokenResult.ResultCode"/> will equal <see cref="PaymentDeviceResultCode.Success"/>
        /// and <see cref="PaymentDeviceGetLoyaltyPaymentTokenResult.LoyaltyToken"/> or <see cref="PaymentDeviceGetLoyaltyPaymentTokenResult.LoyaltyPass"/> will be non-null.
        /// On failure, <see cref="PaymentDeviceGetLoyaltyPaymentTokenResult.ResultCode"/> will equal <see cref="PaymentDeviceResultCode.Failed"/>, or <see cref="PaymentDeviceResultCode.TimedOut"/>.</returns>
        /// <exception cref="PaymentDeviceException">If the request could not be completed. For example, a connection error,
        /// protocol error, or invalid data error, etc.</exception>
        public PaymentDeviceGetLoyaltyPaymentTokenResult GetLoyaltyPaymentTokenData(PaymentDeviceGetLoyaltyPaymentTokenRequest request)
        {
            Guard.ArgumentNotNull(request, nameof(request));
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            var braraVoPaymentDevice = ((BraraVoPaymentDevice)request.PaymentDevice);
            var transInputRequest = new BraraVoGetCardBINRequest
            {
                POSID = ClientInterface.CurrentTerminalId.ToString(),
                CCTID = ClientInterface.CurrentTerminalId.ToString(),
                APPID = "1",
                ADSDKSpecVer = "6.12.8",
                HeaderMessage = Syrator.Hardware.PaymentDevice.BraraVo.Resources.Messages.PhoneTapWithLoyaltyPass,
                LookUpFlag = Constants.BraraVoLookUpFlags.VASAndPayment,
                EntrySource = "",
                CardNumber = "",
                KI = "",
                KIType = "",
                CashBackFlag = "",
                TransactionType = "",
                TenderAmount = EnsureTwoDecimalDigits(request.Amount),
                ProcessingMode = Constants.ProcessingModes.NormalProcessing,
                CRMToken = "",
                FeedbackFlag = 0,
                CVVFlag = 0,
                CVVData = "",
                CardDataInfo = new CardDataInfo
                {
                    CardDataSource = 1,
                    EncryptionMode = 0,
                    TrackData = "",
                    EMVDetailsData = ""
                },
                ECOMMInfo = new ECOMMInfo
                {
                    MerchantIdentifier = "",
                    StoreId = "",
                    TerminalId = ClientInterface.CurrentTerminalId.ToString(),
                    CVV = "",
                    CardIdentifier = ""
                },
                CustomerInfoValidation = new CustomerInfoValidation
                {
                    ValidateEmail = "",
                    ValidatePhoneNum = "",
                    ValidateZipCode = "",
                    Reserved1 = "",
                    Reserved2 = ""
                },
                LoyaltyPassData = new LoyaltyPassDataRequest
                {
                    MerchantURL = request.LoyaltyId
                },
                ClerkID = 0,
                AdditionalTags = new AdditionalTags
                {
                    Tags = new List<Tag>()
                }
            };

            var response = braraVoPaymentDevice.GetCardBin(transInputRequest);

            var resultCode = PaymentDeviceResultCode.Success;
            // A null response also reaches this branch. SetErrorResultCode maps 30001 to Canceled,
            // 40003 to TimedOut, and everything else, including null, to Failed.
            if (response?.ResponseCode != "00000")
            {
                var additionalData = new NameValuePairs();
                SetAdditionalDataForInputResponse(additionalData, response);
                resultCode = SetErrorResultCode(response?.ResponseCode);
                var message = GetFailureMessage(response);
                return new PaymentDeviceGetLoyaltyPaymentTokenResult(resultCode, message, additionalData);
            }

            if (response?.ResponseCode == "00000")
            {
                // With no pass data the result carries empty pass and token strings, so only the
                // card token identifies the customer.
                if (response?.LoyaltyPassData == null)
                {
                    return new PaymentDeviceGetLoyaltyPaymentTokenResult(resultCode, "", "", response?.CardToken);
                }
            }

            // This line is reached only with a 00000 response and non-null LoyaltyPassData, so the
            // member accesses here cannot fail on null.
            return new PaymentDeviceGetLoyaltyPaymentTokenResult(resultCode, response?.LoyaltyPassData.PASSData, response?.LoyaltyPassData.LoyaltyToken, response?.CardToken);
        }

        private decimal EnsureTwoDecimalDigits(decimal number)
        {
            var decPart = number - Math.Floor(number);
            bool oneDigitDec = false;
            // number.ToString() uses the current culture, so the '.' checks only match cultures
            // that use a point as the decimal separator.
            var numberStr = number.ToString();
            if (numberStr.Contains('.'))
            {
                var ptIndex = numberStr.IndexOf('.');
                // oneDigitDec is true when exactly two characters follow the point, for example
                // "12.50" (length 5, point at index 2, so 5 - 2 = 3). Such values are returned
                // unchanged.
                oneDigitDec = numberStr.Length - ptIndex == 3;
            }
            // Values whose fraction has at most one decimal digit are reformatted to two places,
            // so 12 becomes 12.00 and 12.5 becomes 12.50 through "0.00"; values with three or more
            // digits, such as 12.345, fail the test and are returned as they are.
            if (decPart * 10 % 1 == 0 && !oneDigitDec)
            {
                // ToString("0.00") and decimal.Parse both follow the current culture, so the round
                // trip is consistent on one machine; the point is to give the decimal a scale of
                // two so it serializes with two digits.
                return decimal.Parse(number.ToString("0.00"));
            }
            return number;
        }

        private string GetOrderId(string orderId)
        {
            if (!long.TryParse(orderId, out var orderIdLong))
            {
                return null;
            }

            // An order id that is not a valid long gives null instead of throwing.
            return OrderIdHelper.GetShort(orderIdLong).ToString();
        }

        private PaymentDeviceResultCode SetErrorResultCode(string responseCode)
        {
            PaymentDeviceResultCode resultCode;
            switch (responseCode)
            {
                case "30001":
                    resultCode = PaymentDeviceResultCode.Canceled;
                    break;
                case "40003":
                    resultCode = PaymentDeviceResultCode.TimedOut;
                    break;
                default:
                    resultCode = PaymentDeviceResultCode.Failed;
                    break;
            }
            return resultCode;
        }

        /// <summary>
        /// Initializes the payment device to make it ready. Should be the first interaction after constructing a PaymentDevice.
        /// </summary>
        /// <param name="request">Items that are needed to handle a Initialize request</param>
        /// <returns>The Initialize result that specifies if the device is ready to make card payment. On success, <see cref="PaymentDeviceInitializeResult.ResultCode"/> will equal <see cref="PaymentDeviceResultCode.Success"/>.
        /// On failure, <see cref="PaymentDeviceInitializeResult.ResultCode"/> will equal <see cref="PaymentDeviceResultCode.Failed"/>, or <see cref="PaymentDeviceResultCode.TimedOut"/>.</returns>
        /// <exception cref="PaymentDeviceException">If the request could not be completed. For example, a connection error,
        /// protocol error, or invalid data error, etc.</exception>
        public override PaymentDeviceInitializeResult Initialize(PaymentDeviceInitializeRequest request)
        {
            var device = (BraraVoPaymentDevice)request.PaymentDevice;
            var result = device.Initialize(new PaymentDevicePackager().PropertyBag);
            // The device exception message is returned only for a failed initialize; otherwise the
            // message is null whatever the result code.
            if (result.ResultCode != PaymentDeviceResultCode.Success
                && (!string.IsNullOrEmpty(result.Exception?.Message)))
            {
                return new PaymentDeviceInitializeResult(result.ResultCode, result.Exception.Message);
            }
            return new PaymentDeviceInitializeResult(result.ResultCode, (string)null);
        }

        private bool IsGiftCardSale(BraraVoTransResponse saleResponse)
        {
            // Card type is compared after upper-casing and trimming, so " gcc " also counts as a
            // gift card sale.
            return saleResponse?.TransDetailsData?.TransDetailData?.CardType?.ToUpperInvariant().Trim() == "GCC";
        }

        /// <summary>
        /// Indicates if the sale was successful. Braravo doesn't provide a response code on review, we use the telbedor ticket property to determine if the sale was successful and will go to review if it's empty
        /// </summary>
        /// <param name="saleResponse"></param>
        /// <returns>A boolean indicating if the transaction succeded </returns>
        private bool IsSuccessfulSale(BraraVoTransResponse saleResponse)
        {
            // The device gives no response code for sales that go to review, so a ticket number
            // longer than 10 characters after trimming is the only success signal; a null or short
            // ticket yields false.
            return saleResponse?.GaldeNoTicketNum?.Trim().Length > 10;
        }
    }
}
