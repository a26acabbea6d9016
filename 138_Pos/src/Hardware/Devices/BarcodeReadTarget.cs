using System;
using System.Windows;
using Pos.Windows;

namespace Pos.Hardware.Devices
{
		/// <summary>
		/// A uielement to action mapping for barcode readers
		/// </summary>
		internal class BarcodeReadTarget
		{
			#region Constructor

			/// <summary>
			/// Initializes a new instance of the <see cref="BarcodeReadTarget" /> class.
			/// </summary>
			internal BarcodeReadTarget(UIElement target, Action<IBarcodeData> readAction)
			{
				// Pairs a screen element with its handler so DeviceManager can stack subscriptions
				// per screen.
				_target = target;
				_readAction = readAction;
			}
			#endregion

			#region Internal Properties

			internal Action<IBarcodeData> ReadAction => _readAction;

			internal UIElement Target => _target;
			#endregion

			#region Private Instance Fields

			private readonly Action<IBarcodeData> _readAction;
			private readonly UIElement _target;
			#endregion
		}
}
