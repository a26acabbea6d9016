/*
 * Builds a fixed tree of permission rights rooted at Right.All once, when the type is first used,
 * and answers lookups against it. The static constructor runs four builders that attach the
 * General, Settings, Reports and SupportOnly branches to the root through RightInfo.Add and
 * AddRange. It then walks the finished tree once to fill a Right-to-node dictionary and a flat
 * list of every right in depth-first order. A separate list of settings rights is filled by hand
 * alongside the tree while the Settings branch is built, so it holds only what those calls append.
 * The public methods only read these shared collections, and GetName turns a right into display
 * text through the Rights resource set for the current UI culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;

namespace Pos.Groups.Security
{
    /// <summary>
    /// All state lives in static fields that the static constructor fills before any member can be
    /// reached, so every caller in the process shares the same tree and lists.
    /// </summary>
    public static class RightStore
    {
        /// <summary>
        /// Maps each right to its node in the tree. It is filled only by CreateRightInfoLookup
        /// after every branch is built, so it must stay the last step of construction or GetInfo
        /// would throw for nodes attached afterwards.
        /// </summary>
        private static readonly Dictionary<Right, RightInfo> _rightInfoLookup = new Dictionary<Right, RightInfo>();
        /// <summary>
        /// Top node of the tree, for Right.All. Static field initializers run before the static
        /// constructor body, so this node already exists when the builders attach branches to it.
        /// </summary>
        private static readonly RightInfo _rootRightInfo = new RightInfo(Right.All);

        /// <summary>
        /// Every right in the tree in the order the depth-first walk meets it: Right.All first,
        /// then General_All and its children, then Settings_All and its subtree, and so on.
        /// </summary>
        private static readonly List<Right> _allRights = new List<Right>();
        /// <summary>
        /// Settings rights collected by hand, not derived from the tree. A right attached under
        /// Settings_All without a matching Add or AddRange call on this list stays out of
        /// GetAllSettingsRights.
        /// </summary>
        private static readonly List<Right> _allSettingsRights = new List<Right>();

        /// <summary>
        /// Runs once, on first access to RightStore. If any step throws, such as a duplicate right
        /// reaching the dictionary, the runtime wraps the error in a TypeInitializationException
        /// and every later use of RightStore fails the same way.
        /// </summary>
        static RightStore()
        {
            // Building and indexing happen in one call, so the index is made only after every
            // branch exists.
            CreateRightInfoHierarchy();
        }

        /// <summary>
        /// Attaches General_All under the root with one flat level of children. Some rights here
        /// carry a Settings prefix, such as SettingsLocationGroups and SettingsPromoCodes, but they
        /// sit under General_All and are not added to the settings list.
        /// </summary>
        private static void AddGeneral()
        {
            // Add returns the new child node, so the chained AddRange puts these rights one level
            // below General_All rather than directly under the root.
            _rootRightInfo.Add(Right.General_All)
                .AddRange(
                    Right.OrdersOpen,
                    Right.OrdersFuture,
                    Right.OrdersSearch,
                    Right.OrdersDrillDown,
                    Right.EditBudgets,
                    Right.EditDeposits,
                    Right.ViewDeposits,
                    Right.EditRoyalties,
                    Right.LaborEditPayPeriods,
                    Right.LaborScheduler,
                    Right.Users,
                    Right.GroupRoles,
                    Right.Customers,
                    Right.CustomerManualAdjustment,
                    Right.HouseAccounts,
                    Right.EndOfDay,
                    Right.BatchUpdateLoyaltyAdjustment,
                    Right.ExportCustomers,
                    Right.ExportItems,
                    Right.ExportSurveys,
                    Right.ExportLaborToADP,
                    Right.ExportLaborToAlliancePayroll,
                    Right.ExportLaborToPaychex,
                    Right.ExportLaborToPaycom,
                    Right.ExportLaborToPenSoft,
                    Right.ExportSalesToAccuBar,
                    Right.ExportSalesToChefTech,
                    Right.ExportSalesToMAS90,
                    Right.ExportSalesToMicrosoftDynamics,
                    Right.ExportSalesToOptimumControl,
                    Right.ExportSalesToQuickbooks,
                    Right.ExportSettings,
                    Right.SettingsLocationGroups,
                    Right.SettingsProcessorSettings,
                    Right.SettingsPromoCodes,
                    Right.SettingsPromoCodes_Add,
                    Right.SettingsPromoCodes_Delete,
                    Right.SettingsPromoCodes_Export,
                    Right.SettingsScheduledReportSets,
                    Right.SettingsTokenization,
                    Right.SendEmailTemplate,
                    Right.DashboardSales,
                    Right.DashboardTerminalStatuses,
                    Right.RebootRestartTerminals,
                    Right.GeneralSettings_NotificationList,
                    Right.LaborEditShifts,
                    Right.ViewPayRate,
                    Right.SwitchEnvironmentType,
                    Right.CustomFields
                );
        }

        /// <summary>
        /// Builds the Settings_All branch and, step by step, the settings list. Settings_All gets
        /// its children in this order: the employees group, the flat grid rights, the options
        /// group, then the remaining flat rights. The depth-first walk, and so GetAllRights,
        /// follows the same order.
        /// </summary>
        private static void AddSettings()
        {
            // Settings
            RightInfo settings = _rootRightInfo.Add(Right.Settings_All);
            // The group node itself belongs in the settings list, so Settings_All is its first
            // entry.
            _allSettingsRights.Add(Right.Settings_All);

            // Setting Grid
            Right[] settingsGridRights =
            {
                Right.SettingsSave,
                Right.SettingsPublish,
                Right.SettingsChangesetPublisher,
                Right.SettingsAlerts,
                Right.SettingsBrands,
                Right.SettingsCashDrawers,
                Right.SettingsCharities,
                Right.SettingsCustomerAttributes,
                Right.SettingsDayParts,
                Right.SettingsDepositTypes,
                Right.SettingsDestinations,
                Right.SettingsDiscountGroups,
                Right.SettingsDiscounts,
                Right.SettingsEmailTemplates,
                Right.SettingsGiftCardFilters,
                Right.SettingsIntegrations,
                Right.SettingsImages,
                Right.SettingsItemGroups,
                Right.SettingsItems,
                Right.SettingsItemsActive,
                Right.SettingsItemSizeGroups,
                Right.SettingsItemsCost,
                Right.SettingsItemsPrice,
                Right.SettingsItemsPriceCombo,
                Right.SettingsItemsPlu,
                Right.SettingsItemsBrandAllocations,
                Right.SettingsItemsBulkPriceUpdate,
                Right.SettingsJobs,
                Right.SettingsKeyboardShortcuts,
                Right.SettingsKeyIngredients,
                Right.SettingsKitchenDevices,
                Right.SettingsKitchenKeypads,
                Right.SettingsKitchenQueues,
                Right.SettingsVideoGroups,
                Right.SettingsKitchenViews,
                Right.SettingsKitchenKeyIngredientSummaries,
                Right.SettingsLabels,
                Right.SettingsLaborGroups,
                Right.SettingsLanes,
                Right.SettingsLayout,
                Right.SettingsLoyaltyAdjustmentReasons,
                Right.SettingsLoyaltyEvents,
                Right.SettingsLoyaltyCards,
                Right.SettingsLoyaltyPlans,
                Right.SettingsLoyaltyRewards,
                Right.SettingsMarketingCampaigns,
                Right.SettingsMenus,
                Right.SettingsCategories,
                Right.SettingsMenuItems,
                Right.SettingsModifierCodes,
                Right.SettingsModifierGroups,
                Right.SettingsModifierTiers,
                Right.SettingsScreens,
                Right.SettingSounds,
                Right.SettingsTaxesGridAmount,
                Right.SettingsTaxesGridName,
                Right.SettingsDiscountsGridActive,
                Right.SettingsPrinterGroupsPrintersTab,
                Right.SettingsTendersGridActive,
                Right.SettingsTendersGridAvailableForDeposit,
                Right.SettingsDestinationsGridActive,
                Right.SettingsPromotionsGridActive,
                Right.SettingsKitchenQueueVideoGroup,
                Right.SettingsModifierGroupsModifierPrice,
            };

            // Hierarchical Settings
            RightInfo employees = settings.Add(Right.SettingsEmployees_All);
            // Employees_All is a group node with two children, giving three levels below the root:
            // Settings_All, Employees_All, then SettingsEmployees and SchedulePayRateChanges.
            _allSettingsRights.Add(Right.SettingsEmployees_All);

            // Each Add into the tree is paired with an append to the settings list; keep the pairs
            // together when rights are moved or added.
            employees.Add(Right.SettingsEmployees);
            _allSettingsRights.Add(Right.SettingsEmployees);
            employees.Add(Right.SchedulePayRateChanges);
            _allSettingsRights.Add(Right.SchedulePayRateChanges);

            // All grid rights become direct children of Settings_All, next to the employees group.
            settings.AddRange(settingsGridRights);
            // The same array is appended to the settings list in the same order, keeping the list
            // aligned with the branch.
            _allSettingsRights.AddRange(settingsGridRights.ToList());

            // Called after the grid rights, so the options group follows them among Settings_All's
            // children and in both lists.
            AddSettingsOptions(settings);

            // Non-hierarchical Settings
            Right[] nonHierarchicalSettings =
            {
                Right.SettingsPaymentDevices,
                Right.SettingsPermissions,
                Right.SettingsPettyAccounts,
                Right.SettingsPriceChanges,
                Right.SettingsPriceLevels,
                Right.SettingsPrinters,
                Right.SettingsPrinterGroups,
                Right.SettingsPrinterMessage,
                Right.SettingsPromotions,
                Right.SettingsRefundReasons,
                Right.SettingsRegisters,
                Right.SettingsRevenueCenters,
                Right.SettingsScales,
                Right.SettingsSections,
                Right.SettingsScheduledEvents,
                Right.SettingsSecurityLevels,
                Right.SettingsScriptFunctions,
                Right.SettingsShareStaff,
                Right.SettingsShiftEditReasons,
                Right.SettingsSmartGroups,
                Right.SettingsSurcharges,
                Right.SettingsSurveys,
                Right.SettingsSurveyQuestions,
                Right.SettingsSurveyQuestionGroups,
                Right.SettingsSurveyRatingScales,
                Right.SettingsTables,
                Right.SettingsTares,
                Right.SettingsTaxes,
                Right.SettingsTenders,
                Right.SettingsVoidReasons,
            };

            // Despite the label, these still become direct children of Settings_All; they simply
            // have no group node of their own.
            settings.AddRange(nonHierarchicalSettings);
            // Appended last, so these thirty rights end the settings list.
            _allSettingsRights.AddRange(nonHierarchicalSettings.ToList());
        }

        /// <summary>
        /// Builds the SettingsOptions_All group under the node passed in, which AddSettings gives
        /// as Settings_All. Each subgroup follows one pattern: attach the group node, append it to
        /// the settings list, then attach its children and append the same array. For Payment that
        /// is 1 group plus 8 children, so 9 nodes in the tree and 9 entries in the list.
        /// </summary>
        private static void AddSettingsOptions(RightInfo allSettings)
        {
            // Options_All sits one level below Settings_All and every subgroup sits under it, so
            // option leaves are four levels below the root.
            RightInfo options = allSettings.Add(Right.SettingsOptions_All);
            // Appended before any subgroup, so in the settings list each group entry comes just
            // before its children, the same pre-order the tree walk uses.
            _allSettingsRights.Add(Right.SettingsOptions_All);

            // System
            RightInfo system = options.Add(Right.SettingsOptions_System);
            _allSettingsRights.Add(Right.SettingsOptions_System);
            // One array feeds both the tree and the list, so the two cannot drift apart for this
            // group.
            Right[] systemRights =
            {
                Right.SettingsOptions_System_General,
                Right.SettingsOptions_System_CallerId,
                Right.SettingsOptions_System_OrderConfirmationDisplay,
                Right.SettingsOptions_System_DriveThruTimer,
                Right.SettingsOptions_System_ExternalKitchenSystem,
                Right.SettingsOptions_System_OnPremisePaging,
            };
            system.AddRange(systemRights);
            _allSettingsRights.AddRange(systemRights);

            //Location
            RightInfo location = options.Add(Right.SettingsOptions_Location);
            _allSettingsRights.Add(Right.SettingsOptions_Location);
            Right[] locationRights =
            {
                Right.SettingsOptions_Location_General,
                Right.SettingsOptions_Location_BusinessHours,
                Right.SettingsOptions_Location_ExceptionsDates,
                Right.SettingsOptions_Location_Security,
            };
            location.AddRange(locationRights);
            _allSettingsRights.AddRange(locationRights);

            // Ordering
            RightInfo ordering = options.Add(Right.SettingsOptions_Ordering);
            _allSettingsRights.Add(Right.SettingsOptions_Ordering);
            Right[] orderingRights =
            {
                Right.SettingsOptions_Ordering_General,
                Right.SettingsOptions_Ordering_IdealOrder,
                Right.SettingsOptions_Ordering_AutoNumbering,
                Right.SettingsOptions_Ordering_Prompts,
                Right.SettingsOptions_Ordering_Pizza,
                Right.SettingsOptions_Ordering_Scripting,
            };
            ordering.AddRange(orderingRights);
            _allSettingsRights.AddRange(orderingRights);

            // Payment
            RightInfo payment = options.Add(Right.SettingsOptions_Payment);
            _allSettingsRights.Add(Right.SettingsOptions_Payment);
            Right[] paymentRights =
            {
                Right.SettingsOptions_Payment_CreditOptions,
                Right.SettingsOptions_Payment_GiftOptions,
                Right.SettingsOptions_Payment_CreditProcessor,
                Right.SettingsOptions_Payment_GiftProcessor,
                Right.SettingsOptions_Payment_ExternalProcessor,
                Right.SettingsOptions_Payment_RoundingOptions,
                Right.SettingsOptions_Payment_TipAndSignature,
                Right.SettingsOptions_Payment_PayAtTable,
            };
            payment.AddRange(paymentRights);
            _allSettingsRights.AddRange(paymentRights);

            // Printing
            RightInfo printing = options.Add(Right.SettingsOptions_Printing);
            _allSettingsRights.Add(Right.SettingsOptions_Printing);
            Right[] printingRights =
            {
                Right.SettingsOptions_Printing_General,
                Right.SettingsOptions_Printing_Receipt,
                Right.SettingsOptions_Printing_Chit,
                Right.SettingsOptions_Printing_CreditVoucher,
                Right.SettingsOptions_Printing_ElectronicReceipt,
                Right.SettingsOptions_Printing_GiftCardVoucher,
                Right.SettingsOptions_Printing_Checkout
            };
            printing.AddRange(printingRights);
            _allSettingsRights.AddRange(printingRights);

            // Promotion is a leaf directly under Options_All with no children of its own, unlike
            // the groups before it. Sms, Kitchen, PrepaidItem, CompCard and DriveThru are attached
            // the same way.
            options.Add(Right.SettingsOptions_Promotion);
            _allSettingsRights.Add(Right.SettingsOptions_Promotion);

            options.Add(Right.SettingsOptions_Sms);
            _allSettingsRights.Add(Right.SettingsOptions_Sms);

            // Accounting
            RightInfo accounting = options.Add(Right.SettingsOptions_Accounting);
            _allSettingsRights.Add(Right.SettingsOptions_Accounting); 
            Right[] accountingRights =
            {
                Right.SettingsOptions_Accounting_General,
                Right.SettingsOptions_Accounting_DrawerCheckout,
                Right.SettingsOptions_Accounting_GuestCounts,
                Right.SettingsOptions_Accounting_Reporting,
                Right.SettingsOptions_Accounting_Royalties,
                Right.SettingsOptions_Accounting_GlExport,
            };
            accounting.AddRange(accountingRights);
            _allSettingsRights.AddRange(accountingRights);

            // Labor
            RightInfo labor = options.Add(Right.SettingsOptions_Labor);
            _allSettingsRights.Add(Right.SettingsOptions_Labor);
            Right[] laborRights =
            {
                Right.SettingsOptions_Labor_General,
                Right.SettingsOptions_Labor_Overtime,
                Right.SettingsOptions_Labor_Breaks,
                Right.SettingsOptions_Labor_Scheduling,
            };
            labor.AddRange(laborRights);
            _allSettingsRights.AddRange(laborRights);

            // Loyalty
            RightInfo loyalty = options.Add(Right.SettingsOptions_Loyalty);
            _allSettingsRights.Add(Right.SettingsOptions_Loyalty);
            Right[] loyaltyRights =
            {
                Right.SettingsOptions_Loyalty_General,
                Right.SettingsOptions_Loyalty_Fields,
                Right.SettingsOptions_Loyalty_RegisterCustomerAttributes,
                Right.SettingsOptions_Loyalty_OnlineCustomerAttributes,
            };
            loyalty.AddRange(loyaltyRights);
            _allSettingsRights.AddRange(loyaltyRights);

            options.Add(Right.SettingsOptions_Kitchen);
            _allSettingsRights.Add(Right.SettingsOptions_Kitchen);

            // CustomerPortal
            RightInfo customerportal = options.Add(Right.SettingsOptions_CustomerPortal);
            _allSettingsRights.Add(Right.SettingsOptions_CustomerPortal);
            Right[] customerportalRights =
            {
                Right.SettingsOptions_CustomerPortal_General,
                Right.SettingsOptions_CustomerPortal_PageFooter,
                Right.SettingsOptions_CustomerPortal_PageHeader,
                Right.SettingsOptions_CustomerPortal_PrivacyPolicy,
                Right.SettingsOptions_CustomerPortal_RefundPolicy,
                Right.SettingsOptions_CustomerPortal_HoursOfOperation,
                Right.SettingsOptions_CustomerPortal_TermsOfUse,
                Right.SettingsOptions_CustomerPortal_StyleSheet,
            };
            customerportal.AddRange(customerportalRights);
            _allSettingsRights.AddRange(customerportalRights);

            // OnlineOrdering
            RightInfo onlineordering = options.Add(Right.SettingsOptions_OnlineOrdering);
            _allSettingsRights.Add(Right.SettingsOptions_OnlineOrdering);
            Right[] onlineorderingRights =
            {
                Right.SettingsOptions_OnlineOrdering_General,
                Right.SettingsOptions_OnlineOrdering_Destination,
                Right.SettingsOptions_OnlineOrdering_MobileInStoreDestination,
                Right.SettingsOptions_OnlineOrdering_ModifierCodes,
                Right.SettingsOptions_OnlineOrdering_AlternateMenus,
                Right.SettingsOptions_OnlineOrdering_InStoreAlternateMenus,
            };
            onlineordering.AddRange(onlineorderingRights);
            _allSettingsRights.AddRange(onlineorderingRights);

            // FutureOrders
            RightInfo futureorders = options.Add(Right.SettingsOptions_FutureOrders);
            _allSettingsRights.Add(Right.SettingsOptions_FutureOrders);
            Right[] futureordersRights =
            {
                Right.SettingsOptions_FutureOrders_General,
                Right.SettingsOptions_FutureOrders_Reminders,
                Right.SettingsOptions_FutureOrders_PrepTimes,
                Right.SettingsOptions_FutureOrders_LeadTimes,
                Right.SettingsOptions_FutureOrders_Destinations,
                Right.SettingsOptions_FutureOrders_Confirmations,
                Right.SettingsOptions_FutureOrders_CustomerFields,
            };
            futureorders.AddRange(futureordersRights);
            _allSettingsRights.AddRange(futureordersRights);

            // CustomerDisplay
            RightInfo customerdisplay = options.Add(Right.SettingsOptions_CustomerDisplay);
            _allSettingsRights.Add(Right.SettingsOptions_CustomerDisplay);
            Right[] customerdisplayRights =
            {
                Right.SettingsOptions_CustomerDisplay_Line,
                Right.SettingsOptions_CustomerDisplay_Graphical,
            };
            customerdisplay.AddRange(customerdisplayRights);
            _allSettingsRights.AddRange(customerdisplayRights);

            // Customer
            RightInfo customer = options.Add(Right.SettingsOptions_Customer);
            _allSettingsRights.Add(Right.SettingsOptions_Customer);
            Right[] customerRights =
            {
                Right.SettingsOptions_Customer_Defaults,
            };
            // Customer is still a group node even with a single child, so Customer_Defaults sits
            // one level below it rather than beside it.
            customer.AddRange(customerRights);
            _allSettingsRights.AddRange(customerRights);

            options.Add(Right.SettingsOptions_PrepaidItem);
            _allSettingsRights.Add(Right.SettingsOptions_PrepaidItem);

            options.Add(Right.SettingsOptions_CompCard);
            _allSettingsRights.Add(Right.SettingsOptions_CompCard);

            options.Add(Right.SettingsOptions_DriveThru);
            _allSettingsRights.Add(Right.SettingsOptions_DriveThru);
        }

        /// <summary>
        /// Builds the Reports_All branch; none of these rights go into the settings list. Most
        /// children of Reports_All are category nodes whose reports sit one level lower, each
        /// attached by Add followed by a chained AddRange.
        /// </summary>
        private static void AddReports()
        {
            RightInfo reports = _rootRightInfo.Add(Right.Reports_All);

            // Add returns the Reports_Accounting node, so these reports become children of that
            // category, not of Reports_All.
            reports.Add(Right.Reports_Accounting)
                .AddRange(
                    Right.ReportAddOnPurchasesByDiscount,
                    Right.ReportAddOnPurchasesByItem,
                    Right.ReportAddOnPurchasesByPromotion,
                    Right.ReportCreditCardDetail,
                    Right.ReportCreditCardSummaryByMerchantAccount,
                    Right.ReportDiscountDetail,
                    Right.ReportDiscountGroupSummary,
                    Right.ReportDiscountSummary,
                    Right.ReportDonationSummary,
                    Right.ReportGiftCardItemsByEmployee,
                    Right.ReportGiftCardPayment,
                    Right.ReportGiftCardSalesSummary,
                    Right.ReportGiftCardSalesSummaryByStore,
                    Right.ReportGiftCardSummaryByEmployee,
                    Right.ReportHouseAccountDetail,
                    Right.ReportHouseAccountSummary,
                    Right.ReportIdealFoodCostByItem,
                    Right.ReportOpenOrderDeposit,
                    Right.ReportOpenTill,
                    Right.ReportPettyAccountDetail,
                    Right.ReportPromotionDetail,
                    Right.ReportPromotionSummary,
                    Right.ReportRefundDetail,
                    Right.ReportRoyaltiesByLocation,
                    Right.ReportSkimDetail,
                    Right.ReportSurchargeSummary,
                    Right.ReportTaxesByLocation,
                    Right.ReportTaxExemptSales,
                    Right.ReportTaxSummary,
                    Right.ReportTenderDetail,
                    Right.ReportTenderSummary,
                    Right.ReportTillHistory,
                    Right.ReportVoidDetails,
                    Right.ReportVoidSummary
                );

            // Like every category here, the category node is itself a right that GetInfo resolves
            // and that GetAllRights lists just before its reports.
            reports.Add(Right.Reports_Audit)
                .AddRange(
                    Right.ReportAuditBusinessDate,
                    Right.ReportCreditCardAudit,
                    Right.ReportGiftCardAudit,
                    Right.ReportNotifications,
                    Right.ReportSecurityAuditLocation,
                    Right.ReportSecurityAuditGroup,
                    Right.ReportReopenedOrder,
                    Right.ReportTaxAuditReport,
                    Right.ReportManagerOverrideDetail,
                    Right.ReportStaffAudit,
                    Right.ReportScheduledPayRateChangeAudits
                );

            reports.Add(Right.Reports_Comparative)
                .AddRange(
                    Right.ReportComparativeHourlySales,
                    Right.ReportComparativeProductMix,
                    Right.ReportComparativeSalesByDayPart,
                    Right.ReportComparativeSalesSummary
                );

            reports.Add(Right.Reports_Configuration)
                .AddRange(
                    Right.ReportItemsByRevenueCenter,
                    Right.ReportMenuComparison,
                    Right.ReportModifierGroupDetail,
                    Right.ReportTaxByItem
                );

            // ReportDailyMetrics is a category node here; ReportDailyMetric,
            // ReportGroupDailyMetric and ReportKitchenDailyMetric are separate rights beneath it
            // despite the similar names.
            reports.Add(Right.ReportDailyMetrics).AddRange(
                Right.ReportDailyMetric,
                Right.ReportGroupDailyMetric,
                Right.ReportKitchenDailyMetric);

            reports.Add(Right.Reports_Employees)
                .AddRange(
                    Right.ReportDeclaredTips,
                    Right.ReportEmployeeCashAccuracy,
                    Right.ReportEmployeeDirectory,
                    Right.ReportEmployeeProductivity,
                    Right.ReportEmployeeSalesComparisonByItem,
                    Right.ReportEmployeeSalesComparisonByRevenueCenter,
                    Right.ReportEmployeeSalesSummary,
                    Right.ReportItemSalesByEmployee,
                    Right.ReportFourStartTicket
                );

            reports.Add(Right.Reports_FutureOrders)
                .AddRange(
                    Right.ReportFutureOrderDetail,
                    Right.ReportFutureOrderSummary);

            reports.Add(Right.Reports_Kitchen)
                .AddRange(
                    Right.ReportKitchenPerformance,
                    Right.ReportKitchenPerformanceByDayPartAndHour,
                    Right.ReportKitchenPerformanceByDayPart,
                    Right.ReportKitchenPerformanceByHour,
                    Right.ReportKitchenSpeedOfServiceByDayPart,
                    Right.ReportKitchenSpeedOfServiceByHour);

            reports.Add(Right.Reports_Labor)
                .AddRange(
                    Right.ReportClockedIn,
                    Right.ReportEditedShifts,
                    Right.ReportEmployeeBreaks,
                    Right.ReportEmployeeSummaryByJob,
                    Right.ReportEmployeeSummaryByJobWithSalary,
                    Right.ReportEmployeeTimecard,
                    Right.ReportJobSummaryByEmployee,
                    Right.ReportLaborCostByJob,
                    Right.ReportHourlyLaborByLaborGroup,
                    Right.ReportWeeklyLaborSchedule
                );

            reports.Add(Right.Reports_Loyalty)
                .AddRange(
                    Right.ReportLoyaltyAdjustmentDetail,
                    Right.ReportLoyaltyEarnedRewardDetail,
                    Right.ReportInactiveCustomerDetail,
                    Right.ReportLoyaltyMemberCountSummary,
                    Right.ReportLoyaltyMemberItems,
                    Right.ReportLoyaltyMemberSales,
                    Right.ReportLoyaltyMemberSalesComparisonByDayPart,
                    Right.ReportLoyaltyMemberSalesComparisonByRevenueCenter,
                    Right.ReportLoyaltyMemberVisitDetail,
                    Right.ReportLoyaltyPreTaxSales,
                    Right.ReportLoyaltyRewardSummaryByPlan,
                    Right.ReportLoyaltyVisitsByEmployee,
                    Right.ReportMemberSalesSummary,
                    Right.ReportNewCustomersByEmployee,
                    Right.ReportNewCustomersByLocation,
                    Right.ReportNewCustomersByLocationForYear

                );

            reports.Add(Right.Reports_Marketing)
                .AddRange(
                    Right.ReportMarketingCampaignDetail,
                    Right.ReportMarketingCampaignSummary,
                    Right.ReportSurveySummary,
                    Right.ReportSurveyDetail,
                    Right.ReportSurveyQuestionSummary
                );

            // A category with one report: the second Add is called on the Reports_Orders node, so
            // ReportOrderListByDestination sits beneath it.
            reports.Add(Right.Reports_Orders).Add(Right.ReportOrderListByDestination);

            // Attached straight to Reports_All as a leaf, with no category node above it.
            reports.Add(Right.ReportsByDataCentral);

            reports.Add(Right.Reports_ProductMix)
                .AddRange(
                    Right.ReportProductMix,
                    Right.ReportForecastedProductMix,
                    Right.ReportProductMixByBrand,
                    Right.ReportProductMixByDayPart,
                    Right.ReportProductMixByDestination,
                    Right.ReportProductMixByInterval,
                    Right.ReportProductMixByItemGroup,
                    Right.ReportProductMixByRevenueCenter,
                    Right.ReportProductMixBySection
                );

            reports.Add(Right.Reports_SalesByDayPart)
                .AddRange(
                    Right.ReportDayPartSummary,
                    Right.ReportDayPartRevenueCenters,
                    Right.ReportDayPartEmployees,
                    Right.ReportDayPartPayments,
                    Right.ReportDayPartDiscounts,
                    Right.ReportDayPartTaxes
                );

            reports.Add(Right.Reports_SalesDetails)
                .AddRange(
                    Right.ReportItemSalesDetail,
                    Right.ReportSalesBySection
                );

            // The last category attached, so its reports end the Reports_All part of the
            // all-rights list, just before the SupportOnly branch.
            reports.Add(Right.Reports_SalesSummaries)
                .AddRange(
                    Right.ReportHourlySalesByDestination,
                    Right.ReportItemGroupComparisonByEmployee,
                    Right.ReportItemGroupComparisonByLocation,
                    Right.ReportModifiersByItem,
                    Right.ReportRevenueCenterSalesByDestination,
                    Right.ReportHourlySalesAndLabor,
                    Right.ReportSalesAndLaborSummaryByLocation,
                    Right.ReportSalesByDay,
                    Right.ReportSalesByDestination,
                    Right.ReportHourlySales,
                    Right.ReportSalesByInterval,
                    Right.ReportSalesByOrderSource,
                    Right.ReportSalesSummary,
                    Right.ReportSalesSummaryByLocation
                );
        }

        /// <summary>
        /// Builds a chain three levels under the root: SupportOnly_All, then SupportOnly_Staff,
        /// then SupportOnly_RetryStaffSync.
        /// </summary>
        private static void AddSupportOnly()
        {
            var supportOnly = _rootRightInfo.Add(Right.SupportOnly_All);

            supportOnly.Add(Right.SupportOnly_Staff)
                .AddRange(Right.SupportOnly_RetryStaffSync);
        }

        // We have to do this since we cant create static instances of lookups since we are using static constructors
        private static void AddInfosToLookup()
        {
            // Starting from the root makes the walk cover every branch the builders attached.
            CreateRightInfoLookup(_rootRightInfo);
        }

        /// <summary>
        /// Fixes the order of the four top branches under the root, which is also their order in
        /// GetAllRights. Indexing must come last because the walk only sees nodes present at that
        /// moment.
        /// </summary>
        private static void CreateRightInfoHierarchy()
        {
            AddGeneral();
            AddSettings();
            AddReports();
            AddSupportOnly();
            AddInfosToLookup();
        }

        /// <summary>
        /// Depth-first, pre-order walk: each node is recorded before its children, so a parent
        /// always precedes its descendants in the all-rights list. For example, the walk records
        /// Right.All, then General_All, then OrdersOpen and the rest of that branch, before
        /// reaching Settings_All.
        /// </summary>
        private static void CreateRightInfoLookup(RightInfo node)
        {
            // Dictionary.Add throws ArgumentException if the right is already present, so each
            // right may occur only once in the whole tree; a repeat anywhere makes the static
            // constructor fail.
            _rightInfoLookup.Add(node.Right, node);
            // Appended in visit order right after the dictionary entry, so both collections hold
            // the same rights.
            _allRights.Add(node.Right);

            foreach (RightInfo child in node.ChildRights)
            {
                // Recursion depth equals tree height; the deepest path here, from Right.All to an
                // option leaf such as SettingsOptions_System_General, has five nodes.
                CreateRightInfoLookup(child);
            }
        }

        /// <summary>
        /// Get all rights current defined in RightStore
        /// </summary>
        public static List<Right> GetAllRights()
        {
            // Returns the store's own list, not a copy, so every call gets the same instance and
            // any change a caller makes is seen by later callers.
            return _allRights;
        }

        /// <summary>
        /// Get all settings rights current defined in RightStore
        /// </summary>
        public static List<int> GetAllSettingsRights()
        {
            // Builds a new list on each call, converting each right to its underlying integer
            // value in the order it was appended, starting with (int)Right.Settings_All.
            return _allSettingsRights.Select(s => (int)s).ToList();
        }

        /// <summary>
        /// Returns the tree node for a right, including group nodes such as Reports_Accounting. The
        /// dictionary indexer throws KeyNotFoundException for any right that no builder placed in
        /// the tree.
        /// </summary>
        public static RightInfo GetInfo(Right right)
        {
            return _rightInfoLookup[right];
        }

        /// <summary>
        /// Produces display text for a right from the Rights resources, using the enum member name
        /// as the resource key.
        /// </summary>
        public static string GetName(Right right)
        {
            // With tryParents true, a culture without its own resources falls back through its
            // parent cultures, for example fr-CA to fr to the neutral resources. createIfNotExists
            // lets the manager load the set if it is not already cached.
            ResourceSet resourceSet = Resources.Rights.ResourceManager.GetResourceSet(CultureInfo.CurrentUICulture, createIfNotExists: true, tryParents: true);

            // Interpolating the enum gives its member name, so Right.OrdersOpen is looked up as
            // "OrdersOpen"; a value with no named member becomes its number as text.
            string value = resourceSet.GetString($"{right}");

            // A missing key, which gives null, and an empty entry both fall through to the
            // fallback below.
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }

            // Otherwise the result is the resource set's string for the key held in
            // Resources.Rights.Unknown.
            return resourceSet.GetString(Resources.Rights.Unknown);
        }

        /// <summary>
        /// Returns the shared Right.All node the whole tree hangs from; walking its ChildRights
        /// reaches the same nodes that GetInfo returns.
        /// </summary>
        public static RightInfo GetRoot()
        {
            return _rootRightInfo;
        }
    }
}
