/*
 * Data contract for a security level: a name, an id, permission flags and a list of further
 * permission ids. It has no behavior, so every flag defaults to false.
 */
namespace Syrator.InStoreFrontendService.Contracts.EmployeeData
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A security level as the service sends it (mapped to Pos.SecurityLevel).
    /// </summary>
    public class SecurityLevel
    {
        public bool AddSurcharges { get; set; }

        public bool AllowExcessEmployeeCardUsage { get; set; }

        public bool ApproveCheckout { get; set; }

        public bool ApproveClockIn { get; set; }

        public bool ApproveClockOut { get; set; }

        public bool ApproveDiscounts { get; set; }

        public bool ApproveLoyaltyCards { get; set; }

        public bool ApproveOrderRequestTime { get; set; }

        public bool ApprovePromotions { get; set; }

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

        public bool ForceAuthorization { get; set; }

        public bool ForceReconciliation { get; set; }

        public int Id { get; set; }

        public bool IsDeleted { get; set; }

        /// <summary>
        /// LastUpdated is a DateTime without offset.
        /// </summary>
        public DateTime LastUpdated { get; set; }

        public bool ManageCashDrawers { get; set; }

        public string Name { get; set; }

        public bool OverrideDailyLoyaltyCardLimit { get; set; }

        public bool OverrideGiftCardLimits { get; set; }

        public bool OverrideMaximumTipPercent { get; set; }

        /// <summary>
        /// PermissionIds stays null unless it is set, so readers must allow for a missing list.
        /// </summary>
        public List<int> PermissionIds { get; set; }

        public bool ReopenOrders { get; set; }

        public bool SplitCheck { get; set; }

        public bool SplitItem { get; set; }

        public bool VoidItems { get; set; }
    }
}
