/*
 * Turns pay-at-table listener requests into XML reply strings. ProcessRequest picks a handler by
 * the request's interface type; each handler checks its input, calls the matching
 * PaymentDeviceListenerHelper method and maps the result onto a response object with a response
 * code and text. ProcessRequest then stamps ApplicationId and the terminal id onto the response
 * and serializes it through ToXmlString without namespace declarations. A null handler result is
 * replaced by a generic error response from GetErrorResponse, and any exception becomes a plain
 * "Error: ..." string. Approved check confirmations are saved in SessionCacheContainer by
 * BeltetraId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using Syrator.Hardware.PaymentDevice.Core.Helper;
using Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Result;
using Syrator.Hardware.PaymentDevice.BraraVo.Cache;
using Syrator.Hardware.PaymentDevice.BraraVo.Interfaces;
using Syrator.Hardware.PaymentDevice.BraraVo.Resources;
using Syrator.TableService.Dto.EXTERNALSOURCEDONTUSE;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Response;
using System.Xml.Linq;
using System.Xml.Serialization;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Enums;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using EnumsNET;
using Microsoft.Extensions.Logging;
using Payment.Common.Structures.PaymentDevice;
using GetCheckDetailResult = Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Result.GetCheckDetailResult;
using ILoginResponse = Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces.ILoginResponse;
using PaymentDeviceListenerResultCode = Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    public class RequestProcessor : IRequestProcessor
    {
        private readonly ILogger<IRequestProcessor> _logger;

        public RequestProcessor(ILoggerFactory loggerFactory)
        {
            // The logger category is the IRequestProcessor interface rather than this class, so
            // entries appear under the interface's name.
            _logger = loggerFactory.CreateLogger<IRequestProcessor>();
        }

        /// <summary>
        /// Returns the serialized response, or an empty string when there is no response or
        /// ToXmlString failed and returned null, so callers get a non-null string in every case.
        /// </summary>
        private string ConvertResponseToXml(IListenerResponse response)
        {
            if (response == null)
            {
                return string.Empty;
            }

            var responseString = ToXmlString(response);
            if (responseString == null)
            {
                _logger.LogWarning($"Null string returned from conversion of response to Xml. Not sending a response.");
                return string.Empty;
            }

            return responseString;
        }

        /// <summary>
        /// Builds a fallback reply with code 40001 and the RequestCouldNotBeProcessed text, copying
        /// the four id fields from the request. Only the five interfaces tested below get one; any
        /// other request type, such as a close-check request, leaves response null and yields an
        /// empty string. The tests run in order, so a request implementing several of these
        /// interfaces gets the first match's response type.
        /// </summary>
        private string GetErrorResponse<TRequest>(TRequest request) where TRequest : IBaseListenerRequest
        {
            IListenerResponse response = null;
            if (request is ICheckConfirmationRequest)
            {
                response = new CheckConfirmationResponse
                {
                    PosId = request.PosId,
                    ApplicationId = request.ApplicationId,
                    BeltetraId = request.BeltetraId,
                    SessionId = request.SessionId,
                    ResponseCode = "40001",
                    ResponseText = Messages.RequestCouldNotBeProcessed
                };
            }
            else if (request is IGetCheckDetailRequest)
            {
                // The nested initializer assigns into the CheckDetail object that the
                // GetCheckDetailResponse constructor already holds rather than creating one, so
                // the code and text land on the check detail and not on the top-level response.
                response = new GetCheckDetailResponse
                {
                    PosId = request.PosId,
                    ApplicationId = request.ApplicationId,
                    BeltetraId = request.BeltetraId,
                    SessionId = request.SessionId,
                    CheckDetail =
                    {
                        ResponseCode = "40001",
                        ResponseText = Messages.RequestCouldNotBeProcessed
                    }
                };
            }
            else if (request is IGetConfigRequest)
            {
                response = new GetConfigResponse
                {
                    PosId = request.PosId,
                    ApplicationId = request.ApplicationId,
                    BeltetraId = request.BeltetraId,
                    SessionId = request.SessionId,
                    ResponseCode = "40001",
                    ResponseText = Messages.RequestCouldNotBeProcessed
                };
            }
            else if (request is ILoginRequest)
            {
                response = new LoginResponse
                {
                    PosId = request.PosId,
                    ApplicationId = request.ApplicationId,
                    BeltetraId = request.BeltetraId,
                    SessionId = request.SessionId,
                    ResponseCode = "40001",
                    ResponseText = Messages.RequestCouldNotBeProcessed
                };
            }
            else if (request is IPaymentConfirmationRequest)
            {
                response = new PaymentConfirmationResponse
                {
                    PosId = request.PosId,
                    ApplicationId = request.ApplicationId,
                    BeltetraId = request.BeltetraId,
                    SessionId = request.SessionId,
                    ResponseCode = "40001",
                    ResponseText = Messages.RequestCouldNotBeProcessed
                };
            }

            return ConvertResponseToXml(response);
        }

        /// <summary>
        /// Declines a null request or one with ClerkId 0 without calling the helper. Otherwise only
        /// a Failed result code declines, with the helper's error message; every other result code
        /// is answered with 00000 and Approved.
        /// </summary>
        private ICheckConfirmationResponse ProcessCheckConfirmationRequest(ICheckConfirmationRequest request)
        {
            if (request == null)
            {
                return new CheckConfirmationResponse
                {
                    ApplicationId = "Not Set",
                    PosId = "Not Set",
                    BeltetraId = "Not Set",
                    SessionId = "Not Set",
                    ResponseCode = "30008",
                    ResponseText = Messages.ResponseDeclined
                };
            }

            if (request.ClerkId == 0) //We do not allow no sale so we will reject it
            {
                return new CheckConfirmationResponse(request, "30008", Messages.ResponseDeclined);
            }

            //Send request
            var checkConfirmationResult = PaymentDeviceListenerHelper.CheckConfirmation(request);

            //Process result
            var response = new CheckConfirmationResponse(request, "", "");
            if (checkConfirmationResult.ResultCode ==
                PaymentDeviceListenerResultCode.Failed)
            {
                response.ResponseCode = "30008";
                response.ResponseText = checkConfirmationResult.ErrorMessage;
            }
            else
            {
                // Only approved confirmations are cached, keyed by the request's BeltetraId.
                response.ResponseCode = "00000";
                response.ResponseText = Messages.Approved;

                //Save off to care for a response timeout in PaymentConfirmation
                SessionCacheContainer.Upsert(request.BeltetraId, request);
            }

            return response;
        }

        /// <summary>
        /// Returns 00000 only on a Success result, and then the response text is the request's
        /// CloseReasonCode rather than a message resource. Any other result code, like a null
        /// request, gives 30008 with ResponseDeclined.
        /// </summary>
        private ICloseCheckResponse ProcessCloseCheckRequest(ICloseCheckRequest request)
        {
            if (request == null)
            {
                _logger.LogError("CloseCheckRequest is null");

                return new CloseCheckResponse
                {
                    ApplicationId = "Not Set",
                    PosId = "Not Set",
                    BeltetraId = "Not Set",
                    SessionId = "Not Set",
                    ResponseCode = "30008",
                    ResponseText = Messages.ResponseDeclined
                };
            }

            var closeCheckResult = PaymentDeviceListenerHelper.GetCloseCheckData(request);
            if (closeCheckResult.ResultCode == PaymentDeviceListenerResultCode.Success)
            {
                return new CloseCheckResponse(request, "00000", request.CloseReasonCode);
            }

            return new CloseCheckResponse(request, "30008", Messages.ResponseDeclined);
        }

        /// <summary>
        /// Copies the helper's matching orders into DTO PosStateOrder objects, keeping each order's
        /// key. The helper's result code and error message are carried over, but the orders are
        /// copied whatever that code is.
        /// </summary>
        private IGetCheckDetailResponse ProcessGetCheckDetailRequest(IGetCheckDetailRequest request)
        {
            if (request == null)
            {
                _logger.LogError("Request was null");
                // A null request yields a bare response with no ids or orders.
                return new GetCheckDetailResponse();
            }
            var checkDetailResult = PaymentDeviceListenerHelper.GetCheckDetailData(request);

            //Process the result.
            var result = new Syrator.TableService.Dto.EXTERNALSOURCEDONTUSE.GetCheckDetailResult((Syrator.TableService.Dto.EXTERNALSOURCEDONTUSE.PaymentDeviceListenerResultCode)checkDetailResult.ResultCode, checkDetailResult.ErrorMessage);
            foreach (var matchingOrder in checkDetailResult.MatchingOrders)
            {
                var order = new PosStateOrder()
                {
                    OwnerDisplayName = matchingOrder.Value.OwnerDisplayName,
                    LongOrderId = matchingOrder.Value.Id,
                    Total = matchingOrder.Value.Balance,
                    OrderItems = new List<PosStateOrderItem>()
                };
                // Regular entries are added first and gift card entries after them, all as
                // PosStateOrderItem lines, with a gift card's Price filling PriceWithModifiers.
                // Example: an order with two items and one gift card becomes three lines in that
                // order.
                foreach (var item in matchingOrder.Value.Entries.GetItems())
                {
                    order.OrderItems.Add(new PosStateOrderItem()
                    {
                        PriceWithModifiers = item.PriceWithModifiers,
                        Description = item.Description
                    });
                }
                foreach (var gc in matchingOrder.Value.Entries.GiftCardItems)
                {
                    order.OrderItems.Add(new PosStateOrderItem()
                    {
                        PriceWithModifiers = gc.Price,
                        Description = gc.Description
                    });
                }
                result.MatchingOrders.Add(matchingOrder.Key, order);
            }
            return new GetCheckDetailResponse(request, result);

        }

        /// <summary>
        /// A non-Success result is logged, falling back to the request's XmlRootName when the
        /// helper gave no error message, and answered with null, which ProcessRequest turns into
        /// the 40001 response from GetErrorResponse.
        /// </summary>
        private IGetConfigResponse ProcessGetConfigRequest(IGetConfigRequest request)
        {
            var result = PaymentDeviceListenerHelper.GetConfigData(request);

            //Process the Configiuration data result.
            if (result.ResultCode != PaymentDeviceListenerResultCode.Success)
            {
                _logger.LogError(result.ErrorMessage ?? $"Request type {request.XmlRootName} was not processed successfully.");
                return null;
            }
            // The PIN length limits go to the constructor. The ApplicationId, PosId and BeltetraId
            // set here are overwritten by ProcessRequest before serialization.
            var response = new GetConfigResponse(request, result.MinimumPinLength, result.MaximumPinLength)
            {
                Configuration =
                {
                    TipEligible = result.PromptForTip
                        ? TipEligibleTypes.Prompt.AsString(EnumFormat.UnderlyingValue)
                        : TipEligibleTypes.NoPrompt.AsString(EnumFormat.UnderlyingValue)
                },
                ResponseCode = "00000",
                ResponseText = Messages.PromptApprovedText,
                ApplicationId = "1",
                PosId = result.PosId,
                BeltetraId = result.BeltetraId
            };

            return response;
        }

        /// <summary>
        /// A blank or whitespace PIN is declined with NoPinEntered before the helper is called. The
        /// response's last argument is the employee id as text on success and an empty string on
        /// every declined path.
        /// </summary>
        private ILoginResponse ProcessLoginRequest(ILoginRequest request)
        {
            if (request == null)
            {
                _logger.LogError("LoginRequest is null");

                return new LoginResponse
                {
                    ApplicationId = "Not Set",
                    PosId = "Not Set",
                    BeltetraId = "Not Set",
                    SessionId = "Not Set",
                    ResponseCode = "30008",
                    ResponseText = Messages.ResponseDeclined
                };
            }

            if (string.IsNullOrWhiteSpace(request.EmployeePIN))
            {
                return new LoginResponse(request, "30008", Messages.NoPinEntered, string.Empty);
            }

            var loginResult = PaymentDeviceListenerHelper.GetLoginData(request);

            if (loginResult.ResultCode == PaymentDeviceListenerResultCode.Success)
            {
                // The code and text are written back onto the helper's result object and then
                // passed from there into the response constructor.
                loginResult.ResponseCode = "00000";
                loginResult.ResponseText = Messages.ResponseSuccess;

                return new LoginResponse(request, loginResult.ResponseCode, loginResult.ResponseText, loginResult.EmployeeId.ToString());
            }

            loginResult.ResponseCode = "30008";
            loginResult.ResponseText = loginResult.ErrorMessage;
            
            return new LoginResponse(request, loginResult.ResponseCode, loginResult.ResponseText, string.Empty);
        }

        private IPaymentConfirmationResponse ProcessPaymentConfirmationRequest(IPaymentConfirmationRequest request)
        {
            if (request == null)
            {
                _logger.LogError("Request was null");

                return new PaymentConfirmationResponse
                {
                    ApplicationId = "Not Set",
                    PosId = "Not Set",
                    BeltetraId = "Not Set",
                    SessionId = "Not Set",
                    ResponseCode = "30008",
                    ResponseText = Messages.ResponseDeclined
                };
            }

            // Any detail code other than "00000" is logged but still answered with "00000", so the
            // payment flow continues. Missing or empty Details skip this check and are handled by
            // the validation below.
            var firstDetail = request.TransDetailsData?.Details?.FirstOrDefault();
            if (firstDetail != null && firstDetail.ResponseCode != "00000") // Check for timeout
            {
                _logger.LogError(new FormatException(firstDetail.ResponseText),
                    $"{request.GetType().Name} failed. SessionId {request.SessionId}, CCTID: {request.BeltetraId}, Sending approved to continue the payment.");
                return new PaymentConfirmationResponse(request, "00000",
                    Messages.ResponseSuccess);
            }

            // Each check below is a separate action and the list runs all of them, so every
            // missing field is reported together rather than stopping at the first. Field checks
            // record the property name as the message; the details check records a sentence.
            // Example: a blank PosId and a null TransDetailsData give two entries, "PosId" and
            // "TransDetailsData was null", logged one per line, and the reply is 30216.
            var requestValidationResults = new List<ValidationResult>();
            new List<Action>
                {
                    // validate for required data elements
                    () =>
                    {
                        if (string.IsNullOrWhiteSpace(request.PosId))
                        {
                            requestValidationResults.Add(new ValidationResult(nameof(request.PosId)));
                        }
                    },
                    () =>
                    {
                        if (string.IsNullOrWhiteSpace(request.ApplicationId))
                        {
                            requestValidationResults.Add(new ValidationResult(nameof(request.ApplicationId)));
                        }
                    },
                    () =>
                    {
                        if (string.IsNullOrWhiteSpace(request.BeltetraId))
                        {
                            requestValidationResults.Add(new ValidationResult(nameof(request.BeltetraId)));
                        }
                    },
                    () =>
                    {
                        if (string.IsNullOrWhiteSpace(request.GaldeNoTicketNum))
                        {
                            requestValidationResults.Add(new ValidationResult(nameof(request.GaldeNoTicketNum)));
                        }
                    },
                    () =>
                    {
                        // Any first detail present here has code 00000, since other codes returned
                        // earlier, so this check only catches missing or empty Details.
                        if (request.TransDetailsData != null)
                        {
                            if (request.TransDetailsData.Details != null)
                            {
                                if (!request.TransDetailsData.Details.Any())
                                {
                                    requestValidationResults.Add(new ValidationResult("Details was empty"));
                                }
                            }
                            else
                            {
                                requestValidationResults.Add(new ValidationResult("Details was null"));
                            }
                        }
                        else
                        {
                            requestValidationResults.Add(new ValidationResult("TransDetailsData was null"));
                        }
                    }
                }
                .ForEach(a => { a.Invoke(); });

            if (requestValidationResults.Any())
            {
                var sb = new StringBuilder();
                foreach (var validationResult in requestValidationResults)
                {
                    sb.AppendLine(validationResult.ErrorMessage);
                }
                _logger.LogError(new FormatException(sb.ToString()),
                    $"{request.GetType().Name} request was not valid. SessionId {request.SessionId}, CCTID: {request.BeltetraId}");

                return new PaymentConfirmationResponse(request, "30216",
                    Messages.POSInitiateCancelLastTransaction);
            }

            PaymentConfirmationResult paymentConfirmationResult = null;

            // Reached only when every validation passes; a result code other than Success logs the
            // ids and error and answers 30216 with POSInitiateCancelLastTransaction, the same
            // reply as a failed validation.
            paymentConfirmationResult = PaymentDeviceListenerHelper.PaymentConfirmation(request);

            PaymentConfirmationResponse response;

            if (paymentConfirmationResult.ResultCode == PaymentDeviceListenerResultCode.Success)
            {
                response = new PaymentConfirmationResponse(request, "00000", Messages.ResponseSuccess);
            }
            else
            {
                _logger.LogError($" {request.GetType().Name}, ApplicationId: {request.ApplicationId}, CCTID: {request.BeltetraId}, POSID: {request.PosId}, ResultCode: {paymentConfirmationResult.ResultCode}, ErrorMessage: {paymentConfirmationResult.ErrorMessage}");

                response = new PaymentConfirmationResponse(request, "30216", Messages.POSInitiateCancelLastTransaction);
            }

            // The ids logged here are still the request's; ProcessRequest replaces ApplicationId,
            // PosId and BeltetraId afterwards.
            _logger.LogInformation($" {response.GetType().Name}, ApplicationId: {response.ApplicationId}, CCTID: {response.BeltetraId}, POSID: {response.PosId}, ResponseCode: {response.ResponseCode}, ResponseText: {response.ResponseText}");
            return response;
        }

        /// <summary>
        /// Pattern cases run top to bottom and the first interface the request implements wins, so
        /// reordering them changes which handler a multi-interface request gets. An unsupported
        /// type returns Messages.InvalidRequestMessage as is, without XML conversion, and an
        /// exception returns "Error: " plus its message rather than XML.
        /// </summary>
        public string ProcessRequest<TRequest>(TRequest request, string terminalId) where TRequest : IBaseListenerRequest
        {
            try
            {
                IListenerResponse response;

                switch (request)
                {
                    case ICheckConfirmationRequest checkConfirmationRequest:
                        response = ProcessCheckConfirmationRequest(checkConfirmationRequest);
                        break;

                    case ILoginRequest loginRequest:
                        response = ProcessLoginRequest(loginRequest);
                        break;

                    case IGetConfigRequest getConfigRequest:
                        response = ProcessGetConfigRequest(getConfigRequest);
                        break;

                    case IGetCheckDetailRequest getCheckDetailRequest:
                        response = ProcessGetCheckDetailRequest(getCheckDetailRequest);
                        break;

                    case IPaymentConfirmationRequest paymentConfirmationRequest:
                        response = ProcessPaymentConfirmationRequest(paymentConfirmationRequest);
                        break;

                    case ICloseCheckRequest closeCheckRequest:
                        response = ProcessCloseCheckRequest(closeCheckRequest);
                        break;

                    default:
                        _logger.LogError($"Request type {request.GetType().Name} not supported yet.");
                        return Messages.InvalidRequestMessage;
                }
                
                // Of the handlers above, only ProcessGetConfigRequest returns null, so this
                // fallback yields the 40001 GetConfigResponse.
                if (response == null)
                {
                    _logger.LogWarning($"Request type {request.XmlRootName} could not be processed.");
                    return GetErrorResponse(request);
                }

                // Whatever ids the handler set, the reply carries ApplicationId 1 and the terminal
                // id as both PosId and BeltetraId.
                response.ApplicationId = "1";
                response.PosId = terminalId;
                response.BeltetraId = terminalId;
                return ConvertResponseToXml(response);
            }
            catch (Exception x)
            {
                _logger.LogError(x, "Error during ProcessRequest execution.");
                return $"Error: {x.Message}";
            }
        }
            
        /// <summary>
        /// Serializes by the object's runtime type, so a response passed in as an interface still
        /// writes all members of its concrete class. Any failure, including a null obj, is logged
        /// as a warning and returns null.
        /// </summary>
        protected string ToXmlString<T>(T obj) where T : class
        {
            try
            {
                using (var sw = new System.IO.StringWriter())
                {
                    var serializer = new XmlSerializer(obj.GetType());

                    //Do not use the default namespaces for BraraVo XmlBasedListener xml messages.
                    var xmlns =  new XmlSerializerNamespaces();
                    // Mapping the empty prefix to the empty namespace stops XmlSerializer from
                    // adding its default xsi and xsd namespace declarations to the root element.
                    xmlns.Add("","");

                    serializer.Serialize(sw, obj, xmlns);

                    // Re-parsing through XDocument returns indented XML without the XML
                    // declaration that the serializer writes to the StringWriter.
                    return XDocument.Parse(sw.ToString()).ToString();
                }
            }
            catch (Exception x)
            {
                _logger.LogWarning(x, x.Message);
                return null;
            }
        }

        /// <summary>
        /// Runs DataAnnotations validation over all attributed properties, not only Required ones,
        /// because validateAllProperties is true. The tuple holds the verdict, the error messages
        /// joined one per line, and the result list; a valid object gives true, an empty string and
        /// an empty list. A null request makes the ValidationContext constructor throw.
        /// </summary>
        public Tuple<bool, string, List<ValidationResult>> ValidateRequest(object request)
        {
            var valResults = new List<ValidationResult>();
            var context = new ValidationContext(request, serviceProvider: null, items: null);

            if (!Validator.TryValidateObject(request, context, valResults, true))
            {
                var sb = new StringBuilder();
                foreach (var validationResult in valResults)
                {
                    sb.AppendLine(validationResult.ErrorMessage);
                }
                return new Tuple<bool, string, List<ValidationResult>>(false, sb.ToString(), valResults);
            }

            return new Tuple<bool, string, List<ValidationResult>>(true, string.Empty, valResults);
        }
    }
}
