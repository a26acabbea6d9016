/*
 * Describes a newly created job as a flat set of options: login methods, approval requirements,
 * role flags, discount limits and default screens. It also holds nested menu schedules, screen
 * schedule items and an ARGB display color. The nested classes have the same shape as the update
 * message's nested classes but are separate types, so code handling both must map each one on its
 * own. Both schedule lists and the shift-break id list start empty, so a fresh instance holds no
 * null there until a setter assigns one.
 */
using System.Collections.Generic;

namespace Pos.Register.Messaging.Contracts
{
	public class InboundJobCreated
	{
		public bool AllowAddItem { get; set; }

		public string AlternateId { get; set; }

		public bool CanAccessAnyTab { get; set; }

		public bool CanAccessAnyTable { get; set; }

		public bool CanApplyDiscountsOrPromotionsWithoutCashDrawerAssignment { get; set; }

		public bool CanApplyPaymentsOnBehalfOfSelfBankingEmployee { get; set; }

		public bool CanApproveWithoutBeingClockedIn { get; set; }

		public bool CanLogIntoMultipleRegistersAtTheSameTime { get; set; }

		public bool CanLoginWithCard { get; set; }

		public bool CanLoginWithFinger { get; set; }

		public bool CanLoginWithPin { get; set; }

		public bool CannotClose { get; set; }

		public bool CashDrawer { get; set; }

		public bool CheckoutRequiresApproval { get; set; }

		/// <summary>
		/// Nullable here, while the employee snapshot's discount ids are plain ints.
		/// </summary>
		public int? ClockedInDiscountId { get; set; }

		public int? ClockedOutDiscountId { get; set; }

		public bool ClockInAutomatically { get; set; }

		public bool ClockInRequiresApproval { get; set; }

		public bool ClockOutRequiresApproval { get; set; }

		public InboundCreateDisplayColor DisplayColor { get; set; }

		public List<InboundCreateScreenScheduleItem> DefaultScreenScheduleItems { get; set; } = new List<InboundCreateScreenScheduleItem>();

		public int? DefaultSecurityLevelId { get; set; }

		public int DefaultScreenId { get; set; }

		public bool DeclareTips { get; set; }

		public System.Guid EntityId { get; set; }

		public bool ExcludeOnSalesAndLaborReports { get; set; }

		public bool ExemptFromLaborSchedule { get; set; }

		public string ExportCode { get; set; }

		public bool GroupItemsBySeat { get; set; }

		public int Id { get; set; }

		public bool IsBartender { get; set; }

		public bool IsDeliveryDispatcher { get; set; }

		public bool IsDeliveryDriver { get; set; }

		public bool IsHostess { get; set; }

		public bool ItemLookup { get; set; }

		public int LaneId { get; set; }

		public System.DateTimeOffset LastUpdated { get; set; }

		public int LimitedDestinationId { get; set; }

		public bool LimitShiftBreakTypes { get; set; }

		public int LocationType { get; set; }

		public decimal MaximumDailyDiscountAmount { get; set; }

		public int MaximumDailyDiscountCount { get; set; }

		public List<InboundCreateJobMenu> Menus { get; set; } = new List<InboundCreateJobMenu>();

		public string Name { get; set; }

		public bool NoCashTransactions { get; set; }

		public bool OrderEntry { get; set; }

		public int OrderScreenId { get; set; }

		public int SectionId { get; set; }

		public bool SelfBanking { get; set; }

		public bool SelfVoid { get; set; }

		public bool Tabs { get; set; }
		
		public bool Training { get; set; }

		/// <summary>
		/// Starts empty. No rule in this class ties this list to LimitShiftBreakTypes, so either
		/// can be set without the other.
		/// </summary>
		public List<int> ShiftBreakTypeIds { get; set; } = new List<int>();
	}

	public class InboundCreateScreenScheduleItem
	{
		public InboundCreateJobDays DaysAvailable { get; set; }

		public int DefaultScreenId { get; set; }

		/// <summary>
		/// A DateTimeOffset, so the start time carries its UTC offset along with the clock time.
		/// </summary>
		public System.DateTimeOffset StartTime { get; set; }
	}

	public class InboundCreateJobMenu
	{
		public InboundCreateJobDays Days { get; set; }

		public int MenuId { get; set; }

		public System.DateTimeOffset StartTime { get; set; }
	}

	/// <summary>
	/// Each channel is a byte, so every component is held in the range 0 to 255.
	/// </summary>
	public class InboundCreateDisplayColor
	{
		public byte A { get; set; }

		public byte B { get; set; }

		public byte G { get; set; }

		public byte R { get; set; }
	}
}
