/*
 * Wraps a payment device SDK provider so that typed request objects are serialized, sent to the
 * device one at a time, and turned back into typed responses. The public ProcessRequest validates
 * the request and runs the send through a Polly policy chosen by request type. For parent requests
 * it then follows up with bypass-screen, cancel and close-transaction requests, and the close runs
 * on a background task. All instances share one static lock around SDK calls. Each instance also
 * keeps the last request name and raw response, and uses them to skip a repeated close after an
 * approved one. LastRequestComplete is reset when each typed request starts and set again when a
 * close attempt ends. Initialize is called before requests and Exit at the end, and both are
 * bypassed when the Windows service provider is in use.
 */
using ADSDK;
using Syrator.Core;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.BraraVo.Interfaces;
using Syrator.Hardware.PaymentDevice.BraraVo.PaymentExectionStrategy;
using Syrator.Hardware.PaymentDevice.BraraVo.Policies;
using Syrator.Hardware.PaymentDevice.BraraVo.Provider;
using Syrator.Hardware.PaymentDevice.BraraVo.Request;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using Pos.Windows.Common;
using Polly;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using ResourceMessages = Syrator.Hardware.PaymentDevice.BraraVo.Resources.Messages;

namespace Syrator.Hardware.PaymentDevice.BraraVo;

public class BraraVoExternalSDK : IBraraVoExternalSDK, IDisposable
{
    /// <summary>
    /// Static, so init, exit and request calls from every instance of this class reach the SDK one
    /// at a time.
    /// </summary>
    private static readonly object _braravoRequestLock = new object();
    private string _appID;
    private string _beltetraID;
    private string _configFilePath;
    /// <summary>
    /// _lastRequest holds the type name of the last sent request and _lastResponse its raw or
    /// synthetic response; ProcessRequest(string) compares them to drop a second close after an
    /// approved one.
    /// </summary>
    private string _lastRequest;
    private string _lastResponse;
    private ILogger _logger;
    private string _posID;
    private readonly IADSDKProvider _sdkProvider;
    private IRequestResponseSerializer _serializer;
    private BraraVoValidationHelper _validationHelper;
    private IMessageBox _messageBox;
    /// <summary>
    /// Initialize treats this response code as success rather than as an error.
    /// </summary>
    private const string BRARAVO_DUPLICATE_INIT_CODE = "40051";
    /// <summary>
    /// Milliseconds to pause after an approved card BIN request; read once in the constructor.
    /// </summary>
    private readonly int _postGetCardBinDelay;
    private IBraraVoRequestPolicyProvider _braraVoRequestPolicyProvider;
    /// <summary>
    /// Replaced on every typed ProcessRequest call with a policy built from GetPolicyConfig for
    /// that request.
    /// </summary>
    private Policy<BraraVoBaseResponse> _braravoPolicy;
    private IBraraVoConfig _payConfig;

    /// <summary>
    /// Starts signalled. It is reset at the start of each typed ProcessRequest and set again only
    /// in CloseTransaction's finally block, so a waiter blocks until a close attempt has ended.
    /// </summary>
    public ManualResetEvent LastRequestComplete { get; }

    public BraraVoExternalSDK(IRequestResponseSerializer serializer, ILoggerFactory loggerFactory, IBraraVoRequestPolicyProvider braraVoRequestPolicyProvider, IBraraVoConfig braraVoConfig, string registerId, IADSDKProvider sdkProvider)
    {
        // All three IDs take the register id, or "1" when it is null, so POSID, APPID and CCTID
        // always match.
        _appID = registerId ?? "1";
        _posID = registerId ?? "1";
        _beltetraID = registerId ?? "1";
        // Folder under the application base directory that is sent to the SDK in the
        // initialization request.
        _configFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PaymentDevice\\BraraVo");
        _logger = loggerFactory.CreateLogger<BraraVoExternalSDK>();
        _serializer = serializer;
        _lastRequest = "";

        _validationHelper = new BraraVoValidationHelper();
        // The factory receives the validation helper and serializer, so both must be assigned
        // before this line.
        _sdkProvider = new ADSDKProviderFactory().Create(sdkProvider, loggerFactory, _validationHelper, _serializer);

        LastRequestComplete = new ManualResetEvent(true);
        _braraVoRequestPolicyProvider = braraVoRequestPolicyProvider;
        _payConfig = braraVoConfig;
        // Must run after _payConfig is assigned, because ReadGetCardBinDelay reads from it.
        _postGetCardBinDelay = ReadGetCardBinDelay();
        _messageBox = new Pos.Windows.Common.MessageBox();
    }

