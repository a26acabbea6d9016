using Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Request;
using Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Result;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.Core.Interfaces
{
    /// <summary>
    /// Calls into the pay-at-table listener. Every request carries the client network endpoint, and
    /// the call is aimed at the device behind that endpoint. Initialize must run before the other
    /// calls, because it gives the device the listener IP and port that later calls go through.
    /// CheckConfirmation and PaymentConfirmation both ask whether a check was paid.
    /// CheckConfirmation returns a CheckConfirmationResult, while PaymentConfirmation returns its
    /// answer in the PaymentDeviceBaseResult shape used by ordinary device payments. GetLoginData
    /// reports the employee the POS believes is logged into the device, so it can differ from the
    /// person actually using it. AdjustTip removes the device's ability to take a tip.
    /// PrintTransactionReceipt returns nothing, so the caller gets no result from it.
    /// </summary>
    public interface IPaymentDeviceListenerClient
    {
        /// <summary>
        /// Sends a request to the listener to tell the device to remove the ability to tip via the device.
        /// </summary>
        /// <param name="request">This will include the client network endpoint.</param>
        /// <returns>The result.</returns>
        PaymentDeviceAdjustResult AdjustTip(AdjustTipRequest request);

        /// <summary>
        /// Checks to see if a check has been paid on the payment device, for the given endpoint.
        /// </summary>
        /// <param name="request">This will include the client network endpoint.</param>
        /// <returns>The <see cref="CheckConfirmationResult">result</see>.</returns>
        CheckConfirmationResult CheckConfirmation(ICheckConfirmationRequest request);

        /// <summary>
        /// Gets the details of a check, such as the total amount, tip amount, last four, and other details.
        /// </summary>
        /// <param name="request">This will include the client network endpoint.</param>
        /// <returns>The <see cref="GetCheckDetailResult">result</see>.</returns>
        GetCheckDetailResult GetCheckDetailData(IGetCheckDetailRequest request);

        /// <summary>
        /// Gets the payload needed for when a client closes an order.
        /// </summary>
        /// <param name="request">This will include the client network endpoint.</param>
        /// <returns>The <see cref="CloseCheckResult">result</see> with the <see cref="PaymentDeviceListenerClients.ActionCodes.CloseResponsePayload">payload</see></returns>
        CloseCheckResult GetCloseCheckData(ICloseCheckRequest request);

        /// <summary>
        /// Gets the Source Application ID and Software Version.
        /// </summary>
        /// <param name="request">This will include the client network endpoint.</param>
        /// <returns>The <see cref="GetConfigResult">result</see>.</returns>
        GetConfigResult GetConfigData(IGetConfigRequest request);

        /// <summary>
        /// Gets the login data for the device, ie. who is the employee POS thinks is logged into the device.
        /// </summary>
        /// <param name="request">This will include the client network endpoint.</param>
        /// <returns>The <see cref="LoginResult">result</see> that contains the <see cref="PaymentDeviceListenerClients.ActionCodes.LoginResponsePayload">payload</see>.</returns>
        LoginResult GetLoginData(ILoginRequest request);

        /// <summary>
        /// Sends a request to the listener to initialize the device and set listener IP address and port.
        /// </summary>
        /// <param name="request">This will include the client network endpoint to use for initializing the device, as well as the listener IP and port for subsequent calls to the device.</param>
        /// <returns>The result.</returns>
        InitializationResult Initialize(BraraVo.IInitializationRequest request);

        /// <summary>
        /// Checks to see if a check has been paid on the payment device, for the given endpoint, and returns the response in the form of <see cref="Payment.Common.PaymentDeviceBaseResult"/>
        /// </summary>
        /// <param name="request">This will include the client network endpoint.</param>
        /// <returns>The <see cref="PaymentConfirmationResult">result</see>.</returns>
        PaymentConfirmationResult PaymentConfirmation(IPaymentConfirmationRequest request);

        /// <summary>
        /// Void the transaction
        /// </summary>
        /// <returns>The <see cref="PaymentDeviceVoidResult">result</see>.</returns>
        PaymentDeviceVoidResult Void(VoidRequest request);

        /// <summary>
        /// Sends a request to the listener to tell the device to print a bill, receipt, or report.
        /// </summary>
        /// <param name="payment">This will include the client network endpoint.</param>
        void PrintTransactionReceipt(PrintPayload payment);
    }
}
