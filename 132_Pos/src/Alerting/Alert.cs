using System;
using System.Collections.Generic;

namespace Pos.Alerting {
	#region Alert

	/// <summary>
	/// One alert rule as the in-store frontend service hands it out: its type picks the
	/// settings subclass; with LimitLocations set it applies only at the listed locations.
	/// </summary>
	public class Alert {
		public int Id { get; set; }
		public string Name { get; set; }
		public AlertType Type { get; set; }
		public bool Active { get; set; }
		public AlertSettings Settings { get; set; }
		public List<int> RoleIds { get; set; } = new List<int>();
		public bool LimitLocations { get; set; }
		public List<Guid> LocationIds { get; set; } = new List<Guid>();
	}

	#endregion

	#region AlertIf

	public enum AlertIf {
		None = 0,
		LessThan,
		EqualTo,
		GreaterThan
	}

	#endregion

	#region AlertType

	public enum AlertType : short {
		None = 0,
		CashInDrawer = 1,
		DiscountAmount = 2,
		/// <summary>
		/// Kept so that value 3 is not reused.
		/// </summary>
		[Obsolete] TransactionCount = 3,
		PromotionAmount = 4,
		CustomerAssigned = 5,
		VoidAmount = 6,
		Overtime = 7,
		AutoClockOut = 8,
		ShiftExceedsScheduled = 9,
		PaidInOut = 10
	}

	#endregion

	#region NotificationDetailsType

	public enum NotificationDetailsType {
		/// <summary>
		/// The order is alphabetical and does not line up with AlertType, so map between them by
		/// name, not by number.
		/// </summary>
		AutoClockOut = 0,
		CashInDrawer,
		CustomerAssigned,
		DiscountAmount,
		Overtime,
		PaidInOut,
		PromotionAmount,
		ShiftExceedsScheduled,
		VoidAmount
	}

	#endregion
}
