/*
 * Lists named rights as an int-backed enum, giving every member an explicit number, so moving a
 * line never renumbers a member. Values run from 1 to 443. The numbers 280–281, 359–360 and
 * 389–398 are left unassigned, and no member has the value zero. Members marked Obsolete still
 * compile and still appear in Enum.GetValues and Enum.GetNames, but naming one in code raises a
 * compiler warning. The enum has no Flags attribute, so names ending in _All are ordinary single
 * values, not unions of other members.
 */
using System;

namespace Pos.Groups.Security
{
    /// <summary>
    /// No underlying type is given, so the enum is backed by int. default(Right), and any Right
    /// field never assigned, holds 0. Zero matches no member here, so Enum.IsDefined returns false
    /// for it and ToString yields "0".
    /// </summary>
    public enum Right
    {
        /// <summary>
        /// The first block, values 1 through 4, is the only run whose names begin with Orders.
        /// Numbering starts at 1 rather than 0.
        /// </summary>
        OrdersOpen                                  = 1,
        OrdersFuture                                = 2,
        OrdersSearch                                = 3,
        OrdersDrillDown                             = 4,

        /// <summary>
        /// Values from here through 67 carry the Settings prefix, but other Settings members are
        /// scattered among much higher numbers. For example, SettingsItems is 15 while
        /// SettingsItemsCost is 141 and SettingsItemsPrice is 142, so sorting by value does not
        /// group related names.
        /// </summary>
        SettingsCashDrawers                         = 5,
        SettingsCategories                          = 6,
        /// <summary>
        /// Obsolete with no message and no error flag turns each use of this name into a compiler
        /// warning, not an error. The number 7 stays taken, and any loop over Enum.GetValues still
        /// meets this member.
        /// </summary>
        [Obsolete]
        SettingsCoins                               = 7,            //Deprecated - don't use
        SettingsDayParts                            = 8,
        SettingsDestinations                        = 9,
        SettingsDiscountGroups                      = 10,
        SettingsDiscounts                           = 11,
        SettingsEmployees                           = 12,
        SettingsGiftCardFilters                     = 13,
        SettingsItemGroups                          = 14,
        SettingsItems                               = 15,
        SettingsJobs                                = 16,
        SettingsKeyboardShortcuts                   = 17,
        SettingsKitchenKeypads                      = 18,
        SettingsKitchenQueues                       = 19,
        SettingsLanes                               = 20,
        SettingsLoyaltyAdjustmentReasons            = 21,
        SettingsLoyaltyCards                        = 22,
        SettingsEmailTemplates                      = 23,
        SettingsLoyaltyPlans                        = 24,
        SettingsLoyaltyRewards                      = 25,
        SettingsMenuItems                           = 26,
        SettingsMenus                               = 27,
        SettingsModifierCodes                       = 28,
        SettingsModifierGroups                      = 29,
        SettingsModifierTiers                       = 30,
        /// <summary>
        /// SettingsOptions_All sits at 31, far from the SettingsOptions_ members at 282 and above.
        /// Since the enum is not a flags enum, this value has no arithmetic relation to any of
        /// them.
        /// </summary>
        SettingsOptions_All                         = 31,
        [Obsolete]
        SettingsPanelControls                       = 32,           //Deprecated - don't use
        [Obsolete]
        SettingsPanels                              = 33,           //Deprecated - don't use
        SettingsPermissions                         = 34,
        SettingsPettyAccounts                       = 35,
        SettingsPriceChanges                        = 36,
        SettingsPrinterGroups                       = 37,
        SettingsPrinters                            = 38,
        SettingsPromotions                          = 39,
        SettingsRefundReasons                       = 40,
        SettingsRevenueCenters                      = 41,
        SettingsSections                            = 42,
        SettingsScheduledEvents                     = 43,
        SettingsScheduledReportSets                 = 44,
        SettingsSecurityLevels                      = 45,
        SettingsScreens                             = 46,
        SettingsScriptFunctions                     = 47,
        SettingsTables                              = 48,
        SettingsTaxes                               = 49,
        SettingsTenders                             = 50,
        SettingsKitchenDevices                      = 51,
        SettingsRegisters                           = 52,
        SettingsVideoGroups                         = 53,
        SettingsVoidReasons                         = 54,
        /// <summary>
        /// Eleven consecutive values, 55 through 65, are all obsolete. Keeping them keeps their
        /// numbers visibly taken, so a new member is not handed one of them. If these numbers are
        /// stored anywhere, a reused number would be read as the new member.
        /// </summary>
        [Obsolete]
        SettingsWebContent                          = 55,           //Deprecated - don't use
        [Obsolete]
        SettingsLoyaltyOptions                      = 56,           //Deprecated - don't use
        [Obsolete]
        SettingsCreditCards                         = 57,           //Deprecated - don't use
        [Obsolete]
        SettingsLabor                               = 58,           //Deprecated - don't use
        [Obsolete]
        SettingsLocation                            = 59,           //Deprecated - don't use
        [Obsolete]
        SettingsOrderEntry                          = 60,           //Deprecated - don't use
        [Obsolete]
        SettingsPrinting                            = 61,           //Deprecated - don't use
        [Obsolete]
        SettingsReporting                           = 62,           //Deprecated - don't use
        [Obsolete]
        SettingsScripts                             = 63,           //Deprecated - don't use
        [Obsolete]
        SettingsUserInterface                       = 64,           //Deprecated - don't use
        [Obsolete]
        SettingsEditor                              = 65,           //Deprecated - don't use
        /// <summary>
        /// SettingsSave and SettingsPublish, 66 and 67, are the last values before the Report block
        /// begins at 68.
        /// </summary>
        SettingsSave                                = 66,
        SettingsPublish                             = 67,
        /// <summary>
        /// Report members run unbroken from 68 to 130, while other Report members appear at
        /// scattered higher values, such as ReportCreditCardAudit at 149 and ReportSkimDetail at
        /// 427.
        /// </summary>
        ReportAddOnPurchasesByDiscount              = 68,
        ReportAddOnPurchasesByItem                  = 69,
        ReportAddOnPurchasesByPromotion             = 70,
        ReportAuditBusinessDate                     = 71,
        ReportComparativeHourlySales                = 72,
        ReportComparativeProductMix                 = 73,
        ReportComparativeSalesByDayPart             = 74,
        ReportComparativeSalesSummary               = 75,
        ReportDailyMetric                           = 76,
        /// <summary>
        /// ReportDailySales (77) is obsolete, while ReportDailyMetric (76) and ReportDailyMetrics
        /// (376) are not. The last two differ only by a trailing s, so check the number when
        /// choosing between them.
        /// </summary>
        [Obsolete]
        ReportDailySales                            = 77, //Deprecated - don't use
        ReportTenderSummary                         = 78,
        ReportDiscountDetail                        = 79,
        ReportDiscountSummary                       = 80,
        ReportDiscountGroupSummary                  = 81,
        [Obsolete]
        ReportEmployeeSales                         = 82, //Deprecated - don't use
        ReportEmployeeSalesComparisonByItem         = 83,
        ReportEmployeeSalesComparisonByRevenueCenter = 84,
        ReportEmployeeSalesSummary                  = 85,
        ReportGiftCardItemsByEmployee               = 86,
        ReportGiftCardSalesSummary                  = 87,
        ReportGiftCardSummaryByEmployee             = 88,
        ReportHourlySales                           = 89,
        ReportHouseAccountDetail                    = 90,
        ReportHouseAccountSummary                   = 91,
        ReportIdealFoodCostByItem                   = 92,
        [Obsolete]
        ReportItemsByModifierGroup                  = 93, //Deprecated - don't use
        [Obsolete]
        ReportItems                                 = 94, //Deprecated - don't use
        ReportItemGroupComparisonByEmployee         = 95,
        ReportItemGroupComparisonByLocation         = 96,
        ReportItemSalesByEmployee                   = 97,
        ReportKitchenSpeedOfServiceByHour           = 98,
        ReportKitchenPerformance                    = 99,
        ReportKitchenPerformanceByDayPartAndHour    = 100,
        ReportKitchenPerformanceByDayPart           = 101,
        ReportKitchenPerformanceByHour              = 102,
        [Obsolete]
        ReportKitchenBumpTime                       = 103, //Deprecated - don't use
        [Obsolete]
        ReportLoyaltyEarnedReward                   = 104,           //Deprecated - don't use
        ReportLoyaltyMemberItems                    = 105,
        ReportLoyaltyMemberSales                    = 106,
        ReportLoyaltyMemberVisitDetail              = 107,
        ReportLoyaltyPreTaxSales                    = 108,
        ReportLoyaltyRewardSummaryByPlan            = 109,
        ReportLoyaltyMemberSalesComparisonByDayPart = 110,
        ReportLoyaltyMemberSalesComparisonByRevenueCenter = 111,
        ReportModifiersByItem                       = 112,
        ReportNewCustomersByEmployee                = 113,
        ReportNewCustomersByLocation                = 114,
        ReportOpenTill                              = 115,
        ReportPettyAccountDetail                    = 116,
        ReportProductMixByDayPart                   = 117,
        ReportProductMixByInterval                  = 118,
        ReportProductMixByItemGroup                 = 119,
        ReportProductMixByRevenueCenter             = 120,
        ReportProductMix                            = 121,
        ReportPromotionSummary                      = 122,
        [Obsolete]
        ReportRegisterHourlySales                   = 123, //Deprecated - don't use
        [Obsolete]
        ReportRegisterSales                         = 124, //Deprecated - don't use
        ReportSalesByDestination                    = 125,
        ReportSalesByInterval                       = 126,
        ReportSalesBySection                        = 127,
        ReportTillHistory                           = 128,
        ReportVoidDetails                           = 129,
        ReportVoidSummary                           = 130,
        /// <summary>
        /// From 131 on, names no longer follow one prefix per block: labor, users, customers,
        /// exports, settings and reports interleave. The name prefix, not the numeric range, is the
        /// only grouping left.
        /// </summary>
        LaborEditShifts                             = 131,
        LaborScheduler                              = 132,
        Users                                       = 133,
        GroupRoles                                  = 134,
        Customers                                   = 135,
        HouseAccounts                               = 136,
        EndOfDay                                    = 137,
        [Obsolete]
        LoyaltyAdjustments                          = 138, //Deprecated - don't use
        BatchUpdateLoyaltyAdjustment                = 139,
        [Obsolete]
        BatchUpdateItemAvailability                 = 140, //Deprecated - don't use
        SettingsItemsCost                           = 141,
        SettingsItemsPrice                          = 142,
        /// <summary>
        /// Here and at 144, 156, 187, 249, 264 and 385, the Obsolete attribute stands without a
        /// trailing comment. The attribute alone is what the compiler acts on.
        /// </summary>
        [Obsolete]
        BatchUpdateModifierGroupSettings            = 143,
        [Obsolete]
        BatchUpdateModifierGroupOrder               = 144,
        ExportCustomers                             = 145,
        ExportLaborToADP                            = 146,
        ExportSalesToChefTech                       = 147,
        ExportSalesToQuickbooks                     = 148,
        ReportCreditCardAudit                       = 149,
        ReportItemsByRevenueCenter                  = 150,
        ReportDayPartSummary                        = 151,
        ReportDayPartRevenueCenters                 = 152,
        ReportDayPartEmployees                      = 153,
        ReportDayPartPayments                       = 154,
        ReportDayPartDiscounts                      = 155,
        [Obsolete]
        ReportDayPartPromotions                     = 156,
        ReportDayPartTaxes                          = 157,
        SettingsItemsActive                         = 158,
        ReportSecurityAuditLocation                 = 159,
        ReportSecurityAuditGroup                    = 160,
        ReportLoyaltyAdjustmentDetail               = 161,
        ReportFourStartTicket                       = 162,
        ReportGroupDailyMetric                      = 163,
        ReportKitchenDailyMetric                    = 164,
        ReportCreditCardDetail                      = 165,
        ReportModifierGroupDetail                   = 166,
        ReportPromotionDetail                       = 167,
        ReportGiftCardPayment                       = 168,
        ReportEmployeeTimecard                      = 169,
        ReportEmployeeBreaks                        = 170,
        ReportClockedIn                             = 171,
        ReportLaborCostByJob                        = 172,
        ReportEmployeeSummaryByJobWithSalary        = 173,
        ReportProductMixByDestination               = 174,
        ReportJobSummaryByEmployee                  = 175,
        ReportWeeklyLaborSchedule                   = 176,
        ReportEditedShifts                          = 177,
        ReportDeclaredTips                          = 178,
        ExportSalesToOptimumControl                 = 179,
        ExportSalesToMAS90                          = 180,
        SettingsLocationGroups                      = 181,
        ReportSalesSummary                          = 182,
        ReportLoyaltyEarnedRewardDetail             = 183,
        ReportTaxSummary                            = 184,
        ReportSalesByOrderSource                    = 185,
        SettingsImages                              = 186,
        [Obsolete]
        SettingsKiosks                              = 187,
        SettingsLayout                              = 188,
        SettingsShiftEditReasons                    = 189,
        SettingsSmartGroups                         = 190,
        SettingsStations                            = 191,
        ReportKitchenSpeedOfServiceByDayPart        = 192,
        ReportEmployeeDirectory                     = 193,
        /// <summary>
        /// Reports_All, Settings_All and General_All (194–196) are single values like any other
        /// member. Combining members with | yields another member's number, not a set: OrdersOpen |
        /// OrdersFuture is 1 | 2 = 3, which is OrdersSearch.
        /// </summary>
        Reports_All                                 = 194,
        Settings_All                                = 195,
        General_All                                 = 196,
        SettingsItemsPlu                            = 197,
        SettingsTares                               = 198,
        SettingsScales                              = 199,
        ReportProductMixByBrand                     = 200,
        SettingsBrands                              = 201,
        ReportForecastedProductMix                  = 202,
        ReportHourlySalesAndLabor                   = 203,
        ReportRefundDetail                          = 204,
        SettingsLaborGroups                         = 205,
        SettingsAlerts                              = 206,
        ReportNotifications                         = 207,
        ReportMenuComparison                        = 208,
        SettingsCharities                           = 209,
        ReportDonationSummary                       = 210,
        ReportMemberSalesSummary                    = 211,
        ReportEmployeeCashAccuracy                  = 212,
        ReportItemSalesDetail                       = 213,
        ReportGiftCardSalesSummaryByStore           = 214,
        ReportReopenedOrder                         = 215,
        SettingsCustomerAttributes                  = 216,
        ReportProductMixBySection                   = 217,
        SettingsSurcharges                          = 218,
        ReportTaxExemptSales                        = 219,
        ReportTaxByItem                             = 220,
        ExportLaborToAlliancePayroll                = 221,
        SettingsChangesetPublisher                  = 222,
        SettingsTokenization                        = 223,
        ReportOpenOrderDeposit                      = 224,
        ReportTenderDetail                          = 225,
        ReportFutureOrderDetail                     = 226,
        ExportItems                                 = 227,
        SettingsSurveyQuestions                     = 228,
        SettingsSurveys                             = 229,
        ReportSurveySummary                         = 230,
        ReportSurveyDetail                          = 231,
        ReportSurveyQuestionSummary                 = 232,
        ExportSurveys                               = 233,
        SettingsLoyaltyEvents                       = 234,
        EditDeposits                                = 235,
        SettingsDepositTypes                        = 236,
        ReportCreditCardSummaryByMerchantAccount    = 237,
        ExportSalesToMicrosoftDynamics              = 238,
        SettingsSurveyQuestionGroups                = 239,
        SendEmailTemplate                           = 240,
        ReportRevenueCenterSalesByDestination       = 241,
        DashboardSales                              = 242,
        DashboardTerminalStatuses                   = 243,
        SettingsSurveyRatingScales                  = 244,
        ReportLoyaltyVisitsByEmployee               = 245,
        ReportHourlySalesByDestination              = 246,
        ExportSalesToAccuBar                        = 247,
        CustomerManualAdjustment                    = 248,
        [Obsolete]
        SettingsChildPrices                         = 249,
        ReportEmployeeSummaryByJob                  = 250,
        SettingsMarketingCampaigns                  = 251,
        ReportMarketingCampaignDetail               = 252,
        ReportMarketingCampaignSummary              = 253,
        ReportSalesByDay                            = 254,
        ReportSalesAndLaborSummaryByLocation        = 255,
        ReportSurchargeSummary                      = 256,
        ReportFutureOrderSummary                    = 257,
        SettingsPriceLevels                         = 258,
        [Obsolete]
        ReportProductMixByEmployee                  = 259, //Deprecated - don't use
        ReportOrderListByDestination                = 260,
        EditBudgets                                 = 261,
        ExportSettings                              = 262,
        RebootRestartTerminals                      = 263,
        [Obsolete]
        ReportSalesAndCashSummaryByLocation         = 264,
        ReportNewCustomersByLocationForYear         = 265,
        ReportInactiveCustomerDetail                = 266,
        EditRoyalties                               = 267,
        ReportRoyaltiesByLocation                   = 268,
        ReportLoyaltyMemberCountSummary             = 269,
        ReportHourlyLaborByLaborGroup               = 270,
        LaborEditPayPeriods                         = 271,
        ExportLaborToPaychex                        = 272,
        ExportLaborToPenSoft                        = 273,
        ExportLaborToPaycom                         = 274,
        SettingsPrinterMessage                      = 275,
        SettingsKeyIngredients                      = 276,
        ReportEmployeeProductivity                  = 277,
        SettingsPaymentDevices                      = 278,


