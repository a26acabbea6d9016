/*
 * Builds the criteria object that a report of a given ReportType needs, and fills in its common
 * filter values. The one-argument GetBasicReportCriteria maps each supported report type to a new
 * instance of its matching criteria class and stamps the requested type on it. The three-argument
 * overload calls it first, then sets the date range, a date classification worked out by
 * GetDateType, and the location identifiers. Several report types share one criteria class, so the
 * ReportType property, not the runtime class, tells them apart. Types missing from the switch
 * raise NotSupportedException before any date or location value is touched.
 */
using Syrator.Foundation;
using Pos.Reporting;

namespace Pos
{
    /// <summary>
    /// Provides helper methods for ReportCriteriaBase derived types.
    /// </summary>
    public static class ReportCriteriaHelper
    {
        /// <summary>
        /// Gets the basic report criteria.
        /// </summary>
        /// <param name="reportType">The report type.</param>
        /// <param name="dateRange">The Date Range.</param>
        /// <param name="locationIds">The location identifiers.</param>
        public static ReportCriteriaBase GetBasicReportCriteria(ReportType reportType, DateRange dateRange, GuidList locationIds)
        {
            // The criteria object is created first, so an unsupported report type throws
            // NotSupportedException here, before the date range or locations are read. The
            // returned object already carries its ReportType.
            ReportCriteriaBase reportCriteria = GetBasicReportCriteria(reportType);
            // The range is stored as given, null included; GetDateType below treats null as no
            // dates rather than failing.
            reportCriteria.Dates = dateRange;
            // DateType is derived from the same range once, here, and nothing in this helper works
            // it out again. Replacing Dates on the returned object later leaves DateType
            // describing the old range.
            reportCriteria.DateType = GetDateType(dateRange);
            // Location identifiers are assigned as passed, with no check for null, empty or
            // duplicate entries.
            reportCriteria.LocationIds = locationIds;
            // This is the same object the one-argument overload built, now with its common filters
            // set.
            return reportCriteria;
        }

