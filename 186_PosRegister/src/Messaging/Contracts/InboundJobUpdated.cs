/*
 * Carries a job's settings after an update, using the same property names and types as the
 * job-created message. No shared base type links the two classes, so keeping them in step is left
 * to whoever edits them. The nested schedule, menu and color classes mirror the created versions
 * but are distinct types. The lists start empty on construction. The discount ids and the default
 * security level id are nullable, so an absent value can travel as null.
 */
using System.Collections.Generic;

namespace Pos.Register.Messaging.Contracts
{
	public class InboundJobUpdated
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
		/// Nullable, unlike the plain int discount ids in the employee snapshot.
		/// </summary>
		public int? ClockedInDiscountId { get; set; }

		public int? ClockedOutDiscountId { get; set; }

		public bool ClockInAutomatically { get; set; }

		public bool ClockInRequiresApproval { get; set; }

		public bool ClockOutRequiresApproval { get; set; }

		public bool DeclareTips { get; set; }

		public int? DefaultSecurityLevelId { get; set; }

		public int DefaultScreenId { get; set; }

		public InboundUpdateDisplayColor DisplayColor { get; set; }

		/// <summary>
		/// Starts empty, so a new instance holds an empty list rather than null until a setter
		/// replaces it.
		/// </summary>
		public List<InboundUpdateScreenScheduleItem> DefaultScreenScheduleItems { get; set; } = new List<InboundUpdateScreenScheduleItem>();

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

		public List<InboundUpdateJobMenu> Menus { get; set; } = new List<InboundUpdateJobMenu>();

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
		/// Starts empty. Nothing here ties it to LimitShiftBreakTypes, so either can be set alone.
		/// </summary>
		public List<int> ShiftBreakTypeIds { get; set; } = new List<int>();
	}

	public class InboundUpdateScreenScheduleItem
	{
		public InboundUpdateJobDays DaysAvailable { get; set; }

		public int DefaultScreenId { get; set; }

		/// <summary>
		/// A DateTimeOffset, so the offset travels with the start time.
		/// </summary>
		public System.DateTimeOffset StartTime { get; set; }
	}

	public class InboundUpdateJobMenu
	{
		public InboundUpdateJobDays Days { get; set; }

		public int MenuId { get; set; }

		public System.DateTimeOffset StartTime { get; set; }
	}

	/// <summary>
	/// Byte channels keep each color component in the range 0 to 255.
	/// </summary>
	public class InboundUpdateDisplayColor
    {
		public byte A { get; set; }

		public byte B { get; set; }

		public byte G { get; set; }
		
		public byte R { get; set; }
	}
}
