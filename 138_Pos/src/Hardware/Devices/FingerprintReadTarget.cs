using System;
using Pos.Windows;

namespace Pos.Hardware.Devices
{
		internal class FingerprintReadTarget
		{
			#region Constructor

			internal FingerprintReadTarget(Action<IFingerprintData> readAction)
			{
				// Fingerprint subscriptions are not tied to a screen element: the last one
				// subscribed gets the sample.
				_readAction = readAction;
			}
			#endregion

			#region Internal Properties

			internal Action<IFingerprintData> ReadAction => _readAction;
			#endregion

			#region Private Instance Fields

			private readonly Action<IFingerprintData> _readAction;
			#endregion
		}
}
