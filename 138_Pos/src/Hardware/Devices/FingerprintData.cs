using Pos.Windows;

namespace Pos.Hardware.Devices
{
		/// <summary>
		/// Holds information for fingerprint reader events.
		/// </summary>
		public class FingerprintData : IFingerprintData
		{
			#region Constructor

			/// <summary>
			/// Initializes a new instance of the <see cref="FingerprintData"/> class.
			/// </summary>
			/// <param name="sample">Fingerprint image.</param>
			public FingerprintData(byte[] sample)
			{
				// Holds the caller's array; later changes to it show through Sample.
				_sample = sample;
			}
			#endregion

			#region Properties

			public byte[] Sample => _sample;

			#endregion

			#region Private Instance Fields

			private readonly byte[] _sample;
			#endregion
		}
}
