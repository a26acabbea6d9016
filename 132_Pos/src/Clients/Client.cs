#region Using Statements

using System;

using Syrator;

#endregion

namespace Pos.Clients {
	#region ClientStatus

	/// <summary>
	/// Offline is zero, so an unset status reads as offline.
	/// </summary>
	public enum ClientStatus : byte {
		Offline,
		Online,
		SynchronizationFailure,
		Unsynchronized,
		// not yet known (read only by the client core's synchronization tracker, 179)
		Unknown,
		// the terminal's connection states as the client core's status services (179) report them
		None,
		Connected,
		Disconnected,
		ConnectedToServer,
		Syncing,
		SyncError
	}

	#endregion

	#region TerminalType

	public enum TerminalType : byte {
		AdminPortal,
		CustomerPortal,
		Kitchen,
		LaborScheduler,
		SettingsEditor,
		Register,
		Hostess,
		SupportPortal,
		LocationHost,
		/// <summary>
		/// Kept so that the positions of the later members do not shift.
		/// </summary>
		[Obsolete]
		Kiosk,
		WebService,
		CustomerPortalMobile,
		MobileApp,
		OrderConfirmation,
		// read only by the client core's event controller (179)
		Ereceipt,
		KDS,
		POS,
		// the master register of the other terminal model the data feed (161) names; no terminal here has it
		MasterRegister
	}

	#endregion
}
