/*
 * Data contract for a job and the permissions and defaults it grants. Most members are flags,
 * alongside a few ids, limits and lists. It has no behavior, so every flag defaults to false.
 */
namespace Syrator.InStoreFrontendService.Contracts.EmployeeData
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A job as the service sends it (the terminal maps it to Pos.Job; ShiftBreakTypes becomes ShiftBreakTypeIds).
    /// </summary>
    public class Job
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

        public bool ClockInAutomatically { get; set; }

        public bool ClockInRequiresApproval { get; set; }

        public bool ClockOutRequiresApproval { get; set; }

        /// <summary>
        /// Both discount ids are nullable, so either may be absent.
        /// </summary>
        public int? ClockedInDiscountId { get; set; }

        public int? ClockedOutDiscountId { get; set; }

        public bool DeclareTips { get; set; }

        public int DefaultScreenId { get; set; }

        /// <summary>
        /// The schedule, menu and break type lists stay null unless they are set.
        /// </summary>
        public List<DefaultScreenScheduleItem> DefaultScreenScheduleItems { get; set; }

        public int? DefaultSecurityLevelId { get; set; }

        public bool ExcludeOnSalesAndLaborReports { get; set; }

        public bool ExemptFromLaborSchedule { get; set; }

        public string ExportCode { get; set; }

        public bool GroupItemsBySeat { get; set; }

        public int Id { get; set; }

        public bool IndicateTrainingModeOnKitchenChits { get; set; }

        public bool IsBartender { get; set; }

        public bool IsDeleted { get; set; }

        public bool IsDeliveryDispatcher { get; set; }

        public bool IsDeliveryDriver { get; set; }

        public bool IsHostess { get; set; }

        public bool ItemLookup { get; set; }

        public int LaneId { get; set; }

        /// <summary>
        /// LastUpdated is a DateTime without offset.
        /// </summary>
        public DateTime LastUpdated { get; set; }

        public bool LimitShiftBreakTypes { get; set; }

        /// <summary>
        /// LimitedDestinationId, LaneId, SectionId and the screen ids are non-nullable, so an unset
        /// one reads as 0.
        /// </summary>
        public int LimitedDestinationId { get; set; }

        /// <summary>
        /// The daily discount limits come as a decimal amount and an integer count.
        /// </summary>
        public decimal MaximumDailyDiscountAmount { get; set; }

        public int MaximumDailyDiscountCount { get; set; }

        public List<JobMenu> Menus { get; set; }

        public string Name { get; set; }

        public bool NoCashTransactions { get; set; }

        public bool OrderEntry { get; set; }

        public int OrderScreenId { get; set; }

        public bool RequireTipReporting { get; set; }

        public int SectionId { get; set; }

        public bool SelfBanking { get; set; }

        public bool SelfVoid { get; set; }

        /// <summary>
        /// ShiftBreakTypes holds integer ids rather than break type objects.
        /// </summary>
        public List<int> ShiftBreakTypes { get; set; }

        public bool SuppressBarcodesOnReceipts { get; set; }

        public bool Tabs { get; set; }

        public bool Training { get; set; }
    }
}