    /// <summary>
    /// Uses the BraraVoConfig singleton and passes a null provider for the factory to resolve.
    /// </summary>
    public BraraVoExternalSDK(IRequestResponseSerializer serializer, ILoggerFactory loggerFactory, IBraraVoRequestPolicyProvider braraVoRequestPolicyProvider, string registerId)
    : this(serializer, loggerFactory, braraVoRequestPolicyProvider, BraraVoConfig.Instance, registerId, null)
    { }

    private int ReadGetCardBinDelay()
    {
        // A value of "1500" gives a 1500 ms pause. A missing or non-numeric value fails TryParse
        // and gives 0, which means no pause.
        var configValue = _payConfig.GetValue("Telbedor.GetCardBinDelay");
        return int.TryParse(configValue, out int result) ? result : 0;
    }

    /// <summary>
    /// Chooses the DLL provider when the service lookup returns false, and the Windows service
    /// provider otherwise.
    /// </summary>
    private IADSDKProvider GetASDKProvider(ILoggerFactory loggerFactory)
    {
        if (!IsTelbedorWindowsServiceInstalled())
        {
            return new ADSDKProvider();
        }

        return new ADSDKWindowsServiceProvider(loggerFactory, _validationHelper, _serializer);
    }

    /// <summary>
    /// Returns true for any service status, stopped included. A failure while listing services
    /// counts as not installed.
    /// </summary>
    private bool IsTelbedorWindowsServiceInstalled()
    {
        try
        {
            var service = ServiceController.GetServices().FirstOrDefault(sc => sc.ServiceName == "TelbedorEnterpriseSDK");
            if (service == null)
            {
                _logger.LogInformation("Telbedor windows service is not installed");
                return false;
            }

            _logger.LogInformation($"Telbedor windows service is {service.Status}");
            return true;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Either Telbedor windows service is not installed or failed to find that, Dll mode will be used.");
            return false;
        }
    }

    /// <summary>
    /// Reuses the IDs of the given response and sends its ResponseText as the reason, or "Unknown".
    /// It goes through the typed ProcessRequest, but a bypass is a child request, so it triggers no
    /// further follow-ups. Failures are only logged, so the cleanup sequence keeps going.
    /// </summary>
    private void ByPassScreen(BraraVoBaseResponse response)
    {
        var request = new BraraVoBypassScreenRequest()
        {
            POSID = response.POSID,
            APPID = response.APPID,
            CCTID = response.CCTID,
            ByPassReason = response.ResponseText ?? "Unknown",
            ClerkID = "0",
        };

        try
        {
            ProcessRequest<BraraVoBypassScreenRequest, BraraVoBypassScreenResponse>(request);
        }
        catch (Exception ex)
        {
            _logger.LogWarning("BraraVo BypassScreen request exception:" + Environment.NewLine + ex.Message);
        }
    }

    /// <summary>
    /// Stamps the cancel with the current local date as MMddyyyy and time as HHmmss, in the
    /// invariant culture. Failures are logged as warnings and are not thrown.
    /// </summary>
    private void CancelLastTransaction(BraraVoBaseResponse response)
    {
        var request = new BraraVoCancelLastTransRequest()
        {
            POSID = response.POSID,
            APPID = response.APPID,
            CCTID = response.CCTID,
            ClerkID = "0",
            GaldeNoTicketNum = string.Empty,
            TransactionIdentifier = string.Empty,
            Date = DateTime.Now.ToString("MMddyyyy", CultureInfo.InvariantCulture),
            Time = DateTime.Now.ToString("HHmmss", CultureInfo.InvariantCulture),
        };

        try
        {
            ProcessRequest<BraraVoCancelLastTransRequest, BraraVoCancelLastTransResponse>(request);
        }
        catch (Exception ex)
        {
            _logger.LogWarning("BraraVo CancelLastTransaction request exception:" + Environment.NewLine + ex.Message);
        }
    }