        /// <summary>
        /// All is 279, the value right after SettingsPaymentDevices. A test for equality with All
        /// matches only 279 and says nothing about any other member. The values 280 and 281 are
        /// left unassigned.
        /// </summary>
        All                                         = 279,

        // Options
        SettingsOptions_System                                              = 282,
        SettingsOptions_System_General                                      = 283,
        SettingsOptions_System_CallerId                                     = 284,
        SettingsOptions_System_OrderConfirmationDisplay                     = 285,
        SettingsOptions_System_ExternalKitchenSystem                        = 286,
        SettingsOptions_Location                                            = 287,
        SettingsOptions_Location_General                                    = 288,
        SettingsOptions_Location_BusinessHours                              = 289,
        SettingsOptions_Location_ExceptionsDates                            = 290,
        SettingsOptions_Ordering                                            = 291,
        SettingsOptions_Ordering_General                                    = 292,
        SettingsOptions_Ordering_IdealOrder                                 = 293,
        SettingsOptions_Ordering_AutoNumbering                              = 294,
        SettingsOptions_Ordering_Prompts                                    = 295,
        SettingsOptions_Ordering_Pizza                                      = 296,
        SettingsOptions_Ordering_Scripting                                  = 297,
        SettingsOptions_Payment                                             = 298,
        SettingsOptions_Payment_CreditOptions                               = 299,
        SettingsOptions_Payment_GiftOptions                                 = 300,
        SettingsOptions_Payment_CreditProcessor                             = 301,
        SettingsOptions_Payment_GiftProcessor                               = 302,
        SettingsOptions_Payment_ExternalProcessor                           = 303,
        SettingsOptions_Printing                                            = 304,
        SettingsOptions_Printing_General                                    = 305,
        SettingsOptions_Printing_Receipt                                    = 306,
        SettingsOptions_Printing_Chit                                       = 307,
        SettingsOptions_Printing_CreditVoucher                              = 308,
        SettingsOptions_Printing_ElectronicReceipt                          = 309,
        SettingsOptions_Printing_Checkout                                   = 310,
        SettingsOptions_Sms                                                 = 311,
        SettingsOptions_Accounting                                          = 312,
        SettingsOptions_Accounting_General                                  = 313,
        SettingsOptions_Accounting_DrawerCheckout                           = 314,
        SettingsOptions_Accounting_GuestCounts                              = 315,
        SettingsOptions_Accounting_Reporting                                = 316,
        SettingsOptions_Accounting_Royalties                                = 317,
        SettingsOptions_Accounting_GlExport                                 = 318,
        SettingsOptions_Labor                                               = 319,
        SettingsOptions_Labor_General                                       = 320,
        SettingsOptions_Labor_Overtime                                      = 321,
        SettingsOptions_Labor_Breaks                                        = 322,
        SettingsOptions_Labor_Scheduling                                    = 323,
        SettingsOptions_Loyalty                                             = 324,
        SettingsOptions_Loyalty_General                                     = 325,
        SettingsOptions_Loyalty_Fields                                      = 326,
        SettingsOptions_Loyalty_RegisterCustomerAttributes                  = 327,
        SettingsOptions_Loyalty_OnlineCustomerAttributes                    = 328,
        SettingsOptions_Kitchen                                             = 329,
        SettingsOptions_CustomerPortal                                      = 330,
        SettingsOptions_CustomerPortal_General                              = 331,
        SettingsOptions_CustomerPortal_PageFooter                           = 332,
        SettingsOptions_CustomerPortal_PageHeader                           = 333,
        SettingsOptions_CustomerPortal_PrivacyPolicy                        = 334,
        SettingsOptions_CustomerPortal_RefundPolicy                         = 335,
        SettingsOptions_CustomerPortal_TermsOfUse                           = 336,
        SettingsOptions_CustomerPortal_StyleSheet                           = 337,
        SettingsOptions_CustomerPortal_HoursOfOperation                     = 338,
        SettingsOptions_OnlineOrdering                                      = 339,
        SettingsOptions_OnlineOrdering_General                              = 340,
        SettingsOptions_OnlineOrdering_Destination                          = 341,
        SettingsOptions_OnlineOrdering_MobileInStoreDestination             = 342,
        SettingsOptions_OnlineOrdering_ModifierCodes                        = 343,
        SettingsOptions_OnlineOrdering_AlternateMenus                       = 344,
        SettingsOptions_OnlineOrdering_InStoreAlternateMenus                = 345,
        SettingsOptions_FutureOrders                                        = 346,
        SettingsOptions_FutureOrders_General                                = 347,
        SettingsOptions_FutureOrders_Reminders                              = 348,
        SettingsOptions_FutureOrders_PrepTimes                              = 349,
        SettingsOptions_FutureOrders_LeadTimes                              = 350,
        SettingsOptions_FutureOrders_Destinations                           = 351,
        SettingsOptions_FutureOrders_Confirmations                          = 352,
        SettingsOptions_FutureOrders_CustomerFields                         = 353,
        SettingsOptions_CustomerDisplay                                     = 354,
        SettingsOptions_CustomerDisplay_Line                                = 355,
        SettingsOptions_CustomerDisplay_Graphical                           = 356,
        SettingsOptions_Customer                                            = 357,
        SettingsOptions_PrepaidItem                                         = 358,

