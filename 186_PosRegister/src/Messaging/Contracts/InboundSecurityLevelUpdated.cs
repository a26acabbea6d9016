/*
 * Carries a security level's rights after an update, with the same property names and types as the
 * created message but no shared base type. An unset bool right reads as false. PermissionIds holds
 * int values, matching the permission messages' int Id rather than their Guid.
 */
using System.Collections.Generic;

namespace Pos.Register.Messaging.Contracts
{
	public class InboundSecurityLevelUpdated
	{
		public bool AllowExcessEmployeeCardUsage { get; set; }

		public bool AddSurcharges { get; set; }

		public bool ApproveCheckout { get; set; }

		public bool ApproveClockIn { get; set; }

		public bool ApproveClockOut { get; set; }

		public bool ApproveDiscounts { get; set; }

		public bool ApproveLoyaltyCards { get; set; }

		public bool ApprovePromotions { get; set; }
		
		public bool ApproveOrderRequestTime { get; set; }

		public bool AssignCharity { get; set; }

		public bool CanAdjustTipsFromAnyTill { get; set; }

		public bool CanCloseOrdersAssignedToDeliveryDrivers { get; set; }

		public bool CanOpenAnyDrawer { get; set; }

		public bool CanUseOthersTills { get; set; }

		public bool DeleteDeposits { get; set; }

		public bool DeleteDiscounts { get; set; }

		public bool DeleteDonations { get; set; }

		public bool DeletePayments { get; set; }

		public bool DeletePromotions { get; set; }

		public bool DeleteSurcharges { get; set; }

		public System.Guid EntityId { get; set; }

		public bool ForceAuthorization { get; set; }

		public bool ForceReconciliation { get; set; }

		public int Id { get; set; }

		public System.DateTimeOffset LastUpdated { get; set; }

		public bool ManageCashDrawers { get; set; }

		public string Name { get; set; }

		/// <summary>
		/// Starts empty on construction, so a level with no permissions holds an empty list rather
		/// than null.
		/// </summary>
		public List<int> PermissionIds { get; set; } = new List<int>();

		public bool OverrideGiftCardLimits { get; set; }

		public bool OverrideMaximumTipPercent { get; set; }

		public bool OverrideDailyLoyaltyCardLimit { get; set; }

		public bool ReopenOrders { get; set; }

		public bool SplitCheck { get; set; }

		public bool SplitItem { get; set; }

		public bool VoidItems { get; set; }
	}
}