    /// <summary>
    /// Takes object so it fits Action&lt;object&gt; for PerformAsyncCall. It also runs inline from
    /// HandleProcessRequestExceptions. The finally block signals LastRequestComplete even on the
    /// early return for a null or non-response argument.
    /// </summary>
    private void CloseTransaction(object originalResponse)
    {
        try
        {
            if (originalResponse == null || !(originalResponse is BraraVoBaseResponse))
            {
                _logger.LogWarning("BraraVo CloseTransaction method:" + Environment.NewLine +
                    "originalResponse: " + SerializeObjectToJSON(originalResponse)
                );
                return;
            }

            // Waits one second through the overridable Sleep before sending the close.
            Sleep(1000);

            BraraVoBaseResponse prevResponse = (BraraVoBaseResponse)originalResponse;

            string reasonCode;
            // "00000" becomes APPROVED and "30001" becomes CANCELLED. Any other code, a null one
            // included, falls to the default "CloseTransaction".
            switch (prevResponse.ResponseCode)
            {
                case "00000":
                    reasonCode = "APPROVED";
                    break;
                case "30001":
                    reasonCode = "CANCELLED";
                    break;
                default:
                    reasonCode = "CloseTransaction";
                    break;
            }

            var request = new BraraVoCloseTransactionRequest()
            {
                POSID = prevResponse.POSID,
                APPID = prevResponse.APPID,
                CCTID = prevResponse.CCTID,
                CloseReasonCode = reasonCode,
                OrigGaldeNoTicketNum = string.Empty,
                ECOMMInfo = new ECOMMInfo()
                {
                    MerchantIdentifier = string.Empty,
                    StoreId = string.Empty,
                    TerminalId = string.Empty,
                }
            };

            try
            {
                // The policy from GetPolicyConfig repeats this close while the code is not
                // "00000". ProcessRequest(string) also returns null without sending when the
                // previous request was an approved close.
                ProcessRequest<BraraVoCloseTransactionRequest, BraraVoCloseTransactionResponse>(request);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("BraraVo CloseTransaction request exception:" + Environment.NewLine + ex.Message);
            }
        }
        catch (Exception ex)
        {
            _logger.LogWarning("BraraVo CloseTransaction request exception:" + Environment.NewLine + ex.Message);
        }
        finally
        {
            _ = LastRequestComplete.Set();
        }
    }

    /// <summary>
    /// Holds the shared lock so the exit cannot overlap a request or an init.
    /// </summary>
    private string ExitADSDK(string reqStr)
    {
        lock (_braravoRequestLock)
        {
            return _sdkProvider.ExitADSDK(reqStr);
        }
    }

    /// <summary>
    /// Returns early for the Windows service provider. Otherwise it sends an exit with this
    /// instance's IDs and only logs failures.
    /// </summary>
    public void Exit()
    {
        if (_sdkProvider is ADSDKWindowsServiceProvider)
        {
            _logger.LogDebug("Exiting the \"Exit\" BraraVo request since Windows service provider is used");
            return;
        }

        var request = new BraraVoExitRequest()
        {
            POSID = _posID,
            APPID = _appID,
            CCTID = _beltetraID,
        };
        var errMsg = "";
        var resStr = "";
        try
        {
            var reqStr = _serializer.SerializeRequest(request);
            _logger.LogInformation("Sending BraraVo Exit request:" + Environment.NewLine + reqStr);
            // SafeXMLFormat only re-indents the text; a response that does not parse is logged
            // exactly as received.
            resStr = SafeXMLFormat(ExitADSDK(reqStr));
            _logger.LogInformation("Received BraraVo Exit response:" + Environment.NewLine + resStr);

            var response = _serializer.DeserializeResponse<BraraVoExitResponse>(resStr);
            if (response.ResponseCode != "00000")
            {
                errMsg = response.ResponseText;
            }
        }
        catch (Exception ex)
        {
            // Appends the raw response so the log shows the text that failed to deserialize.
            errMsg = errMsg + ex.Message + Environment.NewLine + resStr;
        }

        if (!string.IsNullOrWhiteSpace(errMsg))
        {
            _logger.LogError("Error on Braravo Exit:" + Environment.NewLine + errMsg);
        }
    }