        /// <summary>
        /// The values 359 and 360 are unassigned. The Reports_ members from 361 to 375 share a
        /// prefix with Reports_All (194) but are separate numbers with no arithmetic tie to it.
        /// </summary>
        Reports_Accounting                                                  = 361,
        Reports_Audit                                                       = 362,
        Reports_Comparative                                                 = 363,
        Reports_Configuration                                               = 364,
        Reports_Employees                                                   = 365,
        Reports_FutureOrders                                                = 366,
        Reports_Kitchen                                                     = 367,
        Reports_Labor                                                       = 368,
        Reports_Loyalty                                                     = 369,
        Reports_Marketing                                                   = 370,
        Reports_Orders                                                      = 371,
        Reports_ProductMix                                                  = 372,
        Reports_SalesByDayPart                                              = 373,
        Reports_SalesDetails                                                = 374,
        Reports_SalesSummaries                                              = 375,
        /// <summary>
        /// ReportDailyMetrics (376) closes this run with the Report prefix, without an underscore.
        /// It is distinct from ReportDailyMetric at 76.
        /// </summary>
        ReportDailyMetrics                                                  = 376,

        /// <summary>
        /// SettingsOptions_Customer_Defaults (377) belongs by name with SettingsOptions_Customer at
        /// 357, but it is numbered after the reports block.
        /// </summary>
        SettingsOptions_Customer_Defaults                                   = 377,

