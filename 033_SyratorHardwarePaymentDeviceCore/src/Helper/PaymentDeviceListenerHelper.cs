/*
 * Lazily resolves the ordering print service and the pay-at-table listener settings, and uses them
 * to create the device listener and its matching client. CreatePaymentDeviceListener stores that
 * client in a static field that every request method shares. It must therefore run before
 * CheckConfirmation, Initialize or any other request; until then
 * CurrentPaymentDeviceListenerClient throws NotSupportedException. Each request method goes
 * through Execute, which rejects a null request, passes it to the shared client and casts the
 * result to the caller's result type.
 */
using Syrator.Credit.Core;
using Syrator.Hardware.PaymentDevice.Core.Factory;
using Syrator.Hardware.PaymentDevice.Core.Interfaces;
using Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients;
using Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Result;
using Syrator.Integration.Settings;
using Syrator.Integration.Settings.Interfaces;
using Syrator.Services;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using Payment.Common;
using Payment.Common.Structures.PaymentDeviceListener;
using Pos;
using Pos.Ordering;
using Pos.Settings;
using Pos.Utilities;
using Pos.Windows;
using System;
using System.Net;

namespace Syrator.Hardware.PaymentDevice.Core.Helper
{
    public static class PaymentDeviceListenerHelper
    {
        #region Local Members
        /// <summary>
        /// Set only by CreatePaymentDeviceListener and replaced on each call to it; read through
        /// CurrentPaymentDeviceListenerClient.
        /// </summary>
        private static IPaymentDeviceListenerClient _currentPaymentDeviceListenerClient;
        /// <summary>
        /// Cached after the first non-null resolution; if resolution yields null, the next read
        /// tries again.
        /// </summary>
        private static IOrderingPrintService _orderingPrintService;
        /// <summary>
        /// Same caching rule as the print service: a null result is not cached, so each read
        /// repeats the lookup until settings are found.
        /// </summary>
        private static IPaymentDeviceListenerSettings _paymentDeviceListenerSettings;
        #endregion

        #region Internal Members
        private static ClientInterface ClientInterface => PosWindowsClient.ClientInterface;

        /// <summary>
        /// Gate for every request path: it throws NotSupportedException rather than returning null
        /// while no client has been created.
        /// </summary>
        internal static IPaymentDeviceListenerClient CurrentPaymentDeviceListenerClient
        {
            get
            {
                if (_currentPaymentDeviceListenerClient == null)
                {
                    throw new NotSupportedException();
                }
                return _currentPaymentDeviceListenerClient;
            }
        }
        #endregion

        #region Public Properties
        public static IOrderingPrintService OrderingPrintService
        {
            get
            {
                if (_orderingPrintService == null)
                {
                    _orderingPrintService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IOrderingPrintService>(false);
                }
                return _orderingPrintService;
            }
        }

        public static IPaymentDeviceListenerSettings PaymentDeviceListenerSettings
        {
            get
            {
                if (_paymentDeviceListenerSettings == null)
                {
                    // Settings are requested for the current client interface, so they follow the
                    // terminal and location that PosWindowsClient exposes.
                    _paymentDeviceListenerSettings = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(false)
                        .GetPaymentDeviceListenerSettings<IPaymentDeviceListenerSettings>(ClientInterface);
                }
                return _paymentDeviceListenerSettings;
            }
        }
        #endregion


        #region Public Methods
        public static CheckConfirmationResult CheckConfirmation(ICheckConfirmationRequest request)
        {
            return Execute<CheckConfirmationResult>(request, (i, j) => i.CheckConfirmation((ICheckConfirmationRequest)j));
        }

        /// <summary>
        /// Linear scan over all open orders. If several orders share the same short id, the first
        /// in enumeration order wins, and -1 means no match.
        /// </summary>
        public static long ConvertShortOrderIdToLongOrderId(int shortOrderId)
        {
            foreach (var order in ClientInterface.Orders.Values)
            {
                if (OrderIdHelper.GetShort(order.Id) == shortOrderId)
                {
                    return order.Id;
                }
            }

            return -1;
        }


        public static IPaymentDeviceListener CreatePaymentDeviceListener()
        {
            if (PaymentDeviceListenerSettings == null) return null;

            // Same conditions as ShouldCreatePaymentDeviceListenerBasedOnLocationSettings; a
            // missing port or a None pay-at-table type yields null and leaves the current client
            // unchanged.
            if (PaymentDeviceListenerSettings.PayAtTableType == PayAtTableType.None || !PaymentDeviceListenerSettings.PortNumber.HasValue) return null;

            // The client is created before the listener, so request handlers triggered by the
            // listener find a client already in place.
            _currentPaymentDeviceListenerClient = PaymentDeviceListenerClientFactory.InitializePaymentDeviceListenerClient(PaymentDeviceListenerSettings, OrderingPrintService);

            // The factory receives the loopback address, the configured port and the terminal id
            // as text.
            return PaymentDeviceListenerFactory.CreatePaymentDeviceListener(PosWindowsClient.Instance.LoggerFactory, PaymentDeviceListenerSettings.PayAtTableType, IPAddress.Loopback, PaymentDeviceListenerSettings.PortNumber.Value, ClientInterface.CurrentTerminalId.ToString());
        }

        /// <summary>
        /// The cast to T throws InvalidCastException if the client returns a BaseResult of another
        /// subtype.
        /// </summary>
        private static T Execute<T>(IBaseListenerRequest requestData, Func<IPaymentDeviceListenerClient, IBaseListenerRequest, BaseResult> action)
            where T : BaseResult
        {
            Guard.ArgumentNotNull(requestData, nameof(requestData));

            return (T)action(CurrentPaymentDeviceListenerClient, requestData);
        }

        public static GetCheckDetailResult GetCheckDetailData(IGetCheckDetailRequest request)
        {
            return Execute<GetCheckDetailResult>(request, (i, j) => i.GetCheckDetailData((IGetCheckDetailRequest)j));
        }

        public static CloseCheckResult GetCloseCheckData(ICloseCheckRequest request)
        {
            return Execute<CloseCheckResult>(request, (i, j) => i.GetCloseCheckData((ICloseCheckRequest)j));
        }

        public static GetConfigResult GetConfigData(IGetConfigRequest request)
        {
            return Execute<GetConfigResult>(request, (i, j) => i.GetConfigData((IGetConfigRequest)j));
        }

        public static LoginResult GetLoginData(ILoginRequest request)
        {
            return Execute<LoginResult>(request, (i, j) => i.GetLoginData((ILoginRequest)j));
        }

        public static InitializationResult Initialize(Interfaces.BraraVo.IInitializationRequest request)
        {
            return Execute<InitializationResult>(request, (i, j) => i.Initialize((Interfaces.BraraVo.IInitializationRequest)j));
        }

        public static PaymentConfirmationResult PaymentConfirmation(IPaymentConfirmationRequest request)
        {
            return Execute<PaymentConfirmationResult>(request, (i, j) => i.PaymentConfirmation((IPaymentConfirmationRequest)j));
        }

        /// <summary>
        /// Returns true only when settings exist, the pay-at-table type is not None and a port
        /// number is set.
        /// </summary>
        public static bool ShouldCreatePaymentDeviceListenerBasedOnLocationSettings()
        {
            if (PaymentDeviceListenerSettings == null)
            {
                return false;
            }

            if (PaymentDeviceListenerSettings.PayAtTableType == PayAtTableType.None || !PaymentDeviceListenerSettings.PortNumber.HasValue) return false;

            return true;
        }
        #endregion
    }
}