    private string InitADSDK(string reqStr)
    {
        lock (_braravoRequestLock)
        {
            return _sdkProvider.InitADSDK(reqStr);
        }
    }

    /// <summary>
    /// Initializes the BraraVo Pinpad device.
    /// </summary>
    public string Initialize()
    {
        // The service provider gets a null request, and its return value is passed back without
        // logging or the error prefix added below.
        if (_sdkProvider is ADSDKWindowsServiceProvider)
        {
            return _sdkProvider.InitADSDK(null);
        }

        var request = new BraraVoInitializationRequest()
        {
            POSID = _posID,
            APPID = _appID,
            CCTID = _beltetraID,
            ConfigFilePath = _configFilePath,
        };

        // An empty string means success; any other value is the error text for the caller.
        var errMsg = string.Empty;

        try
        {
            var reqStr = _serializer.SerializeRequest(request);

            _logger.LogInformation("Sending BraraVo Initialization request:" + Environment.NewLine + reqStr);
            var resStr = SafeXMLFormat(InitADSDK(reqStr));
            _logger.LogInformation("Received BraraVo Initialization response:" + Environment.NewLine + resStr);

            // An empty reply returns the unexpected-response message straight away, without the
            // prefix added at the end of the method.
            if (string.IsNullOrWhiteSpace(resStr))
            {
                errMsg = string.Format(ResourceMessages.UnexpectedResponse, "BraraVo");
                _logger.LogError(errMsg);
                return errMsg;
            }

            var response = _serializer.DeserializeResponse<BraraVoInitializationResponse>(resStr);
            if (response.ResponseCode != "00000")
            {
                // A duplicate-initialization reply is logged and leaves errMsg empty, so the
                // caller sees success.
                if (response.ResponseCode == BRARAVO_DUPLICATE_INIT_CODE)
                {
                    _logger.LogInformation($"Duplicate calls for BraraVo payment device initialization.");
                }
                else
                {
                    errMsg = response.ResponseText;
                }
            }
        }
        catch (Exception ex)
        {
            errMsg = ex.Message;
        }

        if (!string.IsNullOrWhiteSpace(errMsg))
        {
            errMsg = "BraraVo payment device initialization error: " + errMsg;
            _logger.LogWarning(errMsg);
        }
        return errMsg;
    }

