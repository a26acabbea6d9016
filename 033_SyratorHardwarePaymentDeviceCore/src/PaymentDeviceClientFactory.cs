using System;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.PaymentDevice.Core
{
	/// <summary>
	/// Factory for the manager abstractions
	/// </summary>
	public class PaymentDeviceClientFactory
	{
		private static Pos.Windows.ClientInterface ClientInterface
		{
			get { return Pos.Windows.PosWindowsClient.ClientInterface; }
		}

		/// <summary>
		/// Initializes an instance of IPaymentDeviceClient
		/// </summary>
		/// <param name="paymentDeviceSettings">The payment device settings.</param>
		/// <param name="orderingPrintService">The ordering print service</param>
		/// <returns>An instance of IPaymentDeviceClient may create a new client if any of the following settings are different.</returns>
		public static IPaymentDeviceClient InitializePaymentDeviceClient(Integration.Settings.IPaymentDeviceSettings paymentDeviceSettings, Payment.Common.IOrderingPrintService orderingPrintService)
		{
			// The logger is created outside the try so the catch can still log when creating the
			// client fails.
			var logger = Pos.Windows.PosWindowsClient.Instance.LoggerFactory.CreateLogger(typeof(PaymentDeviceClientFactory).Name);
			try
			{
				// Start the manager.
				if (paymentDeviceSettings != null &&
					paymentDeviceSettings.Model != null &&
					paymentDeviceSettings.Model.ToLowerInvariant() != Pos.PaymentDeviceModel.None.ToString().ToLowerInvariant())
				{
					return PaymentDeviceClientFactory.CreatePaymentDeviceClientDynamically(paymentDeviceSettings.Model.ToString(), orderingPrintService);
				}
			}
			catch (Exception e)
			{
				// Any exception, including a failed constructor lookup, is logged and turned into
				// a null result, so callers must handle null rather than catch.
				logger.LogError(e, "Error creating instance of " + paymentDeviceSettings?.Model);
			}

			return null;
		}

		private static IPaymentDeviceClient CreatePaymentDeviceClientDynamically(string model, Payment.Common.IOrderingPrintService orderingPrintService)
		{
			var creatorType = PaymentDeviceFactory.GetTypeProvider(typeof(IPaymentDeviceClient), model, Pos.Windows.PosWindowsClient.Instance.LoggerFactory);

			if (creatorType != null)
			{
				// The client type needs a public constructor taking (ClientInterface,
				// ClientInterface, IOrderingPrintService). The same ClientInterface object is
				// passed for both interface arguments. If no such constructor exists, Activator
				// throws and the caller logs it.
				return (IPaymentDeviceClient)Activator.CreateInstance(creatorType, PaymentDeviceClientFactory.ClientInterface, PaymentDeviceClientFactory.ClientInterface, orderingPrintService);
			}

			return null;
		}
	}
}
