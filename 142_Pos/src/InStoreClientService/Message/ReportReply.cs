/*
 * Serializes a reply that carries one report object, which can be any of the concrete ReportData
 * types listed below. The binary form writes a one-byte type tag and then the report body. On
 * reading, the tag decides which concrete type parses the rest of the stream, so the tag for each
 * type must be the same in Read and Write. The XML form stores the report under a single "Report"
 * element and records no tag of its own. The explicit ISerialize and IXmlSerialize members only
 * forward to protected virtual Read and Write overloads, and the argument type picks the binary or
 * the XML pair.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.Reports;
using Pos.Reports.EmployeeSalesComparisonByItem;
using Pos.Reports.EmployeeSalesComparisonByRevenueCenter;
using Pos.Reports.ModifiersByItem;

namespace Pos.InStoreClientService.Message
{
    public partial class ReportReply
    {
        /// <summary>
        /// The only state in the reply. Every serialization path reads or writes this field alone.
        /// It stays null after the parameterless constructor until a Read assigns it.
        /// </summary>
        private ReportData _report;
        /// <summary>
        /// Read-only from outside, so the report can change only through the constructor or a Read
        /// call on this instance.
        /// </summary>
        public ReportData Report { get { return _report; } }

        /// <summary>
        /// Leaves _report null. A null report matches none of the type tests in the binary Write,
        /// so writing this instance in binary form throws InvalidDerivedTypeException until a Read
        /// or the other constructor supplies a report.
        /// </summary>
        public ReportReply() { }

        /// <summary>
        /// Newtonsoft.Json uses the marked constructor when deserializing JSON. It binds the JSON
        /// "Report" value to the report parameter by name, without regard to case, because the
        /// Report property has no setter it could assign afterwards.
        /// </summary>
        [JsonConstructor]
        public ReportReply(ReportData report)
        {
            // Stores the reference exactly as passed, with no null check. A null argument
            // therefore gives the same state as the parameterless constructor.
            _report = report;
        }
    }


    public partial class ReportReply : ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Binary read: the first byte is a tag naming the concrete report type, and the bytes
        /// after it are that type's own body. The branches below check the tag one value at a time
        /// and return as soon as one matches. No two branches share a tag, so their order does not
        /// change which one is taken. Any tag with no branch ends in the exception at the bottom.
        /// </summary>
        protected virtual void Read(IReader reader)
        {
            // A single byte caps the tag at 255. The tags in use run from 0 to 133, so a new type
            // can take a value that neither method uses yet.
            byte derivedId = reader.ReadByte();
            if (derivedId == 0)
            {
                // The generic argument decides which concrete type parses the remaining bytes.
                // Pairing a tag with the wrong type here would misread the body that Write
                // produced for that tag.
                _report = reader.ReadObject<AddOnPurchasesByDiscountData>();
                return;
            }

            if (derivedId == 1)
            {
                _report = reader.ReadObject<AddOnPurchasesByItemData>();
                return;
            }

            if (derivedId == 2)
            {
                _report = reader.ReadObject<AddOnPurchasesByPromotionData>();
                return;
            }

            if (derivedId == 3)
            {
                _report = reader.ReadObject<AuditBusinessDateData>();
                return;
            }

            if (derivedId == 4)
            {
                _report = reader.ReadObject<ClockedInData>();
                return;
            }

            if (derivedId == 5)
            {
                _report = reader.ReadObject<ComparativeHourlySalesData>();
                return;
            }

            if (derivedId == 6)
            {
                _report = reader.ReadObject<ComparativeProductMixData>();
                return;
            }

            if (derivedId == 7)
            {
                _report = reader.ReadObject<ComparativeSalesByDayPartData>();
                return;
            }

            if (derivedId == 8)
            {
                _report = reader.ReadObject<ComparativeSalesSummaryData>();
                return;
            }

            if (derivedId == 9)
            {
                _report = reader.ReadObject<CreditCardDetailData>();
                return;
            }

            if (derivedId == 10)
            {
                _report = reader.ReadObject<CreditCardSummaryByMerchantAccountData>();
                return;
            }

            if (derivedId == 11)
            {
                // Example: a stream starting with byte 11 reaches this branch, and the rest of the
                // stream is read as a DailyMetricData body.
                _report = reader.ReadObject<DailyMetricData>();
                return;
            }

            if (derivedId == 12)
            {
                // Example: a reply created with a DailySalesData report writes byte 12 and then
                // its body. On reading, the earlier checks 0 through 11 fail and this branch
                // rebuilds a DailySalesData.
                _report = reader.ReadObject<DailySalesData>();
                return;
            }

            if (derivedId == 13)
            {
                _report = reader.ReadObject<DailyTenderData>();
                return;
            }

            if (derivedId == 14)
            {
                _report = reader.ReadObject<DeclaredTipsData>();
                return;
            }

            if (derivedId == 15)
            {
                _report = reader.ReadObject<DiscountDetailData>();
                return;
            }

            if (derivedId == 16)
            {
                _report = reader.ReadObject<DiscountGroupSummaryData>();
                return;
            }

            if (derivedId == 17)
            {
                _report = reader.ReadObject<DiscountSummaryData>();
                return;
            }

            if (derivedId == 18)
            {
                _report = reader.ReadObject<DonationSummaryData>();
                return;
            }

            if (derivedId == 19)
            {
                _report = reader.ReadObject<EditedShiftsData>();
                return;
            }

            if (derivedId == 20)
            {
                _report = reader.ReadObject<EmployeeBreaksData>();
                return;
            }

            if (derivedId == 21)
            {
                _report = reader.ReadObject<EmployeeCashAccuracyData>();
                return;
            }

            if (derivedId == 22)
            {
                _report = reader.ReadObject<EmployeeProductivityData>();
                return;
            }

            if (derivedId == 23)
            {
                // Tags 23 and 24 follow the same pattern as the rest; both types are among the
                // concrete types this class accepts.
                _report = reader.ReadObject<EmployeeSalesComparisonByItemData>();
                return;
            }

            if (derivedId == 24)
            {
                _report = reader.ReadObject<EmployeeSalesComparisonByRevenueCenterData>();
                return;
            }

            if (derivedId == 25)
            {
                _report = reader.ReadObject<EmployeeSalesData>();
                return;
            }

            if (derivedId == 26)
            {
                _report = reader.ReadObject<EmployeeSalesSummaryData>();
                return;
            }

            if (derivedId == 27)
            {
                _report = reader.ReadObject<EmployeeSummaryByJobWithSalaryData>();
                return;
            }

            if (derivedId == 28)
            {
                _report = reader.ReadObject<EmployeeTimecardData>();
                return;
            }

            if (derivedId == 29)
            {
                _report = reader.ReadObject<FohEmployeeSalesData>();
                return;
            }

            if (derivedId == 30)
            {
                _report = reader.ReadObject<FohItemAvailabilityData>();
                return;
            }

            if (derivedId == 31)
            {
                _report = reader.ReadObject<ForecastedProductMixData>();
                return;
            }

            if (derivedId == 32)
            {
                _report = reader.ReadObject<FourStarTicketData>();
                return;
            }

            if (derivedId == 33)
            {
                _report = reader.ReadObject<FutureOrderDetailData>();
                return;
            }

            if (derivedId == 34)
            {
                _report = reader.ReadObject<FutureOrderSummaryData>();
                return;
            }

            if (derivedId == 35)
            {
                _report = reader.ReadObject<GiftCardItemsByEmployeeData>();
                return;
            }

            if (derivedId == 36)
            {
                _report = reader.ReadObject<GiftCardPaymentData>();
                return;
            }

            if (derivedId == 37)
            {
                _report = reader.ReadObject<GiftCardSalesSummaryByStoreData>();
                return;
            }

            if (derivedId == 38)
            {
                _report = reader.ReadObject<GiftCardSalesSummaryData>();
                return;
            }

            if (derivedId == 39)
            {
                _report = reader.ReadObject<GiftCardSummaryByEmployeeData>();
                return;
            }

            if (derivedId == 40)
            {
                _report = reader.ReadObject<GroupDailyMetricData>();
                return;
            }

            if (derivedId == 41)
            {
                _report = reader.ReadObject<HourlyLaborByLaborGroupData>();
                return;
            }

            if (derivedId == 42)
            {
                _report = reader.ReadObject<HourlySalesAndLaborBySectionData>();
                return;
            }

            if (derivedId == 43)
            {
                _report = reader.ReadObject<HourlySalesAndLaborData>();
                return;
            }

            if (derivedId == 44)
            {
                _report = reader.ReadObject<HourlySalesByDestinationData>();
                return;
            }

            if (derivedId == 45)
            {
                _report = reader.ReadObject<HourlySalesData>();
                return;
            }

            if (derivedId == 46)
            {
                _report = reader.ReadObject<HouseAccountDetailData>();
                return;
            }

            if (derivedId == 47)
            {
                _report = reader.ReadObject<HouseAccountSummaryData>();
                return;
            }

            if (derivedId == 48)
            {
                _report = reader.ReadObject<IdealFoodCostByItemData>();
                return;
            }

            if (derivedId == 49)
            {
                _report = reader.ReadObject<InactiveCustomerDetailData>();
                return;
            }

            if (derivedId == 50)
            {
                _report = reader.ReadObject<ItemGroupComparisonByEmployeeData>();
                return;
            }

            if (derivedId == 51)
            {
                _report = reader.ReadObject<ItemGroupComparisonByLocationData>();
                return;
            }

            if (derivedId == 52)
            {
                _report = reader.ReadObject<ItemSalesByEmployeeData>();
                return;
            }

            if (derivedId == 53)
            {
                _report = reader.ReadObject<ItemSalesDetailData>();
                return;
            }

            if (derivedId == 54)
            {
                _report = reader.ReadObject<ItemsData>();
                return;
            }

            if (derivedId == 55)
            {
                _report = reader.ReadObject<JobSummaryByEmployeeData>();
                return;
            }

            if (derivedId == 56)
            {
                _report = reader.ReadObject<KitchenBumpTimeData>();
                return;
            }

            if (derivedId == 57)
            {
                _report = reader.ReadObject<KitchenPerformanceByDayPartAndHourData>();
                return;
            }

            if (derivedId == 58)
            {
                _report = reader.ReadObject<KitchenPerformanceByDayPartData>();
                return;
            }

            if (derivedId == 59)
            {
                _report = reader.ReadObject<KitchenPerformanceByHourData>();
                return;
            }

            if (derivedId == 60)
            {
                _report = reader.ReadObject<KitchenPerformanceData>();
                return;
            }

            if (derivedId == 61)
            {
                _report = reader.ReadObject<KitchenSpeedOfServiceByHourData>();
                return;
            }

            if (derivedId == 62)
            {
                _report = reader.ReadObject<LaborCostByJobData>();
                return;
            }

            if (derivedId == 63)
            {
                _report = reader.ReadObject<LoyaltyAdjustmentDetailData>();
                return;
            }

            if (derivedId == 64)
            {
                _report = reader.ReadObject<LoyaltyEarnedRewardData>();
                return;
            }

            if (derivedId == 65)
            {
                _report = reader.ReadObject<LoyaltyMemberCountSummaryData>();
                return;
            }

            if (derivedId == 66)
            {
                _report = reader.ReadObject<LoyaltyMemberItemsData>();
                return;
            }

            if (derivedId == 67)
            {
                _report = reader.ReadObject<LoyaltyMemberSalesData>();
                return;
            }

            if (derivedId == 68)
            {
                _report = reader.ReadObject<LoyaltyMemberVisitsData>();
                return;
            }

            if (derivedId == 69)
            {
                _report = reader.ReadObject<LoyaltyPreTaxSalesData>();
                return;
            }

            if (derivedId == 70)
            {
                _report = reader.ReadObject<LoyaltyRewardSummaryByPlanData>();
                return;
            }

            if (derivedId == 71)
            {
                _report = reader.ReadObject<LoyaltyVisitsByEmployeeData>();
                return;
            }

            if (derivedId == 72)
            {
                _report = reader.ReadObject<ManagerOverrideDetailData>();
                return;
            }

            if (derivedId == 73)
            {
                _report = reader.ReadObject<MarketingCampaignDetailData>();
                return;
            }

            if (derivedId == 74)
            {
                _report = reader.ReadObject<MarketingCampaignSummaryData>();
                return;
            }

            if (derivedId == 75)
            {
                _report = reader.ReadObject<MemberSalesComparisonByDayPartData>();
                return;
            }

            if (derivedId == 76)
            {
                _report = reader.ReadObject<MemberSalesComparisonByRevenueCenterData>();
                return;
            }

            if (derivedId == 77)
            {
                _report = reader.ReadObject<MemberSalesSummaryData>();
                return;
            }

            if (derivedId == 78)
            {
                _report = reader.ReadObject<MenuComparisonData>();
                return;
            }

            if (derivedId == 79)
            {
                _report = reader.ReadObject<ModifierGroupDetailData>();
                return;
            }

            if (derivedId == 80)
            {
                // Tag 80 pairs with ModifiersByItemData in both this method and Write, which keeps
                // the round trip consistent.
                _report = reader.ReadObject<ModifiersByItemData>();
                return;
            }

            if (derivedId == 81)
            {
                _report = reader.ReadObject<NewCustomersByEmployeeData>();
                return;
            }

            if (derivedId == 82)
            {
                _report = reader.ReadObject<NewCustomersByLocationData>();
                return;
            }

            if (derivedId == 83)
            {
                _report = reader.ReadObject<NewCustomersByLocationForYearData>();
                return;
            }

            if (derivedId == 84)
            {
                _report = reader.ReadObject<NotificationData>();
                return;
            }

            if (derivedId == 85)
            {
                _report = reader.ReadObject<OpenOrderDepositData>();
                return;
            }

            if (derivedId == 86)
            {
                _report = reader.ReadObject<OpenTillData>();
                return;
            }

            if (derivedId == 87)
            {
                _report = reader.ReadObject<OrderListByDestinationData>();
                return;
            }

            if (derivedId == 88)
            {
                _report = reader.ReadObject<PettyAccountDetailData>();
                return;
            }

            if (derivedId == 89)
            {
                _report = reader.ReadObject<ProductMixByBrandData>();
                return;
            }

            if (derivedId == 90)
            {
                _report = reader.ReadObject<ProductMixByDayPartData>();
                return;
            }

            if (derivedId == 91)
            {
                // Tag 91 is the last value before the numbering skips one.
                _report = reader.ReadObject<ProductMixByDestinationData>();
                return;
            }

            // No branch here, and no type in Write, uses tag 92; the sequence goes from 91
            // straight to 93. A stream carrying 92 passes every check and reaches the exception at
            // the end of the method.
            if (derivedId == 93)
            {
                _report = reader.ReadObject<ProductMixByIntervalData>();
                return;
            }

            if (derivedId == 94)
            {
                _report = reader.ReadObject<ProductMixByItemGroupData>();
                return;
            }

            if (derivedId == 95)
            {
                _report = reader.ReadObject<ProductMixByRevenueCenterData>();
                return;
            }

            if (derivedId == 96)
            {
                _report = reader.ReadObject<ProductMixBySectionData>();
                return;
            }

            if (derivedId == 97)
            {
                _report = reader.ReadObject<ProductMixData>();
                return;
            }

            if (derivedId == 98)
            {
                _report = reader.ReadObject<PromotionDetailData>();
                return;
            }

            if (derivedId == 99)
            {
                _report = reader.ReadObject<PromotionSummaryData>();
                return;
            }

            if (derivedId == 100)
            {
                _report = reader.ReadObject<RefundDetailData>();
                return;
            }

            if (derivedId == 101)
            {
                _report = reader.ReadObject<RegisterEmployeeTimecardData>();
                return;
            }

            if (derivedId == 102)
            {
                _report = reader.ReadObject<RegisterEmployeesClockedInData>();
                return;
            }

            if (derivedId == 103)
            {
                _report = reader.ReadObject<RegisterHourlySalesData>();
                return;
            }

            if (derivedId == 104)
            {
                _report = reader.ReadObject<RegisterLoyaltyRewardsData>();
                return;
            }

            if (derivedId == 105)
            {
                _report = reader.ReadObject<RegisterSalesData>();
                return;
            }

            if (derivedId == 106)
            {
                _report = reader.ReadObject<ReopenedOrderData>();
                return;
            }

            if (derivedId == 107)
            {
                _report = reader.ReadObject<RevenueCenterSalesByDestinationData>();
                return;
            }

            if (derivedId == 108)
            {
                _report = reader.ReadObject<RoyaltiesByLocationData>();
                return;
            }

            if (derivedId == 109)
            {
                _report = reader.ReadObject<SalesAndCashSummaryByLocationData>();
                return;
            }

            if (derivedId == 110)
            {
                _report = reader.ReadObject<SalesAndLaborSummaryByLocationData>();
                return;
            }

            if (derivedId == 111)
            {
                _report = reader.ReadObject<SalesByDayData>();
                return;
            }

            if (derivedId == 112)
            {
                _report = reader.ReadObject<SalesByDestinationData>();
                return;
            }

            if (derivedId == 113)
            {
                _report = reader.ReadObject<SalesByIntervalData>();
                return;
            }

            if (derivedId == 114)
            {
                _report = reader.ReadObject<SalesByOrderSourceData>();
                return;
            }

            if (derivedId == 115)
            {
                _report = reader.ReadObject<SalesBySectionData>();
                return;
            }

            if (derivedId == 116)
            {
                _report = reader.ReadObject<SalesSummaryByLocationData>();
                return;
            }

            // Tag 133 sits out of numeric order, between 116 and 117. Position does not affect
            // matching, because every branch compares one exact value. Write places the same tag
            // at the matching point in its chain.
            if (derivedId == 133)
            {
                _report = reader.ReadObject<SkimDetailData>();
                return;
            }

            // Numbering picks up again at 117 after the out-of-order 133 branch.
            if (derivedId == 117)
            {
                _report = reader.ReadObject<SpeedOfServiceByHourData>();
                return;
            }

            if (derivedId == 118)
            {
                _report = reader.ReadObject<SurchargeSummaryData>();
                return;
            }

            if (derivedId == 119)
            {
                _report = reader.ReadObject<SurveyDetailData>();
                return;
            }

            if (derivedId == 120)
            {
                _report = reader.ReadObject<SurveyQuestionSummaryData>();
                return;
            }

            if (derivedId == 121)
            {
                _report = reader.ReadObject<SurveySummaryData>();
                return;
            }

            if (derivedId == 122)
            {
                _report = reader.ReadObject<TaxAuditReportData>();
                return;
            }

            if (derivedId == 123)
            {
                _report = reader.ReadObject<TaxByItemData>();
                return;
            }

            if (derivedId == 124)
            {
                _report = reader.ReadObject<TaxExemptSalesData>();
                return;
            }

            if (derivedId == 125)
            {
                _report = reader.ReadObject<TaxSummaryData>();
                return;
            }

            // Tags 126 and 127 pair with TaxesByLocationData and TenderDetailData in both methods.
            if (derivedId == 126)
            {
                _report = reader.ReadObject<TaxesByLocationData>();
                return;
            }

            if (derivedId == 127)
            {
                _report = reader.ReadObject<TenderDetailData>();
                return;
            }

            if (derivedId == 128)
            {
                _report = reader.ReadObject<TillHistoryData>();
                return;
            }

            if (derivedId == 129)
            {
                _report = reader.ReadObject<VoidSummaryData>();
                return;
            }

            if (derivedId == 130)
            {
                _report = reader.ReadObject<VoidsData>();
                return;
            }

            if (derivedId == 131)
            {
                _report = reader.ReadObject<WeeklyLaborScheduleData>();
                return;
            }

            // Tag 132 is the last branch checked, even though 133 is the highest tag in use.
            if (derivedId == 132)
            {
                // The final mapping. Write tests for DailyClockInOutSummaryData last and emits
                // this same 132.
                _report = reader.ReadObject<DailyClockInOutSummaryData>();
                return;
            }

            // Reached for tag 92 and for any tag from 134 to 255. _report is left unchanged, and
            // the reader has already consumed the tag byte when this throws.
            throw new InvalidDerivedTypeException();
        }

        /// <summary>
        /// Binary write, the mirror of the binary Read: it writes one tag byte and then the report
        /// body. The if-else chain stops at the first is test that matches. If a listed type ever
        /// derived from a type tested earlier in the chain, the earlier tag would be written. Read
        /// would then rebuild the base type, so a new derived type must be tested before its base
        /// type.
        /// </summary>
        protected virtual void Write(IWriter writer)
        {
            // A null _report fails every is test and falls through to the throw, and nothing is
            // written before it. Example: a SkimDetailData report passes the tests through
            // SalesSummaryByLocationData, matches the next test and writes 133.
            if (_report is AddOnPurchasesByDiscountData)
                writer.WriteByte(0);
            else if (_report is AddOnPurchasesByItemData)
                writer.WriteByte(1);
            else if (_report is AddOnPurchasesByPromotionData)
                writer.WriteByte(2);
            else if (_report is AuditBusinessDateData)
                writer.WriteByte(3);
            else if (_report is ClockedInData)
                writer.WriteByte(4);
            else if (_report is ComparativeHourlySalesData)
                writer.WriteByte(5);
            else if (_report is ComparativeProductMixData)
                writer.WriteByte(6);
            else if (_report is ComparativeSalesByDayPartData)
                writer.WriteByte(7);
            else if (_report is ComparativeSalesSummaryData)
                writer.WriteByte(8);
            else if (_report is CreditCardDetailData)
                writer.WriteByte(9);
            else if (_report is CreditCardSummaryByMerchantAccountData)
                writer.WriteByte(10);
            else if (_report is DailyMetricData)
                writer.WriteByte(11);
            else if (_report is DailySalesData)
                writer.WriteByte(12);
            else if (_report is DailyTenderData)
                writer.WriteByte(13);
            else if (_report is DeclaredTipsData)
                writer.WriteByte(14);
            else if (_report is DiscountDetailData)
                writer.WriteByte(15);
            else if (_report is DiscountGroupSummaryData)
                writer.WriteByte(16);
            else if (_report is DiscountSummaryData)
                writer.WriteByte(17);
            else if (_report is DonationSummaryData)
                writer.WriteByte(18);
            else if (_report is EditedShiftsData)
                writer.WriteByte(19);
            else if (_report is EmployeeBreaksData)
                writer.WriteByte(20);
            else if (_report is EmployeeCashAccuracyData)
                writer.WriteByte(21);
            else if (_report is EmployeeProductivityData)
                writer.WriteByte(22);
            else if (_report is EmployeeSalesComparisonByItemData)
                writer.WriteByte(23);
            else if (_report is EmployeeSalesComparisonByRevenueCenterData)
                writer.WriteByte(24);
            else if (_report is EmployeeSalesData)
                writer.WriteByte(25);
            else if (_report is EmployeeSalesSummaryData)
                writer.WriteByte(26);
            else if (_report is EmployeeSummaryByJobWithSalaryData)
                writer.WriteByte(27);
            else if (_report is EmployeeTimecardData)
                writer.WriteByte(28);
            else if (_report is FohEmployeeSalesData)
                writer.WriteByte(29);
            else if (_report is FohItemAvailabilityData)
                writer.WriteByte(30);
            else if (_report is ForecastedProductMixData)
                writer.WriteByte(31);
            else if (_report is FourStarTicketData)
                writer.WriteByte(32);
            else if (_report is FutureOrderDetailData)
                writer.WriteByte(33);
            else if (_report is FutureOrderSummaryData)
                writer.WriteByte(34);
            else if (_report is GiftCardItemsByEmployeeData)
                writer.WriteByte(35);
            else if (_report is GiftCardPaymentData)
                writer.WriteByte(36);
            else if (_report is GiftCardSalesSummaryByStoreData)
                writer.WriteByte(37);
            else if (_report is GiftCardSalesSummaryData)
                writer.WriteByte(38);
            else if (_report is GiftCardSummaryByEmployeeData)
                writer.WriteByte(39);
            else if (_report is GroupDailyMetricData)
                writer.WriteByte(40);
            else if (_report is HourlyLaborByLaborGroupData)
                writer.WriteByte(41);
            else if (_report is HourlySalesAndLaborBySectionData)
                writer.WriteByte(42);
            else if (_report is HourlySalesAndLaborData)
                writer.WriteByte(43);
            else if (_report is HourlySalesByDestinationData)
                writer.WriteByte(44);
            else if (_report is HourlySalesData)
                writer.WriteByte(45);
            else if (_report is HouseAccountDetailData)
                writer.WriteByte(46);
            else if (_report is HouseAccountSummaryData)
                writer.WriteByte(47);
            else if (_report is IdealFoodCostByItemData)
                writer.WriteByte(48);
            else if (_report is InactiveCustomerDetailData)
                writer.WriteByte(49);
            else if (_report is ItemGroupComparisonByEmployeeData)
                writer.WriteByte(50);
            else if (_report is ItemGroupComparisonByLocationData)
                writer.WriteByte(51);
            else if (_report is ItemSalesByEmployeeData)
                writer.WriteByte(52);
            else if (_report is ItemSalesDetailData)
                writer.WriteByte(53);
            else if (_report is ItemsData)
                writer.WriteByte(54);
            else if (_report is JobSummaryByEmployeeData)
                writer.WriteByte(55);
            else if (_report is KitchenBumpTimeData)
                writer.WriteByte(56);
            else if (_report is KitchenPerformanceByDayPartAndHourData)
                writer.WriteByte(57);
            else if (_report is KitchenPerformanceByDayPartData)
                writer.WriteByte(58);
            else if (_report is KitchenPerformanceByHourData)
                writer.WriteByte(59);
            else if (_report is KitchenPerformanceData)
                writer.WriteByte(60);
            else if (_report is KitchenSpeedOfServiceByHourData)
                writer.WriteByte(61);
            else if (_report is LaborCostByJobData)
                writer.WriteByte(62);
            else if (_report is LoyaltyAdjustmentDetailData)
                writer.WriteByte(63);
            else if (_report is LoyaltyEarnedRewardData)
                writer.WriteByte(64);
            else if (_report is LoyaltyMemberCountSummaryData)
                writer.WriteByte(65);
            else if (_report is LoyaltyMemberItemsData)
                writer.WriteByte(66);
            else if (_report is LoyaltyMemberSalesData)
                writer.WriteByte(67);
            else if (_report is LoyaltyMemberVisitsData)
                writer.WriteByte(68);
            else if (_report is LoyaltyPreTaxSalesData)
                writer.WriteByte(69);
            else if (_report is LoyaltyRewardSummaryByPlanData)
                writer.WriteByte(70);
            else if (_report is LoyaltyVisitsByEmployeeData)
                writer.WriteByte(71);
            else if (_report is ManagerOverrideDetailData)
                writer.WriteByte(72);
            else if (_report is MarketingCampaignDetailData)
                writer.WriteByte(73);
            else if (_report is MarketingCampaignSummaryData)
                writer.WriteByte(74);
            else if (_report is MemberSalesComparisonByDayPartData)
                writer.WriteByte(75);
            else if (_report is MemberSalesComparisonByRevenueCenterData)
                writer.WriteByte(76);
            else if (_report is MemberSalesSummaryData)
                writer.WriteByte(77);
            else if (_report is MenuComparisonData)
                writer.WriteByte(78);
            else if (_report is ModifierGroupDetailData)
                writer.WriteByte(79);
            else if (_report is ModifiersByItemData)
                writer.WriteByte(80);
            else if (_report is NewCustomersByEmployeeData)
                writer.WriteByte(81);
            else if (_report is NewCustomersByLocationData)
                writer.WriteByte(82);
            else if (_report is NewCustomersByLocationForYearData)
                writer.WriteByte(83);
            else if (_report is NotificationData)
                writer.WriteByte(84);
            else if (_report is OpenOrderDepositData)
                writer.WriteByte(85);
            else if (_report is OpenTillData)
                writer.WriteByte(86);
            else if (_report is OrderListByDestinationData)
                writer.WriteByte(87);
            else if (_report is PettyAccountDetailData)
                writer.WriteByte(88);
            else if (_report is ProductMixByBrandData)
                writer.WriteByte(89);
            else if (_report is ProductMixByDayPartData)
                writer.WriteByte(90);
            else if (_report is ProductMixByDestinationData)
                writer.WriteByte(91);
            else if (_report is ProductMixByIntervalData)
                writer.WriteByte(93);
            else if (_report is ProductMixByItemGroupData)
                writer.WriteByte(94);
            else if (_report is ProductMixByRevenueCenterData)
                writer.WriteByte(95);
            else if (_report is ProductMixBySectionData)
                writer.WriteByte(96);
            else if (_report is ProductMixData)
                writer.WriteByte(97);
            else if (_report is PromotionDetailData)
                writer.WriteByte(98);
            else if (_report is PromotionSummaryData)
                writer.WriteByte(99);
            else if (_report is RefundDetailData)
                writer.WriteByte(100);
            else if (_report is RegisterEmployeeTimecardData)
                writer.WriteByte(101);
            else if (_report is RegisterEmployeesClockedInData)
                writer.WriteByte(102);
            else if (_report is RegisterHourlySalesData)
                writer.WriteByte(103);
            else if (_report is RegisterLoyaltyRewardsData)
                writer.WriteByte(104);
            else if (_report is RegisterSalesData)
                writer.WriteByte(105);
            else if (_report is ReopenedOrderData)
                writer.WriteByte(106);
            else if (_report is RevenueCenterSalesByDestinationData)
                writer.WriteByte(107);
            else if (_report is RoyaltiesByLocationData)
                writer.WriteByte(108);
            else if (_report is SalesAndCashSummaryByLocationData)
                writer.WriteByte(109);
            else if (_report is SalesAndLaborSummaryByLocationData)
                writer.WriteByte(110);
            else if (_report is SalesByDayData)
                writer.WriteByte(111);
            else if (_report is SalesByDestinationData)
                writer.WriteByte(112);
            else if (_report is SalesByIntervalData)
                writer.WriteByte(113);
            else if (_report is SalesByOrderSourceData)
                writer.WriteByte(114);
            else if (_report is SalesBySectionData)
                writer.WriteByte(115);
            else if (_report is SalesSummaryByLocationData)
                writer.WriteByte(116);
            else if (_report is SkimDetailData)
                writer.WriteByte(133);
            else if (_report is SpeedOfServiceByHourData)
                writer.WriteByte(117);
            else if (_report is SurchargeSummaryData)
                writer.WriteByte(118);
            else if (_report is SurveyDetailData)
                writer.WriteByte(119);
            else if (_report is SurveyQuestionSummaryData)
                writer.WriteByte(120);
            else if (_report is SurveySummaryData)
                writer.WriteByte(121);
            else if (_report is TaxAuditReportData)
                writer.WriteByte(122);
            else if (_report is TaxByItemData)
                writer.WriteByte(123);
            else if (_report is TaxExemptSalesData)
                writer.WriteByte(124);
            else if (_report is TaxSummaryData)
                writer.WriteByte(125);
            else if (_report is TaxesByLocationData)
                writer.WriteByte(126);
            else if (_report is TenderDetailData)
                writer.WriteByte(127);
            else if (_report is TillHistoryData)
                writer.WriteByte(128);
            else if (_report is VoidSummaryData)
                writer.WriteByte(129);
            else if (_report is VoidsData)
                writer.WriteByte(130);
            else if (_report is WeeklyLaborScheduleData)
                writer.WriteByte(131);
            else if (_report is DailyClockInOutSummaryData)
                writer.WriteByte(132);
            else
                throw new InvalidDerivedTypeException();

            // The body follows the tag so that Read can choose the concrete type before parsing.
            // The cast throws InvalidCastException if the concrete type does not implement
            // ISerialize. At that point the tag byte has already gone to the writer.
            writer.WriteObject((ISerialize)_report);
        }

        /// <summary>
        /// Each explicit interface member forwards to a protected virtual overload, so a subclass
        /// changes the format by overriding that overload instead of reimplementing the interface.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            // The static type IReader selects the tagged binary Read, not the XML overload.
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            // The static type IWriter selects the tagged binary Write.
            Write(writer);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // The static type IXmlReader selects the XML Read, which reads no tag byte.
            Read(reader);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            // The static type IXmlWriter selects the XML Write, which writes no tag byte.
            Write(writer);
        }

        /// <summary>
        /// The XML form holds the report in one element named "Report", declared as ReportData.
        /// Unlike the binary form, this class adds no numeric type tag here.
        /// </summary>
        protected virtual void Read(IXmlReader reader)
        {
            // The current _report is passed to ReadObject as its second argument, and the returned
            // object replaces the field. The element name must match the "Report" used by the XML
            // Write, or the report will not be found.
            _report = reader.ReadObject<ReportData>("Report", _report);
        }

        protected virtual void Write(IXmlWriter writer)
        {
            // This method does no null or type check of its own, unlike the binary Write, whose
            // type chain rejects null and unlisted types. Whatever _report holds goes to the
            // writer under the name "Report".
            writer.WriteObject<ReportData>("Report", _report);
        }
    }
}
