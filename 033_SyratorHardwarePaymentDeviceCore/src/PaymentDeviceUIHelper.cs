/*
 * Runs payment device start-up from the POS UI and turns helper failures into message boxes. For
 * the New flow it only initializes the device. For the Semi flow it initializes, verifies
 * registration on a worker task and, on HostDeviceRegistrationRequired, asks the user whether to
 * register, then runs registration in the background while the verification message is shown.
 * Other flow types do nothing beyond setting the message-box owner. The listener overload reports
 * initialization errors in the same way.
 */
using System.Threading.Tasks;
using System.Windows;
using Syrator.Hardware.PaymentDevice.Core.Helper;
using Syrator.Hardware.PaymentDevice.Core.Resources;
using Syrator.Windows;
using Payment.Common;
using Payment.Common.Structures.PaymentDevice;
using Pos.Utilities;
using Pos.Windows;
using Pos.Windows.Enums;
using Pos.Windows.Interfaces;

namespace Syrator.Hardware.PaymentDevice.Core
{
	internal static  class PaymentDeviceUIHelper
	{
		/// <summary>
		/// Initializes the payment device and shows all warning in a message box
		/// </summary>
		public static void Initialize(IPaymentDevice paymentDevice, int timeout = 0, PosBaseWindow parentWindow = null)
		{
			// This is set before the null check, so message boxes raised here and afterwards are
			// owned by parentWindow, or by the active PosBaseWindow when it is null; nothing in
			// this class resets it.
			PosClientMessageBox.GetOwnerOverride = () => parentWindow ?? Syrator.Windows.WindowHelper.ActiveWindow<PosBaseWindow>();
			Guard.ArgumentNotNull(paymentDevice, nameof(paymentDevice));

			if (paymentDevice.FlowType == PaymentDeviceFlowType.New)
			{
				var initializeResult = PaymentDeviceHelper.Initialize(new PaymentDeviceInitializeRequest(paymentDevice));
				// The top-level message is hidden on every New outcome, success included, and a
				// failure with an empty message shows nothing.
				WindowController.HideTopLevelMessage();
				if (initializeResult.ResultCode != PaymentDeviceResultCode.Success &&
					!string.IsNullOrEmpty(initializeResult.Message))
				{
					PosClientMessageBox.Show(initializeResult.Message);
				}

				return;
			}

			if (paymentDevice.FlowType == PaymentDeviceFlowType.Semi)
			{
				var initializeResult = PaymentDeviceHelper.Initialize(new PaymentDeviceInitializeRequest(paymentDevice));
				if (initializeResult.ResultCode != PaymentDeviceResultCode.Success && !string.IsNullOrEmpty(initializeResult.Message))
				{
					WindowController.HideTopLevelMessage();
					PosClientMessageBox.Show(initializeResult.Message);
					return;
				}

				var verifyRequest = new PaymentDeviceVerifyRegistrationRequest(paymentDevice);
				// A null result means a communication error that VerifyRegistration has already
				// shown, so only the top-level message is cleared.
				var verifyRegistrationResult = VerifyRegistration(verifyRequest);
				if (verifyRegistrationResult == null)
				{
					WindowController.HideTopLevelMessage();
					return;
				}

				// Any code other than HostDeviceRegistrationRequired ends the flow: Success
				// silently, any other code with the device's message.
				if (verifyRegistrationResult.ResultCode != PaymentDeviceResultCode.HostDeviceRegistrationRequired)
				{
					WindowController.HideTopLevelMessage();
					if (verifyRegistrationResult.ResultCode != PaymentDeviceResultCode.Success)
					{
						PosClientMessageBox.Show(verifyRegistrationResult.Message);
						return;
					}

					return;
				}

				WindowController.HideTopLevelMessage();
				// Any answer other than Yes, including the result after the timeout, shows the
				// not-registered message and skips registration.
				if (PosClientMessageBox.Show(Messages.PaymentDeviceNotYetRegistered, MessageBoxButtonType.YesNo, null, timeout) != MessageBoxResult.Yes)
				{
					PosClientMessageBox.Show(Messages.PaymentDeviceNotRegistered, timeout);
					return;
				}

				var isPaymentDeviceRegistered = false;
				PaymentDeviceRegisterResult registerResult = null;
				// Registration runs on a pool task using the verify result's AdditionalData, and
				// the task writes into the captured flag and result locals.
				var registerTask =
					Task.Factory.StartNew(() =>
					{
						var additionalData = verifyRegistrationResult.AdditionalData;
						var request = new PaymentDeviceRegisterRequest(paymentDevice, additionalData);
						registerResult = PaymentDeviceHelper.Register(request);
						if (registerResult.ResultCode == PaymentDeviceResultCode.Success)
						{
							isPaymentDeviceRegistered = true;
						}
					});
				// The continuation is scheduled on the calling thread's synchronization context,
				// so its message box runs on that thread once the thread is free.
				registerTask.ContinueWith(
					t =>
					{
						if (!isPaymentDeviceRegistered && !string.IsNullOrEmpty(registerResult.Message))
						{
							PosClientMessageBox.Show(registerResult.Message);
						}
					},
					TaskScheduler.FromCurrentSynchronizationContext());

				// The verification message is shown while registration may still be running in the
				// background.
				PosClientMessageBox.Show(verifyRegistrationResult.Message);

				// This reads what the task has set once it has finished.
				Task.WaitAny(registerTask);
				// After the wait, a failed registration also shows the not-registered message, in
				// addition to any device message the continuation shows.
				if (!isPaymentDeviceRegistered)
				{
					PosClientMessageBox.Show(Messages.PaymentDeviceNotRegistered);
				}
			}
		}

		/// <summary>
		/// Initializes the payment device listener
		/// </summary>
		public static void Initialize(Syrator.Hardware.PaymentDevice.Core.Interfaces.IPaymentDeviceListener paymentDeviceListener)
		{
			// Nothing is shown on success or when the listener returns an empty error message.
			var initializeResult = PaymentDeviceListenerHelper.Initialize(new PaymentDeviceListenerClients.Request.InitializationRequest(paymentDeviceListener));

			if (initializeResult.ResultCode != PaymentDeviceListenerResultCode.Success &&
				!string.IsNullOrEmpty(initializeResult.ErrorMessage))
			{
				PosClientMessageBox.Show(initializeResult.ErrorMessage);
			}
		}

		private static PaymentDeviceVerifyRegistrationResult VerifyRegistration(PaymentDeviceVerifyRegistrationRequest verifyRegistrationRequest)
		{
			PaymentDeviceVerifyRegistrationResult result = null;
			var verifyRegistrationTask =
					Task.Factory.StartNew(() => PaymentDeviceHelper.VerifyRegistration(verifyRegistrationRequest));

			verifyRegistrationTask.Wait();
			// Wait blocks the caller until verification ends. A CommunicationError is reported
			// here and becomes null; every other code is handed back to Initialize.
			if (verifyRegistrationTask.Result.ResultCode != PaymentDeviceResultCode.CommunicationError)
			{
				result = verifyRegistrationTask.Result;
			}
			else
			{
				PosClientMessageBox.Show(Messages.PaymentDeviceCommunicationError);
			}

			return result;
		}
	}
}