    /// <summary>
    /// True only for a card BIN request answered with "00000". Such a request skips the close and
    /// the timeout cancel, and gets the configured pause.
    /// </summary>
    private bool IsApprovedSharedSessionRequest(BraraVoBaseRequest request, string responseCode)
    {
        // Don't need to close transaction for approved get card bin message
        if (request is BraraVoGetCardBINRequest && responseCode == "00000")
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The task is not awaited, so exceptions thrown inside the action never reach this catch; only
    /// a failure to schedule it does. Being virtual, an override can run the action inline.
    /// </summary>
    protected virtual void PerformAsyncCall(Action<object> action, BraraVoBaseResponse previousResponse)
    {
        try
        {
            Task.Factory.StartNew(
               () => action(previousResponse),
                TaskCreationOptions.PreferFairness
            );
        }
        catch (Exception ex)
        {
            _logger.LogError($"Exception on BraraVo PerformAsyncCall:{Environment.NewLine}{ex.Message}");
        }
    }

    private void ProcessedClosedTransaction(BraraVoBaseRequest request, BraraVoBaseResponse response)
    {
        // A null response passes a null code, which is not approved, so the close is still
        // scheduled; CloseTransaction then logs it and only signals the event.
        var isApprovedSharedSessionRequest = IsApprovedSharedSessionRequest(request, response?.ResponseCode);
        if (!isApprovedSharedSessionRequest)
        {
            PerformAsyncCall(CloseTransaction, response);
        }
    }

    /// <summary>
    /// Sends a request to the SDK and returns the raw response.
    /// Is non-reentrant so that only one request is processed at a time.
    /// Does NOT implement retry logic.
    /// </summary>
    private string ProcessRequest(string reqStr, string reqName, out long elapsedMilliseconds, out bool syratorTimeoutOccurred)
    {
        string ret;
        // Stays -1 when the method returns early for a skipped duplicate close.
        elapsedMilliseconds = -1;
        syratorTimeoutOccurred = false;
        var sw = new Stopwatch();

        lock (_braravoRequestLock)
        {
            // The SDK is skipped only when the last request was also a close and its raw response
            // contains the approval code. The method then returns null, which DeserializeResponse
            // turns into a null response.
            if (reqName == _lastRequest)
            {
                if (reqName == nameof(BraraVoCloseTransactionRequest))
                {
                    if (!string.IsNullOrEmpty(_lastResponse) && _lastResponse.Contains("<ResponseCode>00000</ResponseCode>"))
                    {
                        return null;
                    }
                }
            }

            _lastRequest = reqName;
            // The SDK call runs on a pool task so that the wait can be bounded. The stopwatch
            // inside the task times only the SDK call, and the lock stays held for the whole wait.
            var task = Task.Run(() =>
            {
                sw.Start();
                ret = _sdkProvider.ProcessRequest(reqStr);
                sw.Stop();
                return ret;
            });

            var timeOutMilliSeconds = 90_000d;
            // After 90 seconds the wait gives up; the task is not cancelled, and its later result
            // is never read.
            var isCompletedSuccessfully = task.Wait(TimeSpan.FromMilliseconds(timeOutMilliSeconds));
            if (isCompletedSuccessfully)
            {
                ret = task.Result;
            }
            else
            {
                // timeout occurred
                syratorTimeoutOccurred = true;
                // A local timeout gets a synthetic response built with SerializeRequest(...,
                // true); card BIN requests get their own timeout type. APPID is filled from
                // _posID, which always holds the same value as _appID.
                if (reqName == nameof(BraraVoGetCardBINRequest))
                {
                    var timeoutResponse = new BraraVoGetCardBINTimeoutResponse()
                    {
                        POSID = _posID,
                        APPID = _posID,
                        CCTID = _beltetraID
                    };
                    ret = _serializer.SerializeRequest(timeoutResponse, true);
                }
                else
                {
                    var timeoutResponse = new BraraVoTimeoutResponse()
                    {
                        POSID = _posID,
                        APPID = _posID,
                        CCTID = _beltetraID
                    };
                    ret = _serializer.SerializeRequest(timeoutResponse, true);
                }
            }

            // Keeps the real or synthetic response for the duplicate-close check on the next call.
            _lastResponse = ret;
        }
        // After a timeout the stopwatch may still be running, so this reads the time elapsed so
        // far.
        elapsedMilliseconds = sw.ElapsedMilliseconds;
        return ret;
    }

    /// <summary>
    /// Represents the main request handling function for BraraVo payment and tender requests.
    /// </summary>
    /// <param name="request">An object containing the request to be sent to the device.</param>
    /// <returns>An object containing an instance of an appropriate response class.</returns>
    public T2 ProcessRequest<T1, T2>(T1 request)
        where T1 : BraraVoBaseRequest
        where T2 : BraraVoBaseResponse
    {
        // An invalid request never reaches the SDK and does not touch LastRequestComplete. It gets
        // a fresh T2 with only ResponseText set, which needs T2 to have a public parameterless
        // constructor.
        BraraVoRequestValidationResult isValid = _validationHelper.ValidateRequest(request);
        if (!isValid.IsValid)
        {
            _logger.LogError("BraraVo request validation error: " + isValid.ErrorMessage);
            var initResponse = (T2)Activator.CreateInstance(typeof(T2));
            initResponse.ResponseText = isValid.ErrorMessage;
            return initResponse;
        }

        T2 response = null;

        bool syratorTimeoutOccurred = false;
        LastRequestComplete.Reset();
        // The response is still null here, so only the request type decides the retry rule.
        var policyConfig = GetPolicyConfig<BraraVoBaseRequest, BraraVoBaseResponse>(request, response);
        _braravoPolicy = _braraVoRequestPolicyProvider.GetBraraVoRequestPolicy<BraraVoBaseRequest, BraraVoBaseResponse>(policyConfig.Item1, policyConfig.Item2);

        try
        {
            // The policy repeats the delegate on results matched by its predicate. After the last
            // attempt, syratorTimeoutOccurred holds that attempt's value.
            response = (T2)_braravoPolicy.Execute(() => (BraraVoBaseResponse)ProcessRequestWithPolicy<T1, T2>(request, out syratorTimeoutOccurred));
            return HandleProcessRequestResponse(request, response, syratorTimeoutOccurred);
        }
        catch
        {
            // Generate a transaction error response instead of passing the exception on.
            response = HandleProcessRequestExceptions<T1, T2>(request);
            // The error path still sends bypass, cancel and close for parent requests before this
            // returns.
            return response;
        }
    }

    /// <summary>
    /// Gets the polly policy configuration based on the BraraVo request; allows each request to 
    /// set their own response criteria to be used for retry filtering.
    /// </summary>
    private Tuple<Func<T2, bool>, int> GetPolicyConfig<T1, T2>(T1 request, T2 response)
        where T1 : BraraVoBaseRequest
        where T2 : BraraVoBaseResponse
    {
        // Close Transaction
        if (request is BraraVoCloseTransactionRequest)
        {
            // Retrying when close transaction response not approved
            Func<T2, bool> policyFunc = new Func<T2, bool>((res) => (((BraraVoBaseResponse)res)?.ResponseCode != "00000"));
            // A close is repeated whenever the code is not "00000", including when the response
            // itself is null.
            int maxRetryCount = 2;
            return new Tuple<Func<T2, bool>, int>(policyFunc, maxRetryCount);
        }

        else
        {
            // Default Policy 
            Func<T2, bool> policyFunc = new Func<T2, bool>((res) => (((BraraVoBaseResponse)res)?.ResponseCode == "40099" || ((BraraVoBaseResponse)res)?.ResponseCode == "30203"));
            // Other requests are repeated only for codes "40099" and "30203". Both branches pass a
            // count of 2 to the policy provider.
            int maxRetryCount = 2;
            return new Tuple<Func<T2, bool>, int>(policyFunc, maxRetryCount);
        }
    }

    /// <summary>
    /// Placeholder texts show in the log which stage failed. The exception is rethrown so that the
    /// policy and the public caller can handle it.
    /// </summary>
    private T2 ProcessRequestWithPolicy<T1, T2>(T1 request, out bool syratorTimeoutOccurred)
        where T1 : BraraVoBaseRequest
        where T2 : BraraVoBaseResponse
    {
        string sdkName = _sdkProvider.GetType().Name;
        string reqTypeName = typeof(T1).Name;
        string nl = Environment.NewLine;
        string reqStr = "Request not yet serialized";
        string resStr = "Response not yet deserialized";

        try
        {
            reqStr = _serializer.SerializeRequest(request);
            reqStr = AddPaymentTypeNodeIfSimulatorIsOn(reqStr, request, sdkName);
            _logger.LogInformation("Sending BraraVo-" + sdkName + " " + reqTypeName + " request:" + nl + reqStr);
            // The request type name is stored as _lastRequest for the duplicate-close check.
            resStr = SafeXMLFormat(ProcessRequest(reqStr, typeof(T1).Name, out long elapsedMilliseconds, out syratorTimeoutOccurred));
            _logger.LogInformation($"Received BraraVo-{sdkName} {reqTypeName} response ({elapsedMilliseconds} ms):{nl}{resStr}");

            return DeserializeResponse<T2>(resStr);
        }
        catch (Exception ex)
        {
            string errMsg = "Exception thrown processing BraraVo " + typeof(T1).Name + " request..." + nl +
                            "Request:" + nl + reqStr + nl +
                            "Response (raw):" + nl + resStr + nl +
                            "Error: " + ex.Message;
            _logger.LogError(errMsg);

            throw; // bubbling up for retry
        }

    }

    /// <summary>
    /// An empty or whitespace response yields null instead of a parse exception.
    /// </summary>
    private T2 DeserializeResponse<T2>(string responseStr) where T2 : BraraVoBaseResponse
    {
        return !string.IsNullOrWhiteSpace(responseStr)
            ? _serializer.DeserializeResponse<T2>(responseStr)
            : null;
    }

    /// <summary>
    /// An invalid response is turned into a generated error response, preferring the device's
    /// ResponseText over the validator's message. A valid parent response gets the follow-up steps,
    /// and a valid child response is returned as it is.
    /// </summary>
    private T2 HandleProcessRequestResponse<T1, T2>(T1 request, T2 response, bool syratorTimeoutOccurred)
        where T1 : BraraVoBaseRequest
        where T2 : BraraVoBaseResponse
    {
        var resValidation = _validationHelper.ValidateResponse(response);
        if (!resValidation.IsValid)
        {
            string msg = string.IsNullOrWhiteSpace(((BraraVoBaseResponse)response)?.ResponseText) ? resValidation.ErrorMessage : ((BraraVoBaseResponse)response)?.ResponseText;
            response = HandleProcessRequestExceptions<T1, T2>(request, msg);
        }
        else if (IsParentRequest(request))
        {
            CompleteTransaction(request, response, resValidation.IsValid, syratorTimeoutOccurred);
        }

        return response;
    }

    /// <summary>
    /// Order matters: timeout bypass and cancel run synchronously first, then the close is
    /// scheduled, then the card BIN pause runs. Only HandleProcessRequestResponse calls this, and
    /// always with a valid response.
    /// </summary>
    private void CompleteTransaction<T1, T2>(T1 request, T2 response, bool isValidResponse, bool syratorTimeoutOccurred)
        where T1 : BraraVoBaseRequest
        where T2 : BraraVoBaseResponse
    {
        HandleErrorCode(request, response, syratorTimeoutOccurred);
        ProcessedClosedTransaction(request, response);

        bool isApprovedSharedSessionRequest = IsApprovedSharedSessionRequest(request, response?.ResponseCode);
        if (isApprovedSharedSessionRequest && isValidResponse)
        {
            Sleep(_postGetCardBinDelay);
        }
    }

    private void HandleErrorCode<T1, T2>(T1 request, T2 response, bool syratorTimeoutOccurred)
        where T1 : BraraVoBaseRequest
        where T2 : BraraVoBaseResponse
    {
        // Only code "40003" leads to timeout handling; any other code does nothing here.
        if (response?.ResponseCode == "40003")
        {
            HandleTransactionTimeout(request, response, syratorTimeoutOccurred);
        }
    }

    private void HandleTransactionTimeout<T1, T2>(T1 request, T2 response, bool syratorTimeoutOccurred)
        where T1 : BraraVoBaseRequest
        where T2 : BraraVoBaseResponse
    {
        string transType = typeof(T1).Name;
        // "syrator" means the 90 second local wait expired; "telbedor" means the device itself reported
        // the timeout with the same code.
        string timeoutType = syratorTimeoutOccurred ? "syrator" : "telbedor";
        _logger.LogInformation($"BraraVo {timeoutType} timeout occured with '{transType}'");

        // Only the local 90-second timeout sends the bypass and, unless the request is an approved
        // card BIN, a cancel. A device-reported timeout is only logged.
        if (syratorTimeoutOccurred)
        {
            ByPassScreen(response);
            if (!IsApprovedSharedSessionRequest(request, response.ResponseCode))
            {
                CancelLastTransaction(response);
            }
        }
    }

    /// <summary>
    /// For parent requests it builds a response carrying the request's IDs, then sends bypass, an
    /// optional cancel and a synchronous close, so LastRequestComplete is signalled before it
    /// returns. The follow-ups are child requests, so their own failures return null here instead
    /// of repeating the cleanup. The `as` cast yields null when the generated error response is not
    /// a T2.
    /// </summary>
    private T2 HandleProcessRequestExceptions<T1, T2>(T1 request, string errorMessage = null)
        where T1 : BraraVoBaseRequest
        where T2 : BraraVoBaseResponse
    {
        if (IsParentRequest(request))
        {
            var response = new BraraVoBaseResponse()
            {
                APPID = request.APPID,
                CCTID = request.CCTID,
                POSID = request.POSID,
            };
            ByPassScreen(response);
            // Cancel is sent only when the expected response type is exactly BraraVoTransResponse;
            // subclasses do not qualify.
            if (typeof(T2) == typeof(BraraVoTransResponse))
            {
                CancelLastTransaction(response);
            }
            CloseTransaction(response);
            return _validationHelper.GenerateTransactionErrorResponse(errorMessage ?? Properties.Resources.TransactionError) as T2;
        }
        return default(T2);
    }

    /// <summary>
    /// Used to determine whether a request is a parent transaction or not.
    /// Does not include CloseTransaction and bypass screen requests since they
    /// are child requests.
    /// </summary>
    private bool IsParentRequest<T1>(T1 request) where T1 : BraraVoBaseRequest
    {
        // Every other request type, card BIN included, counts as a parent and gets follow-up
        // handling.
        return !(request is BraraVoCloseTransactionRequest ||
               request is BraraVoBypassScreenRequest ||
               request is BraraVoCancelLastTransRequest);
    }

    private void ShowClientMessage(string message)
    {
        // Runs the message box on the WPF UI thread, and Invoke waits for the delegate to finish.
        // It needs Application.Current to be set.
        Application.Current.Dispatcher.Invoke(() =>
        {
            _messageBox.Show(message);
        });
    }

    private string SafeXMLFormat(string xmlStr)
    {
        try
        {
            // Parseable XML comes back re-indented. Anything else, null included, is returned
            // unchanged by the catch.
            var xml = XDocument.Parse(xmlStr);
            return xml.ToString();
        }
        catch
        {
            return xmlStr;
        }
    }

    private string SerializeObjectToJSON(object responseObject)
    {
        try
        {
            // A null or unconvertible object is logged as an empty string instead of throwing.
            return JObject.FromObject(responseObject).ToString();
        }
        catch
        {
            return "";
        }
    }

    #region Implement IDisposable
    public void Dispose()
    {
        Dispose(true);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Once the event is disposed, the Reset in a later typed ProcessRequest throws
            // ObjectDisposedException.
            LastRequestComplete.Dispose();
        }
    }

