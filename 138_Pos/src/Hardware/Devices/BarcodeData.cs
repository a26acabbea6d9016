using System.Windows;
using Pos.Windows;

namespace Pos.Hardware.Devices
{
		/// <summary>
		/// Holds information for barcode reader events.
		/// </summary>
		public class BarcodeData : IBarcodeData
		{
			#region Constructor

			/// <summary>
			/// Initializes a new instance of the <see cref="BarcodeData"/> class.
			/// </summary>
			/// <param name="data">Raw data for the barcode.</param>
			public BarcodeData(string data)
			{
				// Stores the raw barcode text unchanged.
				_data = data;
			}
			#endregion

			#region Properties

			/// <summary>
			/// Raw barcode text as passed to the constructor.
			/// </summary>
			public string Data => _data;

			#endregion

			#region Private Instance Fields

			private readonly string _data;
			#endregion
		}
}