        /// <summary>
        /// Gets the basic report criteria.
        /// </summary>
        /// <param name="reportType">The report type.</param>
        /// <exception cref="System.NotSupportedException"></exception>
        public static ReportCriteriaBase GetBasicReportCriteria(ReportType reportType)
        {
            // Every case below either assigns a new instance or throws, so criteria is never null
            // once the switch completes.
            ReportCriteriaBase criteria = null;
            // Each call returns a fresh instance, so one caller's changes never reach another
            // caller's result. Case order has no effect on which class is chosen, because each
            // enum value can appear in only one case. A report type with no case here falls to the
            // default and throws.
            switch (reportType)
            {
                case ReportType.AddOnPurchasesByDiscount:
                    criteria = new AddOnPurchasesByDiscountCriteria();
                    break;
                case ReportType.AddOnPurchasesByItem:
                    criteria = new AddOnPurchasesByItemCriteria();
                    break;
                case ReportType.AddOnPurchasesByPromotion:
                    criteria = new AddOnPurchasesByPromotionCriteria();
                    break;
                case ReportType.AuditBusinessDate:
                    criteria = new AuditBusinessDateCriteria();
                    break;
                case ReportType.ClockedIn:
                    criteria = new ClockedInCriteria();
                    break;
                // The four comparative reports each get a distinct criteria class rather than
                // sharing one.
                case ReportType.ComparativeHourlySales:
                    criteria = new ComparativeHourlySalesCriteria();
                    break;
                case ReportType.ComparativeSalesSummary:
                    criteria = new ComparativeSalesSummaryCriteria();
                    break;
                case ReportType.ComparativeProductMix:
                    criteria = new ComparativeProductMixCriteria();
                    break;
                case ReportType.ComparativeSalesByDayPart:
                    criteria = new ComparativeSalesByDayPartCriteria();
                    break;
                case ReportType.CreditCardDetail:
                    criteria = new CreditCardDetailCriteria();
                    break;
                case ReportType.CreditCardSummaryByMerchantAccount:
                    criteria = new CreditCardSummaryByMerchantAccountCriteria();
                    break;
                case ReportType.DailyClockInOutSummary:
                    criteria = new DailyClockInOutSummaryCriteria();
                    break;
                case ReportType.DailyMetric:
                    criteria = new DailyMetricCriteria();
                    break;
                case ReportType.DailySalesSummary:
                    criteria = new DailySalesSummaryCriteria();
                    break;
                // These six day-part reports all share PortalSalesCriteria. The ReportType set
                // after the switch is what keeps, for example, DayPartTaxes distinct from
                // DayPartSummary.
                case ReportType.DayPartDiscounts:
                case ReportType.DayPartEmployees:
                case ReportType.DayPartPayments:
                case ReportType.DayPartRevenueCenters:
                case ReportType.DayPartSummary:
                case ReportType.DayPartTaxes:
                    criteria = new PortalSalesCriteria();
                    break;
                case ReportType.DeclaredTips:
                    criteria = new DeclaredTipsCriteria();
                    break;
                case ReportType.DiscountDetail:
                    criteria = new DiscountDetailCriteria();
                    break;
                case ReportType.DiscountGroupSummary:
                    criteria = new DiscountGroupSummaryCriteria();
                    break;
                case ReportType.DiscountSummary:
                    criteria = new DiscountSummaryCriteria();
                    break;
                case ReportType.DonationSummary:
                    criteria = new DonationSummaryCriteria();
                    break;
                case ReportType.EditedShifts:
                    criteria = new EditedShiftsCriteria();
                    break;
                case ReportType.EmployeeBreaks:
                    criteria = new EmployeeBreaksCriteria();
                    break;
                case ReportType.EmployeeCashAccuracy:
                    criteria = new EmployeeCashAccuracyCriteria();
                    break;
                case ReportType.EmployeeDirectory:
                    criteria = new EmployeeDirectoryCriteria();
                    break;
                case ReportType.EmployeeProductivity:
                    criteria = new EmployeeProductivityCriteria();
                    break;
                case ReportType.EmployeeSales:
                    criteria = new EmployeeSalesCriteria();
                    break;
                case ReportType.EmployeeSalesComparisonByItem:
                    criteria = new EmployeeSalesComparisonByItemCriteria();
                    break;
                case ReportType.EmployeeSalesComparisonByRevenueCenter:
                    criteria = new EmployeeSalesComparisonByRevenueCenterCriteria();
                    break;
                case ReportType.EmployeeSalesSummary:
                    criteria = new EmployeeSalesSummaryCriteria();
                    break;
                // The plain and the salary variants of the by-job summary both use the WithSalary
                // criteria class, so the plain report receives the same filter shape.
                case ReportType.EmployeeSummaryByJob:
                case ReportType.EmployeeSummaryByJobWithSalary:
                    criteria = new EmployeeSummaryByJobWithSalaryCriteria();
                    break;
                case ReportType.EmployeeTimecard:
                    criteria = new EmployeeTimecardCriteria();
                    break;
                // The forecasted report reuses ProductMixCriteria, the same class as ProductMix
                // and several of its variants further down.
                case ReportType.ForecastedProductMix:
                    criteria = new ProductMixCriteria();
                    break;
                case ReportType.FourStarTicket:
                    criteria = new FourStarTicketCriteria();
                    break;
                case ReportType.FutureOrderDetail:
                    criteria = new FutureOrderDetailCriteria();
                    break;
                case ReportType.FutureOrderSummary:
                    criteria = new FutureOrderSummaryCriteria();
                    break;
                case ReportType.GiftCardItemsByEmployee:
                    criteria = new GiftCardItemsByEmployeeCriteria();
                    break;
                case ReportType.GiftCardPayment:
                    criteria = new GiftCardPaymentCriteria();
                    break;
                case ReportType.GiftCardSalesSummary:
                    criteria = new GiftCardSalesSummaryCriteria();
                    break;
                case ReportType.GiftCardSalesSummaryByStore:
                    criteria = new GiftCardSalesSummaryByStoreCriteria();
                    break;
                case ReportType.GiftCardSummaryByEmployee:
                    criteria = new GiftCardSummaryByEmployeeCriteria();
                    break;
                case ReportType.GroupDailyMetric:
                    criteria = new GroupDailyMetricCriteria();
                    break;
                case ReportType.HourlySales:
                    criteria = new HourlySalesCriteria();
                    break;
                case ReportType.HourlySalesAndLabor:
                    criteria = new HourlySalesAndLaborCriteria();
                    break;
                case ReportType.HourlySalesAndLaborBySection:
                    criteria = new HourlySalesAndLaborBySectionCriteria();
                    break;
                case ReportType.HourlySalesByDestination:
                    criteria = new HourlySalesByDestinationCriteria();
                    break;
                case ReportType.HourlyLaborByLaborGroup:
                    criteria = new HourlyLaborByLaborGroupCriteria();
                    break;
                case ReportType.HouseAccountDetail:
                    criteria = new HouseAccountDetailCriteria();
                    break;
                case ReportType.HouseAccountSummary:
                    criteria = new HouseAccountSummaryCriteria();
                    break;
                case ReportType.IdealFoodCostByItem:
                    criteria = new IdealFoodCostByItemCriteria();
                    break;
                case ReportType.InactiveCustomerDetail:
                    criteria = new InactiveCustomerDetailCriteria();
                    break;
                case ReportType.ItemGroupComparisonByEmployee:
                    criteria = new ItemGroupComparisonByEmployeeCriteria();
                    break;
                case ReportType.ItemGroupComparisonByLocation:
                    criteria = new ItemGroupComparisonByLocationCriteria();
                    break;
                case ReportType.ItemSalesByEmployee:
                    criteria = new ItemSalesByEmployeeCriteria();
                    break;
                case ReportType.ItemSalesDetail:
                    criteria = new ItemSalesDetailCriteria();
                    break;
                case ReportType.ItemsByRevenueCenter:
                    criteria = new ItemsByRevenueCenterCriteria();
                    break;
                case ReportType.JobSummaryByEmployee:
                    criteria = new JobSummaryByEmployeeCriteria();
                    break;
                case ReportType.KitchenDailyMetric:
                    criteria = new KitchenDailyMetricCriteria();
                    break;
                case ReportType.KitchenPerformance:
                    criteria = new KitchenPerformanceCriteria();
                    break;
                case ReportType.KitchenPerformanceByDayPart:
                    criteria = new KitchenPerformanceByDayPartCriteria();
                    break;
                case ReportType.KitchenPerformanceByDayPartAndHour:
                    criteria = new KitchenPerformanceByDayPartAndHourCriteria();
                    break;
                case ReportType.KitchenPerformanceByHour:
                    criteria = new KitchenPerformanceByHourCriteria();
                    break;
                case ReportType.KitchenSpeedOfServiceByDayPart:
                    criteria = new KitchenSpeedOfServiceByDayPartCriteria();
                    break;
                // The kitchen and the general speed-of-service-by-hour reports share
                // KitchenSpeedOfServiceByHourCriteria.
                case ReportType.KitchenSpeedOfServiceByHour:
                case ReportType.SpeedOfServiceByHour:
                    criteria = new KitchenSpeedOfServiceByHourCriteria();
                    break;
                case ReportType.LaborCostByJob:
                    criteria = new LaborCostByJobCriteria();
                    break;
                case ReportType.LoyaltyAdjustmentDetail:
                    criteria = new LoyaltyAdjustmentDetailCriteria();
                    break;
                case ReportType.LoyaltyEarnedRewardDetail:
                    criteria = new LoyaltyEarnedRewardDetailCriteria();
                    break;
                case ReportType.LoyaltyMemberCountSummary:
                    criteria = new LoyaltyMemberCountSummaryCriteria();
                    break;
                case ReportType.LoyaltyMemberItems:
                    criteria = new LoyaltyMemberItemsCriteria();
                    break;
                case ReportType.LoyaltyMemberSales:
                    criteria = new LoyaltyMemberSalesCriteria();
                    break;
                case ReportType.LoyaltyMemberSalesByDayPart:
                    criteria = new LoyaltyMemberSalesByDayPartCriteria();
                    break;
                case ReportType.LoyaltyMemberSalesByRevenueCenter:
                    criteria = new LoyaltyMemberSalesByRevenueCenterCriteria();
                    break;
                case ReportType.LoyaltyMemberVisitDetail:
                    criteria = new LoyaltyMemberVisitDetailCriteria();
                    break;
                case ReportType.LoyaltyPreTaxSales:
                    criteria = new LoyaltyPreTaxSalesCriteria();
                    break;
                case ReportType.LoyaltyRewardSummaryByPlan:
                    criteria = new LoyaltyRewardSummaryByPlanCriteria();
                    break;
                case ReportType.LoyaltyVisitsByEmployee:
                    criteria = new LoyaltyVisitsByEmployeeCriteria();
                    break;
                case ReportType.ManagerOverrideDetail:
                    criteria = new ManagerOverrideDetailCriteria();
                    break;
                case ReportType.MarketingCampaignDetail:
                    criteria = new MarketingCampaignDetailCriteria();
                    break;
                case ReportType.MarketingCampaignSummary:
                    criteria = new MarketingCampaignSummaryCriteria();
                    break;
                case ReportType.MemberSalesSummary:
                    criteria = new MemberSalesSummaryCriteria();
                    break;
                case ReportType.MenuComparison:
                    criteria = new MenuComparisonCriteria();
                    break;
                case ReportType.ModifierGroupDetail:
                    criteria = new ModifierGroupDetailCriteria();
                    break;
                case ReportType.ModifiersByItem:
                    criteria = new ModifiersByItemCriteria();
                    break;
                case ReportType.NewCustomersByEmployee:
                    criteria = new NewCustomersByEmployeeCriteria();
                    break;
                case ReportType.NewCustomersByLocation:
                    criteria = new NewCustomersByLocationCriteria();
                    break;
                case ReportType.NewCustomersByLocationForYear:
                    criteria = new NewCustomersByLocationForYearCriteria();
                    break;
                case ReportType.Notifications:
                    criteria = new NotificationCriteria();
                    break;
                case ReportType.OpenTill:
                    criteria = new OpenTillCriteria();
                    break;
                case ReportType.OpenOrderDeposit:
                    criteria = new OpenOrderDepositCriteria();
                    break;
                case ReportType.OrderListByDestination:
                    criteria = new OrderListByDestinationCriteria();
                    break;
                case ReportType.PettyAccountDetail:
                    criteria = new PettyAccountDetailCriteria();
                    break;
                // ProductMix and its ByBrand, ByDayPart, ByDestination, ByRevenueCenter and
                // BySection variants each create ProductMixCriteria in separate case blocks.
                // Counting ForecastedProductMix, seven report types end up with that class.
                case ReportType.ProductMix:
                    criteria = new ProductMixCriteria();
                    break;
                case ReportType.ProductMixByBrand:
                    criteria = new ProductMixCriteria();
                    break;
                case ReportType.ProductMixByDayPart:
                    criteria = new ProductMixCriteria();
                    break;
                case ReportType.ProductMixByDestination:
                    criteria = new ProductMixCriteria();
                    break;
                // ByInterval and ByItemGroup are the only product mix variants with criteria
                // classes of their own.
                case ReportType.ProductMixByInterval:
                    criteria = new ProductMixByIntervalCriteria();
                    break;
                case ReportType.ProductMixByItemGroup:
                    criteria = new ProductMixByItemGroupCriteria();
                    break;
                case ReportType.ProductMixByRevenueCenter:
                    criteria = new ProductMixCriteria();
                    break;
                case ReportType.ProductMixBySection:
                    criteria = new ProductMixCriteria();
                    break;
                case ReportType.PromotionDetail:
                    criteria = new PromotionDetailCriteria();
                    break;
                case ReportType.PromotionSummary:
                    criteria = new PromotionSummaryCriteria();
                    break;
                case ReportType.RefundDetail:
                    criteria = new RefundDetailCriteria();
                    break;
                // Two front-of-house reports and seven register reports share
                // RegisterHourlySalesCriteria, told apart only by the ReportType stamped after the
                // switch.
                case ReportType.FohEmployeeSales:
                case ReportType.FohItemAvailability:
                case ReportType.RegisterEmployeesClockedIn:
                case ReportType.RegisterHourly:
                case ReportType.RegisterHourlyLabor:
                case ReportType.RegisterHourlySales:
                case ReportType.RegisterHourlySalesPerLaborHour:
                case ReportType.RegisterHourlyNetSalesPerLaborHour:
                case ReportType.RegisterSummary:
                    criteria = new RegisterHourlySalesCriteria();
                    break;
                case ReportType.ReopenedOrder:
                    criteria = new ReopenedOrderCriteria();
                    break;
                case ReportType.RevenueCenterSalesByDestination:
                    criteria = new RevenueCenterSalesByDestinationCriteria();
                    break;
                case ReportType.RoyaltiesByLocation:
                    criteria = new RoyaltiesByLocationCriteria();
                    break;
                case ReportType.Sales:
                    criteria = new SalesCriteria();
                    break;
                case ReportType.SalesByDay:
                    criteria = new SalesByDayCriteria();
                    break;
                case ReportType.SalesAndCashSummaryByLocation:
                    criteria = new SalesAndCashSummaryByLocationCriteria();
                    break;
                case ReportType.SalesAndLaborSummaryByLocation:
                    criteria = new SalesAndLaborSummaryByLocationCriteria();
                    break;
                case ReportType.SalesByDestination:
                    criteria = new SalesByDestinationCriteria();
                    break;
                case ReportType.SalesByInterval:
                    criteria = new SalesByIntervalCriteria();
                    break;
                // SalesByOrderSourceCriteria declares no members of its own, so this report is
                // filtered only by the base criteria values.
                case ReportType.SalesByOrderSource:
                    criteria = new SalesByOrderSourceCriteria();
                    break;
                case ReportType.SalesBySection:
                    criteria = new SalesBySectionCriteria();
                    break;
                // The SalesSummaryCriteria constructor starts SectionIds as an empty list, so the
                // returned object has no section filter until the caller adds identifiers.
                case ReportType.SalesSummary:
                    criteria = new SalesSummaryCriteria();
                    break;
                case ReportType.SalesSummaryByLocation:
                    criteria = new SalesSummaryByLocationCriteria();
                    break;
                case ReportType.SkimDetail:
                    criteria = new SkimDetailCriteria();
                    break;
                case ReportType.SurchargeSummary:
                    criteria = new SurchargeSummaryCriteria();
                    break;
                case ReportType.SurveyDetail:
                    criteria = new SurveyDetailCriteria();
                    break;
                case ReportType.SurveyQuestionSummary:
                    criteria = new SurveyQuestionSummaryCriteria();
                    break;
                case ReportType.SurveySummary:
                    criteria = new SurveySummaryCriteria();
                    break;
                case ReportType.TaxAuditReport:
                    criteria = new TaxAuditReportCriteria();
                    break;
                // TaxByItemCriteria, TaxExemptSalesCriteria and TaxSummaryCriteria add no members,
                // so these tax reports carry only the base criteria values.
                case ReportType.TaxByItem:
                    criteria = new TaxByItemCriteria();
                    break;
                case ReportType.TaxesByLocation:
                    criteria = new TaxesByLocationCriteria();
                    break;
                case ReportType.TaxExemptSales:
                    criteria = new TaxExemptSalesCriteria();
                    break;
                case ReportType.TaxSummary:
                    criteria = new TaxSummaryCriteria();
                    break;
                // The TenderDetailCriteria constructor starts TenderIds as an empty list rather
                // than null, so callers can add tender identifiers straight away.
                case ReportType.TenderDetail:
                    criteria = new TenderDetailCriteria();
                    break;
                case ReportType.TenderSummary:
                    criteria = new TenderSummaryCriteria();
                    break;
                case ReportType.TillHistory:
                    criteria = new TillHistoryCriteria();
                    break;
                case ReportType.VoidDetails:
                    criteria = new VoidDetailsCriteria();
                    break;
                case ReportType.VoidSummary:
                    criteria = new VoidSummaryCriteria();
                    break;
                case ReportType.WeeklyLaborSchedule:
                    criteria = new WeeklyLaborScheduleCriteria();
                    break;
                // Any ReportType value without a case throws NotSupportedException. This covers
                // enum members added later and integers cast to ReportType, and the exception
                // names no report type.
                default:
                    throw new System.NotSupportedException();
            }

            // The type is stamped after the switch so that shared criteria classes still record
            // the exact report requested. For example, DayPartPayments yields a
            // PortalSalesCriteria whose ReportType is DayPartPayments.
            criteria.ReportType = reportType;
            return criteria;
        }

