/*
 * Abstract base for pay-at-table listener clients. It keeps the client interface and location
 * settings given at construction and declares the check, login, configuration, initialization,
 * payment, void, tip and print operations a concrete client must supply. A shared helper reads a
 * field from name-value data by the field's name.
 */
using System;
using Syrator.Hardware.PaymentDevice.Core.Interfaces;
using Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Result;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using Payment.Common;
using Pos.Settings;
using Pos.Utilities;
using Pos.Windows;

namespace Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients
{
    public abstract class PaymentDeviceListenerClient : IPaymentDeviceListenerClient
    {
        #region protected members

        protected ClientInterface ClientInterface { get; }

        protected ILocationSettings Settings { get; }

        /// <summary>
        /// Only subclasses can call this. Both arguments pass through Guard.ArgumentNotNull, and
        /// the returned values are stored in get-only properties, so they cannot change after
        /// construction.
        /// </summary>
        protected PaymentDeviceListenerClient(ClientInterface clientInterface, ILocationSettings locationSettings)
        {
            ClientInterface = Guard.ArgumentNotNull(clientInterface, nameof(clientInterface));
            Settings = Guard.ArgumentNotNull(locationSettings, nameof(locationSettings));
        }

        #endregion

        public abstract CheckConfirmationResult CheckConfirmation(ICheckConfirmationRequest request);

        public abstract GetConfigResult GetConfigData(IGetConfigRequest request);

        public abstract LoginResult GetLoginData(ILoginRequest loginRequest);

        /// <summary>
        /// The parameter type is qualified by namespace, so it is the request interface from
        /// Interfaces.BraraVo.
        /// </summary>
        public abstract InitializationResult Initialize(Interfaces.BraraVo.IInitializationRequest request);

        public abstract GetCheckDetailResult GetCheckDetailData(IGetCheckDetailRequest request);

        public abstract CloseCheckResult GetCloseCheckData(ICloseCheckRequest request);

        public abstract PaymentConfirmationResult PaymentConfirmation(IPaymentConfirmationRequest request);

        /// <summary>
        /// Each subclass decides whether an employee may process a payment and returns that yes or
        /// no paired with a text.
        /// </summary>
        protected abstract Tuple<bool, string> ValidateEmployeeCanProcessPayment(int employeeId);

        #region protected methods

        /// <summary>
        /// Looks the value up under the enum member's name; for example, a field member named
        /// Amount is read with the key "Amount".
        /// </summary>
        protected string GetValue(NameValuePairs nameValuePairs, PaymentDeviceField field)
        {
            return nameValuePairs.GetValue(field.ToString());
        }

        #endregion

        /// <summary>
        /// Void and AdjustTip return the typed device client's result types but take the request
        /// classes from the Request folder.
        /// </summary>
        public abstract PaymentDeviceVoidResult Void(Request.VoidRequest request);

        public abstract PaymentDeviceAdjustResult AdjustTip(Request.AdjustTipRequest request);

        public abstract void PrintTransactionReceipt(Request.PrintPayload printPayLoad);
    }
}
