/*
 * Drives a payment terminal for the point-of-sale host through a hardware client, and on start-up
 * checks and rewrites the terminal service's local configuration files. Initialize must run first:
 * it loads the JSON settings, sets the lane id from the register number, sets up the client and
 * then checks the service config, the lane config and multi-lane mode, restarting the client
 * service when a file changed. Sale, Refund, Void and CaptureCardData each build one request,
 * treat only a Decision of "A" as success and map the reply into the host's response types,
 * printing any receipt text that comes back. BeginSession, UploadOrderDetails and EndSession share
 * the transaction cookie and the current order id to keep one display session per order.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk;
using Syrator.Hardware.PaymentDevice.CoreSdk.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using System.Xml.Linq;
using Syrator.Hardware.PaymentDevice.FakePay.Properties;
using ImpromptuInterface;
using Microsoft.Extensions.Logging;
using Syrator.Hardware.PaymentDevice.CoreSdk.Entities;
using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;
using Syrator.Hardware.PaymentDevice.CoreSdk.Requests;
using Syrator.Hardware.PaymentDevice.CoreSdk.Responses;
using System.Reflection;
using Pos.State.Ordering;
using OrderSdk = Syrator.Hardware.PaymentDevice.CoreSdk.Entities.OrderSdk;

namespace Syrator.Hardware.PaymentDevice.FakePay
{
    // The driver's own strings; a plain "Resources" would find the Syrator.Hardware.Resources namespace (047) first.
    using Resources = Properties.Resources;
    /// <summary>
    /// The protected virtual members wrap the file and Windows-service access, so a subclass can
    /// replace them without touching the payment flows.
    /// </summary>
    public class FakePayPaymentDeviceWithSdk : IPaymentDeviceSdk
    {
        private ILoggerFactory _loggerFactory;
        private IFakePaySettings _fakePaySettings;
        private IRegisterSettingsSdk _registerSettings;
        private readonly IFakePayPaymentDeviceHardwareClient _client;
        private readonly string _clientEnvironment;
        private readonly IPrinterHelperSdk _printerHelper;
        private readonly IFakePayLogger _logger;
        private IWindowsServiceHelper _windowsServiceHelper;
        private readonly IFakePayLogger _fakePayLogger;
        /// <summary>
        /// Order details of the open session. BeginSession sets them on a non-null reply and
        /// UploadOrderDetails sets them on each call; EndSession clears them only when a cookie was
        /// held.
        /// </summary>
        public IPaymentDeviceOrderDetailsSdk _orderDetails;
        /// <summary>
        /// Cookie returned by beginTrans. While it is non-empty a session counts as open:
        /// UploadOrderDetails sends it with display updates, and EndSession calls endTrans only
        /// while it is set.
        /// </summary>
        private string _tranCookie;
        /// <summary>
        /// Order id for which BeginSession last ran. UploadOrderDetails begins a new session when
        /// the incoming order differs, and EndSession resets it.
        /// </summary>
        private string _currentOrderId = null;
        private bool _promptForTip;
        private bool _showLineItems;
        /// <summary>
        /// Register number as text, set in Initialize. It fills both the workstation and the lane
        /// slots of endpoint paths, the lane file attributes and the LaneId of requests, so it must
        /// match what ValidateCurrentLaneConfig compares.
        /// </summary>
        private string _laneId;

        public bool IsAdjustBaseAmountSupported { get { return false; } }
        public bool IsAdjustTipAmountSupported { get { return false; } }
        public bool IsCancelSupported { get { return false; } }
        public bool IsDraftRequired { get { return false; } }
        public bool IsGetCustomerEmailAddressSupported { get { return false; } }
        public bool IsGetCustomerPhoneNumberSupported { get { return false; } }
        // Required for Void flow
        public bool IsPaymentAmountRequired { get { return true; } }
        public bool IsRefundPaymentTypeRequired { get { return false; } }
        public bool IsSalePaymentTypeRequired { get { return false; } }
        public bool IsSessionStarted { get; }
        // No payment type is asked for (Is...PaymentTypeRequired are false).
        public IEnumerable<PaymentDevicePaymentTypeSdk> SupportedPaymentTypes => Enumerable.Empty<PaymentDevicePaymentTypeSdk>();

        /// <summary>
        /// Builds the hardware client and the loggers from the factory. The client has no address
        /// yet; Initialize supplies it later.
        /// </summary>
        public FakePayPaymentDeviceWithSdk(IPrinterHelperSdk printerHelper, ILoggerFactory loggerFactory)
        {
            _loggerFactory = loggerFactory;
            var assem = Assembly.GetExecutingAssembly();
            // Identifies the client by the first three parts of the assembly version. For example,
            // "Syrator POS: 1.2.3".
            _clientEnvironment = "Syrator POS: " + assem.GetName().Version.ToString(3);
            _client = new FakePayPaymentDeviceHardwareClient(_loggerFactory.CreateLogger("FakePayPaymentDeviceHardwareClient"));
            _printerHelper = printerHelper;
            _logger = new FakePayLogger(_loggerFactory.CreateLogger<FakePayPaymentDeviceWithSdk>());
            // InitializeWindowsServiceHelper is virtual, so an override runs here before any
            // derived constructor body. The helper must exist before Initialize, which restarts
            // services through it.
            InitializeWindowsServiceHelper();
        }

        /// <summary>
        /// Reads the state of the client and server Windows services through the helper. A null
        /// helper yields null statuses, which are still logged.
        /// </summary>
        private void LogServiceStatuses()
        {
            var connectServiceStatus = GetWindowsServiceHelper()?.GetServiceStatus("FCCClientSvc");
            var serverServiceStatus = GetWindowsServiceHelper()?.GetServiceStatus("FCCServerSvc");

            _fakePayLogger?.LogInformation($"Client Service Status : {connectServiceStatus}");
            _fakePayLogger?.LogInformation($"Server Service Status : {serverServiceStatus}");
        }
        /// <summary>
        /// Returns true only when the lane file holds exactly one lane whose workstationId and id
        /// both equal laneId, whose device identifier matches, whose deviceTerminalId is non-empty
        /// and whose deviceType is "upp". For the one model string checked below, the identifier is
        /// compared with macAddress; for any other model it is compared with serialNumber. Example:
        /// laneId "3", another model, identifier "S1", one lane with id and workstationId "3",
        /// serialNumber "S1", a terminal id and type "upp" → true. Two lanes → false.
        /// </summary>
        protected virtual bool ValidateCurrentLaneConfig(string laneId, string deviceIdentifier, string deviceModel)
        {
            XDocument laneConfig = XDocument.Load(@"C:\Program Files (x86)\FreedomPay\FreewayCommerceConnect\LaneConfig.xml");
            bool isTerminal = deviceModel == "L2500i";
            var existingLanes = laneConfig.Root.Element("lanes").Elements().ToList();

            // Zero lanes and several lanes both fail, so ValidateConfiguration then replaces them
            // with a single lane.
            if (existingLanes.Count != 1)
            {
                return false;
            }

            XElement lane = existingLanes[0];
            XAttribute workstationId = lane.Attribute("workstationId");
            XAttribute existingLaneId = lane.Attribute("id");
            XAttribute deviceTerminalId = lane.Attribute("deviceTerminalId");
            XAttribute serialNumber = lane.Attribute("serialNumber");
            XAttribute macAddress = lane.Attribute("macAddress");
            XAttribute existingDeviceType = lane.Attribute("deviceType");
            XAttribute targetElementToValidate = isTerminal ? macAddress : serialNumber;
            if (workstationId.Value == laneId &&
                existingLaneId?.Value == laneId &&
                targetElementToValidate?.Value == deviceIdentifier &&
                deviceTerminalId != null &&
                deviceTerminalId.Value?.Length > 0 &&
                existingDeviceType?.Value == "upp")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Asks the device for its model and serial number. If the first answer is not "A" and
        /// multi-lane mode is on, it switches multi-lane mode off, restarts the client service,
        /// asks again, then switches the mode back on with another restart. The second answer is
        /// the one returned.
        /// </summary>
        private FakePaySupportDeviceInfoResponse GetSupportDeviceInfo(Dictionary<string, bool> settings)
        {
            FakePaySupportDeviceInfoRequest request = new FakePaySupportDeviceInfoRequest
            {
                ClientEnvironment = _clientEnvironment,
                RequestType = "SupportDeviceInfo"
            };

            var response = _client.ProcessRequest<FakePaySupportDeviceInfoRequest, FakePaySupportDeviceInfoResponse>(request, "", "");

            // A null response also counts here, since null is not equal to "A".
            var needsToTurnOnMulti = response?.Decision != "A";

            // settings must hold the multiLaneMode key. An empty dictionary from a failed config
            // read makes this indexer throw KeyNotFoundException, and ValidateConfiguration's
            // catch logs it.
            if (needsToTurnOnMulti && settings["multiLaneMode"])
            {
                SetMultiLaneMode(false);
                RestartClientService();
                response = _client.ProcessRequest<FakePaySupportDeviceInfoRequest, FakePaySupportDeviceInfoResponse>(
                    request, "", "");
                // Multi-lane mode is restored whatever the retry returned. This branch runs only
                // when the file had it on, so the file ends as it was found.
                SetMultiLaneMode(true);
                RestartClientService();
            }

            return response;
        }

        /// <summary>
        /// Edits the multiLaneMode entry in the client service config and saves only when the value
        /// actually changes. The return value tells the caller whether a restart is needed.
        /// Example: turnOn true with stored "false" → writes "true" and returns true; stored "true"
        /// → no save, returns false. A stored value other than exactly "true" or "false" matches
        /// neither branch and returns false.
        /// </summary>
        protected virtual bool SetMultiLaneMode(bool turnOn)
        {
            XDocument doc = XDocument.Load(@"C:\Program Files (x86)\FreedomPay\FreewayCommerceConnect\FreeWayClientService.exe.config");
            // A config with no add element keyed multiLaneMode gives null here, so the Attribute
            // call below throws. Each caller runs inside ValidateConfiguration's try block.
            XElement multiLaneSetting = doc.Root.Descendants().Elements("add")
                .Where(el => el.Attribute("key").Value == "multiLaneMode").FirstOrDefault();
            if (turnOn && multiLaneSetting.Attribute("value").Value == "false")
            {
                multiLaneSetting.Attribute("value").Value = "true";
                doc.Save(@"C:\Program Files (x86)\FreedomPay\FreewayCommerceConnect\FreeWayClientService.exe.config");
                _fakePayLogger?.LogInformation("Multi lane mode set to true");
                return true;
            }
            else if (!turnOn && multiLaneSetting.Attribute("value").Value == "true")
            {
                multiLaneSetting.Attribute("value").Value = "false";
                doc.Save(@"C:\Program Files (x86)\FreedomPay\FreewayCommerceConnect\FreeWayClientService.exe.config");
                _fakePayLogger?.LogInformation("Multi lane mode set to false");
                return true;
            }
            return false;
        }

        /// <summary>
        /// A null helper makes the comparison with true fail, so that case is logged as a failed
        /// restart, the same as a false return.
        /// </summary>
        private void RestartClientService()
        {
            if (GetWindowsServiceHelper()?.RestartWindowsService("FCCClientSvc") != true)
            {
                _fakePayLogger?.LogError("Failed to restart the FCC Client Service. There may be a problem with the config files. Please check the config files and restart manually.");
            }
            else
            {
                _fakePayLogger?.LogInformation("FCC Client Service restarted");
            }
        }

        /// <summary>
        /// Every service call goes through this virtual accessor, so an override can substitute the
        /// helper without touching the field.
        /// </summary>
        protected virtual IWindowsServiceHelper GetWindowsServiceHelper()
        {
            return _windowsServiceHelper;
        }

        /// <summary>
        /// Reads both service config files, logs whether the three endpoint URLs point at the test
        /// host or disagree, and returns three flags. A missing key or attribute gives a null
        /// string, which Convert.ToBoolean turns into false. Any exception, such as a missing file
        /// or a missing URL entry, is logged and leaves the dictionary empty, so callers that index
        /// it by key then throw.
        /// </summary>
        protected virtual Dictionary<string, bool> GetRelevantServiceConfigSettings()
        {
            var retVal = new Dictionary<string, bool>();
            try
            {
                XDocument doc = XDocument.Load(@"C:\Program Files (x86)\FreedomPay\FreewayCommerceConnect\FreeWayClientService.exe.config");
                XDocument docServer = XDocument.Load(@"C:\Program Files (x86)\FreedomPay\FreewayCommerceConnect\FreeWayServerService.exe.config");
                XElement multiLaneRef = doc.Root.Descendants().Elements("add")
                    .FirstOrDefault(el => el.Attribute("key").Value == "multiLaneMode");
                XElement bluetoothRef = doc.Root.Descendants().Elements("add")
                    .FirstOrDefault(el => el.Attribute("key").Value == "useBluetoothDevices");
                XElement ipRef = doc.Root.Descendants().Elements("add")
                    .FirstOrDefault(el => el.Attribute("key").Value == "useIPDevices");
                XElement cardstorRef = doc.Root.Descendants().Elements("add")
                    .FirstOrDefault(el => el.Attribute("key").Value == "cardStorUrl");
                XElement freewayClientRef = doc.Root.Descendants().Elements("add")
                    .FirstOrDefault(el => el.Attribute("key").Value == "freewayUrl");
                XElement freewayServerRef = docServer.Root.Descendants().Elements("add")
                    .FirstOrDefault(el => el.Attribute("key").Value == "freewayServer");

                // These checks only log. The first branch needs all three URLs to contain the test
                // host. The second fires when the client or server URL differs, ignoring case,
                // from the card-store URL. Example: three identical URLs for another host → no
                // message at all.
                if (cardstorRef.Attribute("value").Value.ToLower().Contains("cs.uat.freedompay.com") &&
                    freewayClientRef.Attribute("value").Value.ToLower().Contains("cs.uat.freedompay.com") &&
                    freewayServerRef.Attribute("value").Value.ToLower().Contains("cs.uat.freedompay.com"))
                {
                    _fakePayLogger?.LogInformation("FakePay is configured for UAT");
                }
                else if (cardstorRef.Attribute("value").Value.ToLower() != freewayClientRef.Attribute("value").Value.ToLower() ||
                    cardstorRef.Attribute("value").Value.ToLower() != freewayServerRef.Attribute("value").Value.ToLower())
                {
                    _fakePayLogger?.LogInformation("FakePay config URLs are not configured properly");
                }

                retVal.Add("multiLaneMode", Convert.ToBoolean(multiLaneRef?.Attribute("value")?.Value));
                retVal.Add("useBluetoothDevices", Convert.ToBoolean(bluetoothRef?.Attribute("value")?.Value));
                retVal.Add("useIPDevices", Convert.ToBoolean(ipRef?.Attribute("value")?.Value));
            }
            catch (Exception)
            {
                _fakePayLogger?.LogError("The FakePay service config files have changed their structure. The structure must now be updated in GetRelevantServiceConfigSettings.");
            }
            return retVal;
        }

        /// <summary>
        /// Runs from Initialize and throws nothing: every failure is logged as needing manual
        /// configuration. Bluetooth and IP device setups are left alone. Otherwise it asks the
        /// device for its identity, rewrites the lane file if it does not already describe this
        /// lane and device, makes sure multi-lane mode is on, and restarts the client service when
        /// either file changed.
        /// </summary>
        private void ValidateConfiguration()
        {
            try
            {
                LogServiceStatuses();
                var configSettings = GetRelevantServiceConfigSettings();
                // If the config read failed, the dictionary is empty and this indexer throws. The
                // catch below then logs the manual-configuration error.
                if (configSettings["useBluetoothDevices"] || configSettings["useIPDevices"])
                {
                    _fakePayLogger?.LogInformation("This device do not support auto-configuration. Manual configuration needed.");
                    return;
                }
                FakePaySupportDeviceInfoResponse response = GetSupportDeviceInfo(configSettings);
                if (response?.Decision != "A")
                {
                    _fakePayLogger?.LogError("Unable to automatically configure the FCC. Manual configuration needed.");
                    return;
                }
                // The reply's serial number field is the identifier for both the check and the
                // rewrite, whichever attribute the model uses, so the two stay consistent.
                var isConfigCurrentLane = ValidateCurrentLaneConfig(_laneId, response.DeviceSerialNumber, response.DeviceModel);
                if (!isConfigCurrentLane)
                {
                    ConfigureLaneConfig(_laneId, response.DeviceSerialNumber, response.DeviceModel);
                }
                // SetMultiLaneMode sits first in the || so it runs on every pass. With the
                // operands swapped, a rewritten lane file would short-circuit it and multi-lane
                // mode could stay off.
                if (SetMultiLaneMode(true) || !isConfigCurrentLane)
                {
                    RestartClientService();
                }
                _fakePayLogger?.LogInformation("Successfully auto-configured");
            }
            catch (Exception ex)
            {
                _fakePayLogger?.LogError("", "There was a problem configuring the FCC. Manual configuration needed.", ex);
            }
        }

        /// <summary>
        /// Replaces every lane in the lane file with one lane built from laneId, the device
        /// identifier and a fixed deviceTerminalId. It picks macAddress or serialNumber by model
        /// exactly as ValidateCurrentLaneConfig does, so a later check with the same values returns
        /// true. Failures are logged and reported as false; ValidateConfiguration does not read
        /// that result and still restarts the service.
        /// </summary>
        protected virtual bool ConfigureLaneConfig(string laneId, string deviceIdentifier, string deviceModel)
        {
            try
            {
                XDocument laneConfig = XDocument.Load(@"C:\Program Files (x86)\FreedomPay\FreewayCommerceConnect\LaneConfig.xml");
                var existingLanes = laneConfig.Root.Element("lanes").Elements().ToList();
                bool isTerminal = deviceModel == "L2500i";
                // The Remove extension detaches all listed lanes from the document before the new
                // lane is added, so the saved file holds exactly one lane.
                existingLanes.Remove();
                XElement lane = new XElement("lane");
                lane.SetAttributeValue("workstationId", laneId);
                lane.SetAttributeValue("id", laneId);
                lane.SetAttributeValue("deviceTerminalId", "FP0000001");

                if (isTerminal)
                {
                    lane.SetAttributeValue("macAddress", deviceIdentifier);
                }
                else
                {
                    lane.SetAttributeValue("serialNumber", deviceIdentifier);
                }
                lane.SetAttributeValue("deviceType", "upp");
                laneConfig.Root.Element("lanes").Add(lane);
                laneConfig.Save(@"C:\Program Files (x86)\FreedomPay\FreewayCommerceConnect\LaneConfig.xml");
                return true;
            }
            catch (Exception ex)
            {
                _fakePayLogger?.LogError("", "Unexpected error while trying to validate config in ValidateAndConfigureLaneConfig",
                    ex);
                return false;
            }
        }

        /// <summary>
        /// Virtual so a subclass can supply its own helper. It is called from the constructor.
        /// </summary>
        protected virtual void InitializeWindowsServiceHelper()
        {
            _windowsServiceHelper = new WindowsServiceHelper();
        }

        /// <summary>
        /// Prints the receipt text once, then one extra copy per configured draft copy, each ending
        /// in a right-aligned footer line. Nothing prints when the text is null, or when the
        /// ceiling option is on and the approved amount is below the signature ceiling. Example:
        /// option on, ceiling 25, approved 10 → nothing. Approved 30 with two draft copies → three
        /// prints, the last two ending with the copy-1 and copy-2 texts.
        /// </summary>
        private void ProcessPrintData(string printData, decimal approvedAmount)
        {
            if (printData == null)
            {
                return;
            }

            if (_registerSettings.Options_Payment_CreditCard_ApplyCeilingToSwipedCards && (_registerSettings.Options_Payment_CreditCard_SignatureRequiredCeiling > approvedAmount))
            {
                return;
            }

            // Each '\n' starts a new printed line; a trailing newline yields an empty last entry.
            List<string> firstPrintData = printData.ToString().Split('\n').ToList();

            _printerHelper?.SendPrint(firstPrintData);

            // Copies are numbered from 1. Only numbers 1 to 4 have footer texts; any higher copy
            // keeps an empty footer, which pads to 27 spaces.
            for (int i = 1; i <= _registerSettings.Options_Payment_Credit_DraftCopies; i++)
            {
                string footer = string.Empty;

                switch (i)
                {
                    case 1:
                        footer = _registerSettings.Options_Printing_Credit_DraftTextCopy1;
                        break;
                    case 2:
                        footer = _registerSettings.Options_Printing_Credit_DraftTextCopy2;
                        break;
                    case 3:
                        footer = _registerSettings.Options_Printing_Credit_DraftTextCopy3;
                        break;
                    case 4:
                        footer = _registerSettings.Options_Printing_Credit_DraftTextCopy4;
                        break;
                }

                // The text is split again for each copy, so each footer goes onto a fresh list and
                // not onto an earlier print's list.
                List<string> printdata = printData.Split('\n').ToList();

                // PadLeft(27) right-aligns the footer in 27 characters. For example, "COPY"
                // becomes 23 spaces followed by "COPY"; a longer text is left unchanged.
                printdata.Add(footer.PadLeft(27));

                _printerHelper?.SendPrint(printdata);
            }
        }


        /// <summary>
        /// Reports Ready without asking the device.
        /// </summary>
        public PaymentDeviceStatusSdk GetStatus()
        {
            return PaymentDeviceStatusSdk.Ready;
        }

        public PaymentDeviceAdjustResponseSdk Adjust(PaymentDeviceAdjustRequestSdk request)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Opens a display session for the order by posting beginTrans to this lane's path; lane
        /// "3" gives "/wsid/3/lane/3/poi/beginTrans". The cookie and order details are kept from
        /// any non-null reply, even one that is not "A". The order id is recorded so
        /// UploadOrderDetails can tell whether the session belongs to the current order. Any
        /// exception is logged and reported as Error with no message.
        /// </summary>
        public PaymentDeviceBeginSessionResponseSdk BeginSession(PaymentDeviceBeginSessionRequestSdk request)
        {
            try
            {
                var fakePayRequest = new FakePayBeginTransRequest(request.OrderDetails)
                {
                    ClientEnvironment = _clientEnvironment
                };
                var endpoint = $"/wsid/{_laneId}/lane/{_laneId}/poi/beginTrans";
                var response = _client.ProcessRequest<FakePayBeginTransRequest, FakePayBeginTransResponse>
                    (fakePayRequest, endpoint, request.Order.OrderIdForLogs);
                if (response != null)
                {
                    _tranCookie = response.tranCookie;
                    _orderDetails = request.OrderDetails;
                }
                _currentOrderId = request.Order.OrderIdForLogs;

                if (response.Decision != "A")
                {
                    string message = response.Message ?? Resources.RequestFailedWithoutMessage;
                    return new PaymentDeviceBeginSessionResponseSdk(PaymentDeviceResultCodeSdk.Error, message);
                }

                return new PaymentDeviceBeginSessionResponseSdk(PaymentDeviceResultCodeSdk.Success);
            }
            catch (Exception ex)
            {
                _logger.LogError(request.Order.OrderIdForLogs, "BeginSession Error", ex);

                return new PaymentDeviceBeginSessionResponseSdk(PaymentDeviceResultCodeSdk.Error);
            }
        }

        /// <summary>
        /// Reports success without contacting the device.
        /// </summary>
        public PaymentDeviceCloseBatchResponseSdk CloseBatch(PaymentDeviceCloseBatchRequestSdk request)
        {
            return new PaymentDeviceCloseBatchResponseSdk(PaymentDeviceResultCodeSdk.Success);
        }

        /// <summary>
        /// Posts endTrans only while a cookie is held, then clears the cookie and the order
        /// details. The order id is cleared either way, so the next UploadOrderDetails starts a
        /// fresh session. The endTrans reply is not inspected, and Success is returned.
        /// </summary>
        public PaymentDeviceEndSessionResponseSdk EndSession(PaymentDeviceEndSessionRequestSdk request)
        {
            var fakePayRequest = new FakePayEndSessionRequest()
            {
                ClientEnvironment = _clientEnvironment
            };
            if (!string.IsNullOrEmpty(_tranCookie))
            {
                var endpoint = $"/wsid/{_laneId}/lane/{_laneId}/poi/endTrans";
                _client.ProcessRequest<FakePayEndSessionRequest, FakePayEndSessionResponse>(fakePayRequest, endpoint, "");
                _tranCookie = null;
                _orderDetails = null;
            }
            _currentOrderId = null;
            return new PaymentDeviceEndSessionResponseSdk(PaymentDeviceResultCodeSdk.Success);
        }

        /// <summary>
        /// This overload takes no request. It returns success and leaves the cookie, details and
        /// order id as they are.
        /// </summary>
        public PaymentDeviceEndSessionResponseSdk EndSession()
        {
            return new PaymentDeviceEndSessionResponseSdk(PaymentDeviceResultCodeSdk.Success);
        }
        /// <summary>
        /// Reports success without contacting the device.
        /// </summary>
        public PaymentDeviceCancelResponseSdk Cancel(PaymentDeviceCancelRequestSdk request)
        {
            return new PaymentDeviceCancelResponseSdk(PaymentDeviceResultCodeSdk.Success);
        }
        /// <summary>
        /// Asks the device for a card read under a fresh reference code and returns the track data
        /// and the raw fields. The input method and payment type in the result are set to Manual
        /// and Gift; they are not read from the reply.
        /// </summary>
        public PaymentDeviceCaptureCardDataResponseSdk CaptureCardData(PaymentDeviceCaptureCardDataRequestSdk request)
        {
            string uniqueOrderReferenceCode = GenerateUniqueReferenceCode(request.Order.OrderIdForLogs);

            FakePayCaptureCardDataRequest copayRequest = new FakePayCaptureCardDataRequest
            {
                ClientEnvironment = _clientEnvironment,
                RequestType = "CardRead",
                MerchantReferenceCode = uniqueOrderReferenceCode,
                InvoiceNumber = request.Order.OrderIdForLogs,
                LaneId = _laneId
            };
            var copayResponse = _client.ProcessRequest<FakePayCaptureCardDataRequest, FakePayCaptureCardDataResponse>(copayRequest, "", request.Order.OrderIdForLogs);

            if (copayResponse.Decision != "A")
            {
                string message = copayResponse.Message ?? Resources.RequestFailedWithoutMessage;

                return new PaymentDeviceCaptureCardDataResponseSdk(PaymentDeviceResultCodeSdk.Error, message);
            }
            PaymentDeviceCaptureCardDataResponseSdk capCardResponse = new PaymentDeviceCaptureCardDataResponseSdk(PaymentDeviceResultCodeSdk.Success)
            {
                ApprovedAmount = copayResponse.ApprovedAmount,
                CardTrack1 = copayResponse.Track1,
                CardTrack2 = copayResponse.Track2,
                CardInputMethod = CardInputMethodSdk.Manual,
                PaymentType = PaymentDevicePaymentTypeSdk.Gift,
                ResponseFields = copayResponse.RawResponse
            };
            return capCardResponse;
        }

        public PaymentDeviceGetCustomerEmailAddressResponseSdk GetCustomerEmailAddress(PaymentDeviceGetCustomerEmailAddressRequestSdk request)
        {
            throw new NotImplementedException();
        }

        public PaymentDeviceGetCustomerPhoneNumberResponseSdk GetCustomerPhoneNumber(PaymentDeviceGetCustomerPhoneNumberRequestSdk request)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reports success with a count of 0 without contacting the device.
        /// </summary>
        public PaymentDeviceSummarizeBatchResponseSdk SummarizeBatch(PaymentDeviceSummarizeBatchRequestSdk request)
        {
            return new PaymentDeviceSummarizeBatchResponseSdk(PaymentDeviceResultCodeSdk.Success, 0);
        }

        /// <summary>
        /// Sends a refund for the absolute amount, so a request of -12.50 goes out as 12.50. Only
        /// an "A" reply is mapped into the host's refund response, after which any receipt text is
        /// printed. Initialize must have run first, because the merchant and terminal ids come from
        /// the loaded settings.
        /// </summary>
        public PaymentDeviceRefundResponseSdk Refund(PaymentDeviceRefundRequestSdk request)
        {
            try
            {
                var fakePayCardType = GetFakePayCardType(request.PaymentType);
                // The reference code is built from the numeric order Id, while the invoice number
                // carries the log id.
                var uniqueOrderReferenceCode = GenerateUniqueReferenceCode(request.Order.Id.ToString());
                // Convert.ToDecimal turns a null tax into 0, so TaxAmount is always set on
                // refunds, unlike on sales.
                var fakePayRequest = new FakePayRefundRequest
                {
                    ClientEnvironment = _clientEnvironment,
                    RequestType = "Refund",
                    CardType = fakePayCardType,
                    ChargeAmount = Math.Abs(request.Amount),
                    StoreId = _fakePaySettings.MerchantId,
                    TerminalId = _fakePaySettings.TerminalId,
                    RegisterNumber = _laneId,
                    MerchantReferenceCode = uniqueOrderReferenceCode,
                    InvoiceNumber = request.Order.OrderIdForLogs,
                    TaxAmount =  Convert.ToDecimal(request.Order?.Tax),
                    LaneId = _laneId
                };
                var fakePayResponse = _client.ProcessRequest<FakePayRefundRequest, FakePayTransactionResponse>(fakePayRequest, "", request.Order?.OrderIdForLogs);

                if (fakePayResponse.Decision != "A")
                {
                    string message = fakePayResponse.Message ?? Resources.RequestFailedWithoutMessage;

                    return new PaymentDeviceRefundResponseSdk(PaymentDeviceResultCodeSdk.Error, message);
                }
                // These lookups reverse GetFakePayCardType: "credit", "debit" and "gc" map back to
                // payment types, and anything else maps to None.
                var cardType = GetCardTypeByIssuerName(fakePayResponse.IssuerName);
                var paymentType = GetSyratorPaymentType(fakePayResponse.CardType);

                PaymentDeviceRefundResponseSdk response = new PaymentDeviceRefundResponseSdk(PaymentDeviceResultCodeSdk.Success)
                {
                    ExpirationDate = Convert.ToDateTime(fakePayResponse.ExpiryDate),
                    AccountNumber = fakePayResponse.MaskedCardNumber,
                    ApprovedAmount = fakePayResponse.ApprovedAmount,
                    CardType = cardType,
                    Cardholder = fakePayResponse.NameOnCard,
                    AuthorizationCode = fakePayResponse.ApprovalCode,
                    CardInputMethod = fakePayResponse.EntryMode,
                    MaskedCardNumber = fakePayResponse.MaskedCardNumber,
                    PaymentType = paymentType,
                    PrintData = fakePayResponse.ReceiptText,
                    TipAmount = fakePayResponse.TipAmount,
                    TransactionId = fakePayResponse.TransactionId,
                    RawResponse = fakePayResponse.RawResponse,
                    ReferenceNumber = fakePayResponse.MerchantReferenceCode,
                    InvoiceNumber = fakePayResponse.MerchantReferenceCode,
                    RequestId = fakePayResponse.RequestId
                };

                ProcessPrintData(response.PrintData, fakePayResponse.ApprovedAmount);

                return response;
            }
            catch (Exception ex)
            {
                _logger.LogError(request.Order.OrderIdForLogs, "Refund Error", ex);

                return new PaymentDeviceRefundResponseSdk(PaymentDeviceResultCodeSdk.Error);
            }
        }

        /// <summary>
        /// Keeps the device display in step with the order. With no cookie, or with a different
        /// order than the open session, it begins a new session carrying the details. Otherwise,
        /// with line items enabled, it posts updateDisplay with the cookie and a clear-display
        /// flag. A call that begins a session returns Success; only the display update's decision
        /// or an exception can produce Error here.
        /// </summary>
        public PaymentDeviceUploadOrderDetailsResponseSdk UploadOrderDetails(PaymentDeviceUploadOrderDetailsRequestSdk request)
        {
            string currentOrderReferenceNumber = "";

            try
            {
                currentOrderReferenceNumber = request.Order.OrderIdForLogs;
                _orderDetails = request.OrderDetails;

                bool beginSessionCalled = false;
                if (string.IsNullOrEmpty(_tranCookie) || _currentOrderId != currentOrderReferenceNumber)
                {
                    // Swipe-ahead counts as off when the setting is absent.
                    BeginSession(new PaymentDeviceBeginSessionRequestSdk(request.Order, _orderDetails, "", _fakePaySettings.IsSwipeAheadEnabled.GetValueOrDefault()));
                    beginSessionCalled = true;
                }
                if (!beginSessionCalled && _showLineItems)
                {
                    FakePayUploadOrderDetailsRequest fakePayRequest = new FakePayUploadOrderDetailsRequest(_orderDetails)
                    {
                        ClientEnvironment = _clientEnvironment,
                        tranCookie = _tranCookie,
                        DisplayData = { ClearDisplay = true }
                    };
                    var endpoint = $"/wsid/{_laneId}/lane/{_laneId}/poi/updateDisplay";
                    var fakePayResponse = _client?.ProcessRequest<FakePayUploadOrderDetailsRequest,
                        FakePayUploadOrderDetailsResponse>(fakePayRequest, endpoint, currentOrderReferenceNumber);
                    // DynamicPoiDecision wins when it is non-empty; otherwise the plain Decision
                    // is used. Example: an empty dynamic decision with Decision "A" → success.
                    var decision = string.IsNullOrEmpty(fakePayResponse?.DynamicPoiDecision)
                        ? fakePayResponse?.Decision : fakePayResponse.DynamicPoiDecision;
                    if (decision != "A")
                    {
                        _logger?.LogInformation("UploadOrderDetails Error Initializing Session", currentOrderReferenceNumber);
                        string message = fakePayResponse.Message ?? Resources.RequestFailedWithoutMessage;
                        return new PaymentDeviceUploadOrderDetailsResponseSdk(PaymentDeviceResultCodeSdk.Error, message);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger?.LogError(currentOrderReferenceNumber, "UploadOrderDetails Error", ex);

                return new PaymentDeviceUploadOrderDetailsResponseSdk(PaymentDeviceResultCodeSdk.Error, ex.Message);
            }

            return new PaymentDeviceUploadOrderDetailsResponseSdk(PaymentDeviceResultCodeSdk.Success, string.Empty);
        }

        /// <summary>
        /// Must run before any transaction, since the settings, the register settings, the lane id
        /// and the client's address are all set here. ActLike wraps the parsed JSON so its
        /// properties are read through the settings interface. Ports pass through Convert.ToUInt16,
        /// which throws OverflowException above 65535. ValidateConfiguration catches its own
        /// errors, so this returns Success once the client is set up.
        /// </summary>
        public PaymentDeviceInitializeResponseSdk Initialize(PaymentDeviceInitializeRequestSdk request)
        {
            // Invalid JSON throws here, before any field is assigned.
            var deserlializedJson = JObject.Parse(request.SettingsSdk.PaymentDeviceSettingsJsonSdk);

            _fakePaySettings = deserlializedJson.ActLike<IFakePaySettings>();

            _registerSettings = request.SettingsSdk.RegisterSettingsSdk;
            _laneId = Convert.ToString(_registerSettings.RegisterNumber);
            _client.Initialize(_fakePaySettings.UriAddress, Convert.ToUInt16(_fakePaySettings.Port), Convert.ToUInt16(_fakePaySettings.SecondaryPort), _fakePaySettings.Timeout, _laneId);
            _promptForTip = Convert.ToBoolean(_fakePaySettings.PromptForTip);
            _showLineItems = Convert.ToBoolean(_fakePaySettings.ShowLineItems);
            ValidateConfiguration();

            return new PaymentDeviceInitializeResponseSdk(PaymentDeviceResultCodeSdk.Success);
        }

        /// <summary>
        /// Appends the ticks elapsed since a fixed reference instant, in local time, to the order
        /// id, so repeated calls for one order differ as time moves on. Example: order "42", half a
        /// second after that instant (5000000 ticks) → "425000000".
        /// </summary>
        private string GenerateUniqueReferenceCode(string baseOrderId = "")
        {
            var jan1Stamp = new DateTime(2020, 1, 1);
            var span = DateTime.Now - jan1Stamp;
            return string.Format("{0}{1}", baseOrderId, span.Ticks);
        }

        /// <summary>
        /// Sends a sale for the requested amount with partial approval allowed, so the response's
        /// ApprovedAmount can be lower than the amount asked. Manual entry forces the "keyed" entry
        /// mode; otherwise the mode is left empty. Only an "A" reply is mapped into the response,
        /// after which any receipt text is printed.
        /// </summary>
        public PaymentDeviceSaleResponseSdk Sale(PaymentDeviceSaleRequestSdk request)
        {
            try
            {
                var fakePayCardType = GetFakePayCardType(request.PaymentType);
                var uniqueOrderReferenceCode = GenerateUniqueReferenceCode(request.Order.Id.ToString());
                var forcedEntryMode = request.UseManualEntry ? "keyed" : "";
                var fakePayRequest = new FakePaySaleRequest
                {
                    ClientEnvironment = _clientEnvironment,
                    RequestType = "Sale",
                    CardType = fakePayCardType,
                    ChargeAmount = request.Amount,
                    ForcedEntryMode = forcedEntryMode,
                    StoreId = _fakePaySettings.MerchantId,
                    TerminalId = _fakePaySettings.TerminalId,
                    RegisterNumber = _laneId,
                    MerchantReferenceCode = uniqueOrderReferenceCode,
                    InvoiceNumber = request.Order.OrderIdForLogs,
                    AllowPartial = "true",
                    LaneId = _laneId
                };

                // Tax goes out only when it is positive, formatted with two decimals: 1.5 →
                // "1.50". A zero or null tax leaves TaxAmount unset.
                if (request.Order?.Tax > 0)
                {
                    fakePayRequest.TaxAmount = request.Order.Tax.ToString("F2");
                }

                var fakePayResponse = _client.ProcessRequest<FakePaySaleRequest, FakePayTransactionResponse>(fakePayRequest, "", request.Order.OrderIdForLogs);

                if (fakePayResponse.Decision != "A")
                {
                    string message = fakePayResponse.Message ?? Resources.RequestFailedWithoutMessage;

                    return new PaymentDeviceSaleResponseSdk(PaymentDeviceResultCodeSdk.Error, message);
                }

                var cardType = GetCardTypeByIssuerName(fakePayResponse.IssuerName);
                var paymentType = GetSyratorPaymentType(fakePayResponse.CardType);

                PaymentDeviceSaleResponseSdk response = new PaymentDeviceSaleResponseSdk(PaymentDeviceResultCodeSdk.Success)
                {
                    ExpirationDate = fakePayResponse.ExpiryDate,
                    AccountNumber = fakePayResponse.MaskedCardNumber,
                    ApprovedAmount = fakePayResponse.ApprovedAmount,
                    CardType = cardType,
                    Cardholder = fakePayResponse.NameOnCard,
                    AuthorizationCode = fakePayResponse.ApprovalCode,
                    CardInputMethod = fakePayResponse.EntryMode,
                    MaskedCardNumber = fakePayResponse.MaskedCardNumber,
                    PaymentType = paymentType,
                    PrintData = fakePayResponse.ReceiptText,
                    TipAmount = fakePayResponse.TipAmount,
                    TransactionId = fakePayResponse.TransactionId,
                    RawResponse = fakePayResponse.RawResponse,
                    ReferenceNumber = fakePayResponse.MerchantReferenceCode,
                    InvoiceNumber = fakePayResponse.MerchantReferenceCode,
                    RequestId = fakePayResponse.RequestId
                };

                ProcessPrintData(response.PrintData, fakePayResponse.ApprovedAmount);

                return response;
            }
            catch (Exception ex)
            {
                _logger.LogError(request.Order.OrderIdForLogs, "Sale Error", ex);

                return new PaymentDeviceSaleResponseSdk(PaymentDeviceResultCodeSdk.Error);
            }
        }

        /// <summary>
        /// Case-insensitive reverse of GetFakePayCardType. Empty or unknown text gives None.
        /// </summary>
        private PaymentDevicePaymentTypeSdk GetSyratorPaymentType(string cardTypeText)
        {
            if (string.IsNullOrEmpty(cardTypeText))
            {
                return PaymentDevicePaymentTypeSdk.None;
            }
            switch (cardTypeText.ToLower())
            {
                case "credit":
                    return PaymentDevicePaymentTypeSdk.Credit;
                case "debit":
                    return PaymentDevicePaymentTypeSdk.Debit;
                case "gc":
                    return PaymentDevicePaymentTypeSdk.Gift;
                default:
                    return PaymentDevicePaymentTypeSdk.None;
            }
        }

        /// <summary>
        /// Matches the reply's issuer name without regard to case. Two issuer names share one card
        /// type, and empty or unknown names give None.
        /// </summary>
        private CardTypeSdk GetCardTypeByIssuerName(string issuerName)
        {
            if (string.IsNullOrEmpty(issuerName))
            {
                return CardTypeSdk.None;
            }
            switch (issuerName.ToUpper())
            {
                case "AMEX":
                    return CardTypeSdk.AmericanExpress;
                case "DINERSCLUB":
                    return CardTypeSdk.Diners;
                case "CHINAUNIONPAY":
                case "DISCOVER":
                    return CardTypeSdk.Discover;
                case "JCB":
                    return CardTypeSdk.JCB;
                case "MASTERCARD":
                    return CardTypeSdk.MasterCard;
                case "VISA":
                    return CardTypeSdk.Visa;
                default:
                    return CardTypeSdk.None;
            }
        }

        /// <summary>
        /// Maps payment types to the device's card-type text. Any other type, None included, sends
        /// an empty string.
        /// </summary>
        internal string GetFakePayCardType(PaymentDevicePaymentTypeSdk paymentType)
        {
            switch (paymentType)
            {
                case PaymentDevicePaymentTypeSdk.Credit:
                    return "credit";
                case PaymentDevicePaymentTypeSdk.Debit:
                    return "debit";
                case PaymentDevicePaymentTypeSdk.Gift:
                    return "gc";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Compares enum names because the request uses the device SDK's payment type, while the
        /// value it is compared with comes from the ordering enum. Debit voids go through VoidDebit
        /// as refunds; every other type is sent as a void.
        /// </summary>
        public PaymentDeviceVoidResponseSdk Void(PaymentDeviceVoidRequestSdk request)
        {
            if (request.PaymentType.ToString() == PaymentType.Debit.ToString())
            {
                return VoidDebit(request);
            }
            return VoidInternal(request);
        }
        /// <summary>
        /// Voids the earlier transaction identified by its stored RequestId. The response reports
        /// an empty account number and authorization code and takes its amount, ids and cardholder
        /// name from the reply.
        /// </summary>
        public PaymentDeviceVoidResponseSdk VoidInternal(PaymentDeviceVoidRequestSdk request)
        {
            try
            {
                var fakePayCardType = GetFakePayCardType(request.PaymentType);

                var uniqueOrderReferenceCode = GenerateUniqueReferenceCode(request.Order.Id.ToString());
                var fakePayRequest = new FakePayVoidRequest
                {
                    ClientEnvironment = _clientEnvironment,
                    RequestType = "Void",
                    // The sale's RequestId, kept with the payment and handed back in the void's data.
                    RequestId = request.AdditionalData.GetValue("RequestId")?.ToString(),
                    StoreId = _fakePaySettings.MerchantId,
                    TerminalId = _fakePaySettings.TerminalId,
                    RegisterNumber = _laneId,
                    MerchantReferenceCode = uniqueOrderReferenceCode,
                    InvoiceNumber = request.Order.OrderIdForLogs,
                    LaneId = _laneId
                };
                var fakePayResponse = _client.ProcessRequest<FakePayVoidRequest, FakePayTransactionResponse>(fakePayRequest, "", request.Order.OrderIdForLogs);

                if (fakePayResponse.Decision != "A")
                {
                    string message = fakePayResponse.Message ?? Resources.RequestFailedWithoutMessage;

                    return new PaymentDeviceVoidResponseSdk(PaymentDeviceResultCodeSdk.Error, message);
                }

                PaymentDeviceVoidResponseSdk response = new PaymentDeviceVoidResponseSdk(PaymentDeviceResultCodeSdk.Success)
                {
                    AccountNumber = "",
                    AuthorizationCode = "",
                    ApprovedAmount = fakePayResponse.ApprovedAmount,
                    TransactionId = fakePayResponse.TransactionId,
                    RequestId = fakePayResponse.RequestId,
                    InvoiceNumber = fakePayResponse.MerchantReferenceCode,
                    RawResponse = fakePayResponse.RawResponse,
                    ReferenceNumber = fakePayResponse.MerchantReferenceCode,
                    CardHolderName = fakePayResponse.NameOnCard
                };

                ProcessPrintData(response.PrintData, fakePayResponse.ApprovedAmount);

                return response;
            }
            catch (Exception ex)
            {
                _logger.LogError(request.Order.OrderIdForLogs, "Void Error", ex);

                return new PaymentDeviceVoidResponseSdk(PaymentDeviceResultCodeSdk.Error);
            }
        }

        /// <summary>
        /// Refunds the base amount plus tip instead of voiding: 20.00 + 3.00 → a refund of 23.00.
        /// The additional data is passed through, and the refund's result code, message and data
        /// are copied into a void response.
        /// </summary>
        private PaymentDeviceVoidResponseSdk VoidDebit(PaymentDeviceVoidRequestSdk request)
        {
            var refundAmount = request.Amount + request.TipAmount;
            var refundRequest = new PaymentDeviceRefundRequestSdk(request.Order, refundAmount, request.PaymentType, request.AdditionalData);
            var response = Refund(refundRequest);
            return new PaymentDeviceVoidResponseSdk(response.ResultCode, response.Message, response.AdditionalData);
        }

        /// <summary>
        /// Pulls the application id out of the header entry of the EMV data. A missing key leaves
        /// the header null, so Regex.Match throws; the error is logged and an empty string
        /// returned. Because \w* can match nothing, "AID: " followed directly by a space also
        /// yields an empty result.
        /// </summary>
        public string ExtractEMVData(Dictionary<string, string> emvData)
        {
            string aid = "";
            try
            {
                emvData.TryGetValue(PaymentDeviceFieldSdk.FiservHeader.ToString(), out string emvHeader);
                Match m = Regex.Match(emvHeader, @"AID: (\w*)");
                if (m.Success)
                {
                    aid = m.Groups[1].Value;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError("",
                    $"Error while extracting FakePay EMVData.",
                    ex);
            }
            // Returns "AID: " followed by the captured value, such as "AID: SOLMEREN123", or an empty
            // string when no AID was found.
            return string.IsNullOrEmpty(aid) ? "" : $"AID: {aid}";
        }
    }
}
