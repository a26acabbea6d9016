using System;

namespace Syrator.InStoreDataMesh.TerminalComponents
{
	/// <summary>
	/// Flags that may be set to control which subsets of data are available from a <see cref="InStoreDataSnapshot"/>.
	/// </summary>
	[Flags]
	public enum InStoreDataTypes
	{
		/// <summary>
		/// No data is required.
		/// </summary>
		None = 0x0,

		/// <summary>
		/// Cash drawers are required. 
		/// </summary>
		CashDrawers = 0x1,

		/// <summary>
		/// Employees are required. 
		/// </summary>
		Employees = 0x2,

		/// <summary>
		/// Items are required.
		/// </summary>
		Items = 0x4,

		/// <summary>
		/// Orders are required.
		/// </summary>
		Orders = 0x8,

		/// <summary>
		/// Parties are required.
		/// </summary>
		Parties = 0x10,

		/// <summary>
		/// Tills are required.
		/// </summary>
		Tills = 0x20,

		/// <summary>
		/// Excess cash notifications are required.
		/// </summary>
		ExcessCashNotifications = 0x40,

		/// <summary>
		/// Skim events are required.
		/// </summary>
		SkimEvents = 0x80,

		/// <summary>
		/// Permission overrides are required.
		/// </summary>
		PermissionOverrides = 0x100,
	}
}