    protected virtual void Sleep(int wait = 1000)
    {
        // Virtual, so an override can replace the real blocking wait; the default is 1000 ms.
        Thread.Sleep(wait);
    }

    /// <summary>
    /// Adds the payment type node to the SDK simulators' request when simulator is used. This allows the user to
    /// specify which card type they'd like to select when making request.
    /// </summary>
    private string AddPaymentTypeNodeIfSimulatorIsOn(string strRequest, dynamic request, string sdkName)
    {
        // Append PaymentType to the simulator request
        if (sdkName.ToUpper() == nameof(ADSDKSimulatorProvider).ToUpper() && request is BraraVoTransRequest)
        {
            // Runs only when the provider type name equals the simulator provider's name, ignoring
            // case, and the request is a BraraVoTransRequest. Because request is dynamic,
            // PaymentType is resolved at run time.
            var xRequest = new XmlDocument();
            xRequest.LoadXml(strRequest);

            XmlNode root = xRequest.DocumentElement;
            XmlElement paymentType = xRequest.CreateElement("PaymentType");
            // A null PaymentType leaves the element empty.
            paymentType.InnerText = request.PaymentType?.ToString();
            root.AppendChild(paymentType);

            // Reassigned here so the returned XML holds PaymentType even when TableProvider is not
            // added.
            strRequest = xRequest.InnerXml;
            // Append TableProvider to the simulator request
            string strStackTrace = Environment.StackTrace;
            // TableProvider is added only when the current call stack text contains the listener
            // client's name.
            if (strStackTrace.Contains("BraraVoPaymentDeviceListenerClient"))
            {
                XmlElement tableProvider = xRequest.CreateElement("TableProvider");
                tableProvider.InnerText = "true";
                root.AppendChild(tableProvider);

                strRequest = xRequest.InnerXml;
            }
        }

        return strRequest;
    }

    #endregion Implement IDisposable

}