        /// <summary>
        /// Sorts a range into None, Day, Month or DateRange by checking, in order, for no dates, a
        /// single day and an exact calendar month. The order matters because a range that fits an
        /// earlier case never reaches a later one.
        /// </summary>
        private static ReportDateType GetDateType(DateRange dateRange)
        {
            // A null range, or one with both ends left at DateTime.MinValue (the default of an
            // unset DateTime), means no date filter. A range with only Start at MinValue does not
            // match here and falls through to the later checks.
            if (dateRange == null || (dateRange.Start == System.DateTime.MinValue && dateRange.End == System.DateTime.MinValue))
                return ReportDateType.None;

            // Equal ends, or a set Start with End left at MinValue, count as a single day. The
            // comparison includes the time of day, so midnight and 23:59 on the same date do not
            // match here.
            if (dateRange.Start == dateRange.End || dateRange.End == System.DateTime.MinValue)
                return ReportDateType.Day;

            // A month is recognised only when Start is on day 1 and End equals exactly one month
            // later minus one day, time of day included. Starting at midnight on the 1st of a
            // 31-day month, AddMonths(1) gives the 1st of the next month, and one day less is the
            // 31st at midnight. An End at that moment returns Month, but the 31st at 23:59:59
            // falls to DateRange. For February in a non-leap year the required End is the 28th.
            if (dateRange.Start.Day == 1 && dateRange.End.Equals(dateRange.Start.AddMonths(1).AddDays(-1)))
                return ReportDateType.Month;

            // Everything else, including partial months, multi-month spans and ranges whose End
            // precedes Start, is reported as a general date range.
            return ReportDateType.DateRange;
        }
    }
}
