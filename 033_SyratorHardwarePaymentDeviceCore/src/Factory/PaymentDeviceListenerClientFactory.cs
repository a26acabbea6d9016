/*
 * Creates the pay-at-table listener client that the settings choose at runtime. The string form of
 * PayAtTableType goes to PaymentDeviceListenerFactory.GetTypeProvider, which looks up a type
 * implementing IPaymentDeviceListenerClient, and Activator builds it with the shared client
 * interface, the logger factory and the print service. Any failure is logged and yields null, so
 * callers must handle a null client.
 */
using Syrator.Hardware.PaymentDevice.Core.Interfaces;
using Syrator.Integration.Settings.Interfaces;
using Pos.Windows;
using System;
using Microsoft.Extensions.Logging;
using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.Core.Factory
{
    public class PaymentDeviceListenerClientFactory
    {
        #region GetClientInterface

        /// <summary>
        /// Read from PosWindowsClient on every access; the value is not cached here.
        /// </summary>
        private static ClientInterface ClientInterface => PosWindowsClient.ClientInterface;

        #endregion

        #region methods

        public static IPaymentDeviceListenerClient InitializePaymentDeviceListenerClient(IPaymentDeviceListenerSettings paymentDeviceListenerSettings, IOrderingPrintService orderingPrintService)
        {
            var logger = PosWindowsClient.Instance.LoggerFactory.CreateLogger(typeof(PaymentDeviceClientFactory).Name);
            try
            {
                // Null settings throw inside the try block, so they are logged and return null
                // like any other failure.
                return CreatePaymentDeviceListenerClientDynamically(orderingPrintService, paymentDeviceListenerSettings.PayAtTableType.ToString());
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error creating instance of " + paymentDeviceListenerSettings?.PayAtTableType.ToString());
            }
            return null;
        }

        #endregion

        #region private methods

        private static IPaymentDeviceListenerClient CreatePaymentDeviceListenerClientDynamically(IOrderingPrintService orderingPrintService, string model)
        {
            var type = PaymentDeviceListenerFactory.GetTypeProvider(typeof(IPaymentDeviceListenerClient), model, PosWindowsClient.Instance.LoggerFactory);
            if (type != null)
            {
                // The found type needs a public constructor taking these four arguments in this
                // order, with the client interface passed twice; otherwise Activator throws and
                // the outer method logs it and returns null.
                return (IPaymentDeviceListenerClient)Activator.CreateInstance(type, ClientInterface, ClientInterface, PosWindowsClient.Instance.LoggerFactory, orderingPrintService);
            }
            return null;
        }

        #endregion
    }
}
