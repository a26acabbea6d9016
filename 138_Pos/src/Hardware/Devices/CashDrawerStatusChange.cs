using Pos.Windows;

namespace Pos.Hardware.Devices
{
		/// <summary>
		/// Holds information for CashDrawerStatus events.
		/// </summary>
		public class CashDrawerStatusChange : ICashDrawerStatusChange
		{
			#region Constructor

			/// <summary>
			/// Cash drawer status change information.
			/// </summary>			
			/// <param name="drawer">Number of the drawer the event occurred for.</param>
			/// <param name="isCompulsory">Drawer is compulsory.</param>
			/// <param name="status">Raw data for the event.</param>
			public CashDrawerStatusChange(byte drawer, bool isCompulsory, int status)
			{
				// The drawer number is zero based, so drawer 1 arrives as 0.
				_drawer = drawer;
				_isCompulsory = isCompulsory;
				_status = status;
			}
			#endregion

			#region Properties

			/// <summary>
			/// Returns the drawer number (between 0 and 3). I,e; 0 = drawer 1.
			/// </summary>
			public byte Drawer => _drawer;

			/// <summary>
			/// Is the drawer compulsory.
			/// </summary>
			public bool IsCompulsory => _isCompulsory;

			/// <summary>
			/// Raw data for the event.
			/// </summary>
			public int Status => _status;

			#endregion

			#region Private Instance Fields

			private readonly byte _drawer;
			private readonly bool _isCompulsory;
			/// <summary>
			/// Holds the CashDrawerStatus value cast to int, after any inversion done by
			/// DrawerManager.
			/// </summary>
			private readonly int _status;
			#endregion
		}
}