        ReportGiftCardAudit                                                 = 378,
        SettingsOptions_System_OnPremisePaging                              = 379,
        SettingsOptions_Printing_GiftCardVoucher                            = 380,
        SettingsOptions_Payment_RoundingOptions                             = 381,
        SettingsItemSizeGroups                                              = 382,
        ViewPayRate                                                         = 383,
        ReportSalesSummaryByLocation                                        = 384,
        [Obsolete]
        GroupLocations                                                      = 385,
        SettingsLabels                                                      = 386,

        SettingsOptions_Promotion                                           = 387,
        /// <summary>
        /// After 388 the numbering jumps to 399, so 389 through 398 are unassigned. Casting any of
        /// them to Right gives an unnamed value that Enum.IsDefined rejects.
        /// </summary>
        SettingsProcessorSettings = 388,

        SettingsPromoCodes = 399,
        /// <summary>
        /// SettingsPromoCodes_Add, _Delete and _Export (400–402) follow their base name
        /// SettingsPromoCodes (399) directly.
        /// </summary>
        SettingsPromoCodes_Add = 400,
        SettingsPromoCodes_Delete = 401,
        SettingsPromoCodes_Export = 402,
        GeneralSettings_NotificationList                                    = 403,
        SettingsOptions_Location_Security                                   = 404,
        SettingSounds                                                       = 405,
        ReportTaxAuditReport =                                                406,
        ReportTaxesByLocation =                                               407,
        SettingsOptions_Payment_TipAndSignature                             = 408,
        SettingsChangesetPackages                                           = 409,
        SettingsKitchenViews = 410,
        SettingsKitchenKeyIngredientSummaries = 411,
        SwitchEnvironmentType = 412,
        SettingsIntegrations = 413,
        SettingsOptions_Payment_PayAtTable = 414,
        SettingsOptions_System_DriveThruTimer = 415,
        SettingsOptions_CompCard = 416,
        SettingsItemsBrandAllocations = 417,
        /// <summary>
        /// SettingsTaxesGridName and SettingsTaxesGridAmount (418, 419) are separate values from
        /// SettingsTaxes (49). The enum itself ties no member to another, and the same holds for
        /// the other Grid members below.
        /// </summary>
        SettingsTaxesGridName = 418,
        SettingsTaxesGridAmount = 419,
        SettingsDiscountsGridActive = 420,
        SettingsPrinterGroupsPrintersTab = 421,
        SettingsTendersGridActive = 422,
        SettingsTendersGridAvailableForDeposit = 423,
        SettingsDestinationsGridActive = 424,
        SettingsPromotionsGridActive = 425,
        SettingsKitchenQueueVideoGroup = 426,
        ReportSkimDetail = 427,
        SettingsModifierGroupsModifierPrice = 428,
        SettingsItemsPriceCombo = 429,
        ReportManagerOverrideDetail = 430,
        SettingsOptions_DriveThru = 431,
        ReportsByDataCentral = 432,
        ReportStaffAudit = 433,
        /// <summary>
        /// SupportOnly_All (434), like the other _All names, is one plain value. SupportOnly_Staff
        /// and SupportOnly_RetryStaffSync follow at 435 and 436.
        /// </summary>
        SupportOnly_All = 434, 
        SupportOnly_Staff = 435,
        SupportOnly_RetryStaffSync = 436,
        SchedulePayRateChanges = 437,
        ReportScheduledPayRateChangeAudits = 438,
        /// <summary>
        /// SettingsEmployees_All is 439, with no numeric relation to SettingsEmployees at 12.
        /// </summary>
        SettingsEmployees_All = 439,
        SettingsShareStaff = 440,
        ViewDeposits = 441,
        SettingsItemsBulkPriceUpdate = 442,
        /// <summary>
        /// CustomFields, 443, is the highest value. The trailing comma lets a member be appended on
        /// the next line, and a member appended with 444 or above cannot collide with an existing
        /// value.
        /// </summary>
        CustomFields = 443,
    }
}
