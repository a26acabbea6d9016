using System;
using System.Collections.Generic;
using System.Windows;
using Syrator.Hardware.Msr;
using Pos.Windows;

namespace Pos.Hardware.Devices
{
		/// <summary>
		/// Class for handling device events. Device events must be published through here so that the proper windows will respond.
		/// </summary>
		public static class DeviceManager
		{

			#region Static Properties

			/// <summary>
			/// Gets or sets the status of the fingerprint reader.
			/// </summary>
			public static FingerprintReaderStatus FingerprintReaderStatus { get; set; }

			/// <summary>
			/// Always false.
			/// </summary>
			public static bool KeyboardAttached => false;

			#endregion

			#region Static Methods

			/// <summary>
			/// Broadcasts barcode reader events.
			/// </summary>
			/// <param name="data">Raw data for the barcode reader event.</param>
			public static void BroadcastBarcodeEvent(BarcodeData data)
			{
				// Events are dropped, not queued, while a progress bar window is showing.
				if (ProgressBarWindow.IsVisible())
				{
					return;
				}

				if (_barcodeReaderSubscriptions.Count <= 0)
				{
					return;
				}

				// Only the most recent subscriber gets the event; earlier subscribers resume once
				// it unsubscribes.
				BarcodeReadTarget baf = _barcodeReaderSubscriptions.Peek();
				baf.ReadAction(data);
			}

			/// <summary>
			/// Broadcasts cash drawer status changed events.
			/// </summary>
			/// <param name="data">Raw data for the event.</param>
			public static void BroadcastCashDrawerStatusChangedEvent(ICashDrawerStatusChange data)
			{
				if (ProgressBarWindow.IsVisible())
				{
					return;
				}

				if (_cashDrawerStatusSubscriptions.Count <= 0)
				{
					return;
				}

				CashDrawerStatusChangedTarget baf = _cashDrawerStatusSubscriptions.Peek();
				baf.StatusChangeAction(data);
			}

			/// <summary>
			/// Broadcastsfingerprint reader events.
			/// </summary>
			/// <param name="data">Raw data for the fingerprint reader event.</param>
			public static void BroadcastFingerprintEvent(FingerprintData data)
			{
				if (ProgressBarWindow.IsVisible())
				{
					return;
				}

				if (_fingerprintReaderSubscriptions.Count <= 0)
				{
					return;
				}

				FingerprintReadTarget baf = _fingerprintReaderSubscriptions.Peek();
				baf.ReadAction(data);
			}

			/// <summary>
			/// Broadcasts mag stripe reader events.
			/// </summary>
			/// <param name="data">Raw data for the mag stripe reader event.</param>
			public static void BroadcastMagStripeEvent(MagStripeData data)
			{
				if (ProgressBarWindow.IsVisible())
				{
					return;
				}

				if (_magStripeReaderSubscriptions.Count <= 0)
				{
					return;
				}

				MsrReadTarget baf = _magStripeReaderSubscriptions.Peek();
				baf.ReadAction(data);
			}

			public static void HookKeyboardMSR()
			{
				// Replaces any earlier keyboard reader; its Target is set only by later subscribe
				// or unsubscribe calls.
				_keyboardMsr = new KeyboardMsr(BroadcastMagStripeEvent);
			}

			/// <summary>
			/// Subscribes the specified action to be called everytime a raw barcode reader event occurs.
			/// </summary>
			/// <param name="target">The target control which will call the action.</param>
			/// <param name="action">The action to be called.</param>
			public static void SubscribeBarcodeReader(UIElement target, Action<IBarcodeData> action)
			{
				BarcodeReadTarget baf = new BarcodeReadTarget(target, action);
				// Subscriptions form a stack, so each subscribe must be matched by exactly one
				// unsubscribe, in reverse order.
				_barcodeReaderSubscriptions.Push(baf);
			}

			/// <summary>
			/// Subscribes the specified action to be called everytime a raw cash drawer status changed event occurs.
			/// </summary>
			public static void SubscribeCashDrawerStatusChanges(UIElement target, Action<ICashDrawerStatusChange> action)
			{
				CashDrawerStatusChangedTarget baf = new CashDrawerStatusChangedTarget(target, action);
				_cashDrawerStatusSubscriptions.Push(baf);
			}

			/// <summary>
			/// Subscribes the specified action to be called everytime a raw fingerprint reader event occurs.
			/// </summary>
			/// <param name="action">The action to be called.</param>
			public static void SubscribeFingerprintReader(Action<IFingerprintData> action)
			{
				FingerprintReadTarget baf = new FingerprintReadTarget(action);
				_fingerprintReaderSubscriptions.Push(baf);
			}

			/// <summary>
			/// Subscribes the specified action to be called everytime a raw mag stripe reader event occurs.
			/// </summary>
			/// <param name="target">The target control which will call the action.</param>
			/// <param name="action">The action to be called.</param>
			public static void SubscribeMagStripeReader(UIElement target, Action<IMagStripeData> action)
			{
				MsrReadTarget baf = new MsrReadTarget(target, action);
				_magStripeReaderSubscriptions.Push(baf);

				if (_keyboardMsr != null)
				{
					// The keyboard reader follows the newest subscriber's element.
					_keyboardMsr.Target = target;
				}
			}

			/// <summary>
			/// Unsubscribes the last control to subscribe from being called for raw barcode reader events.
			/// </summary>			
			public static void UnsubscribeBarcodeReader()
			{
				// Unsubscribing with nothing subscribed does nothing; the top entry is removed
				// whoever calls.
				if (_barcodeReaderSubscriptions.Count > 0)
				{
					_barcodeReaderSubscriptions.Pop();
				}
			}

			/// <summary>
			/// Unsubscribes the last control to subscribe from being called for raw cash drawer status changed events.
			/// </summary>			
			public static void UnsubscribeCashDrawerStatusChanges()
			{
				if (_cashDrawerStatusSubscriptions.Count > 0)
				{
					_cashDrawerStatusSubscriptions.Pop();
				}
			}

			/// <summary>
			/// Unsubscribes the last control to subscribe from being called for raw fingerprint reader events.
			/// </summary>			
			public static void UnsubscribeFingerprintReader()
			{
				if (_fingerprintReaderSubscriptions.Count > 0)
				{
					_fingerprintReaderSubscriptions.Pop();
				}
			}

			/// <summary>
			/// Unsubscribes the last control to subscribe from being called for raw mag stripe reader events.
			/// </summary>			
			public static void UnsubscribeMagStripeReader()
			{
				if (_magStripeReaderSubscriptions.Count > 0)
				{
					_magStripeReaderSubscriptions.Pop();
				}

				if (_keyboardMsr != null)
				{
					// Points the keyboard reader back to the new top subscriber, or null when none
					// remain.
					_keyboardMsr.Target = _magStripeReaderSubscriptions.Count == 0 ? null : _magStripeReaderSubscriptions.Peek().Target;
				}
			}
			#endregion

			#region Static Instance Fields

			private static readonly Stack<BarcodeReadTarget> _barcodeReaderSubscriptions = new Stack<BarcodeReadTarget>();
			private static readonly Stack<CashDrawerStatusChangedTarget> _cashDrawerStatusSubscriptions = new Stack<CashDrawerStatusChangedTarget>();
			private static readonly Stack<FingerprintReadTarget> _fingerprintReaderSubscriptions = new Stack<FingerprintReadTarget>();
			private static readonly Stack<MsrReadTarget> _magStripeReaderSubscriptions = new Stack<MsrReadTarget>();
			private static KeyboardMsr _keyboardMsr;

		#endregion
		}
}
