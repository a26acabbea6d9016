/*
 * Serves as the common base for report data types. It forwards both the binary ISerialize calls
 * and the IXmlSerialize read and write calls to protected virtual overloads, which subclasses
 * override to carry their own fields. The base overloads read and write nothing. A subclass that
 * calls base.Read or base.Write first, as the report data classes here do, therefore adds nothing
 * to the stream for the base, yet keeps its layout in step if base fields are added. The two
 * interface pairs are kept apart, so overriding only the binary pair leaves the XML form without
 * those fields, and the reverse.
 */
using Syrator.Foundation;


namespace Pos.Reports
{
    // Each attribute names one subclass of ReportData by type. Types in sub-namespaces, such as
    // the employee sales comparison and modifiers by item data, are written with fully qualified
    // names because this file imports only Syrator.Foundation.
    [SerializeDerived(typeof(AddOnPurchasesByDiscountData))]
    [SerializeDerived(typeof(AddOnPurchasesByItemData))]
    [SerializeDerived(typeof(AddOnPurchasesByPromotionData))]
    [SerializeDerived(typeof(AuditBusinessDateData))]
    [SerializeDerived(typeof(ClockedInData))]
    [SerializeDerived(typeof(ComparativeHourlySalesData))]
    [SerializeDerived(typeof(ComparativeProductMixData))]
    [SerializeDerived(typeof(ComparativeSalesByDayPartData))]
    [SerializeDerived(typeof(ComparativeSalesSummaryData))]
    [SerializeDerived(typeof(CreditCardDetailData))]
    [SerializeDerived(typeof(CreditCardSummaryByMerchantAccountData))]
    [SerializeDerived(typeof(DailyMetricData))]
    [SerializeDerived(typeof(DailySalesData))]
    [SerializeDerived(typeof(DailyTenderData))]
    [SerializeDerived(typeof(DeclaredTipsData))]
    [SerializeDerived(typeof(DiscountDetailData))]
    [SerializeDerived(typeof(DiscountSummaryData))]
    [SerializeDerived(typeof(DiscountGroupSummaryData))]
    [SerializeDerived(typeof(DonationSummaryData))]
    [SerializeDerived(typeof(EditedShiftsData))]
    [SerializeDerived(typeof(EmployeeBreaksData))]
    [SerializeDerived(typeof(EmployeeCashAccuracyData))]
    [SerializeDerived(typeof(EmployeeProductivityData))]
    [SerializeDerived(typeof(EmployeeSalesData))]
    [SerializeDerived(typeof(Pos.Reports.EmployeeSalesComparisonByItem.EmployeeSalesComparisonByItemData))]
    [SerializeDerived(typeof(Pos.Reports.EmployeeSalesComparisonByRevenueCenter.EmployeeSalesComparisonByRevenueCenterData))]
    [SerializeDerived(typeof(EmployeeSalesSummaryData))]
    [SerializeDerived(typeof(EmployeeSummaryByJobWithSalaryData))]
    [SerializeDerived(typeof(EmployeeTimecardData))]
    [SerializeDerived(typeof(ForecastedProductMixData))]
    [SerializeDerived(typeof(FourStarTicketData))]
    [SerializeDerived(typeof(FutureOrderDetailData))]
    [SerializeDerived(typeof(FutureOrderSummaryData))]
    [SerializeDerived(typeof(GiftCardItemsByEmployeeData))]
    [SerializeDerived(typeof(GiftCardPaymentData))]
    [SerializeDerived(typeof(GiftCardSalesSummaryByStoreData))]
    [SerializeDerived(typeof(GiftCardSalesSummaryData))]
    [SerializeDerived(typeof(GiftCardSummaryByEmployeeData))]
    [SerializeDerived(typeof(GroupDailyMetricData))]
    [SerializeDerived(typeof(HourlyLaborByLaborGroupData))]
    [SerializeDerived(typeof(HourlySalesData))]
    [SerializeDerived(typeof(HourlySalesAndLaborBySectionData))]
    [SerializeDerived(typeof(HourlySalesAndLaborData))]
    [SerializeDerived(typeof(HourlySalesByDestinationData))]
    [SerializeDerived(typeof(HouseAccountDetailData))]
    [SerializeDerived(typeof(HouseAccountSummaryData))]
    [SerializeDerived(typeof(IdealFoodCostByItemData))]
    [SerializeDerived(typeof(InactiveCustomerDetailData))]
    [SerializeDerived(typeof(ItemsData))]
    [SerializeDerived(typeof(ItemGroupComparisonByEmployeeData))]
    [SerializeDerived(typeof(ItemGroupComparisonByLocationData))]
    [SerializeDerived(typeof(ItemSalesByEmployeeData))]
    [SerializeDerived(typeof(ItemSalesDetailData))]
    [SerializeDerived(typeof(JobSummaryByEmployeeData))]
    [SerializeDerived(typeof(KitchenSpeedOfServiceByHourData))]
    [SerializeDerived(typeof(KitchenPerformanceData))]
    [SerializeDerived(typeof(KitchenPerformanceByDayPartAndHourData))]
    [SerializeDerived(typeof(KitchenPerformanceByDayPartData))]
    [SerializeDerived(typeof(KitchenPerformanceByHourData))]
    [SerializeDerived(typeof(KitchenBumpTimeData))]
    [SerializeDerived(typeof(LaborCostByJobData))]
    [SerializeDerived(typeof(LoyaltyAdjustmentDetailData))]
    [SerializeDerived(typeof(LoyaltyEarnedRewardData))]
    [SerializeDerived(typeof(LoyaltyMemberCountSummaryData))]
    [SerializeDerived(typeof(LoyaltyMemberItemsData))]
    [SerializeDerived(typeof(LoyaltyMemberSalesData))]
    [SerializeDerived(typeof(LoyaltyMemberVisitsData))]
    [SerializeDerived(typeof(LoyaltyPreTaxSalesData))]
    [SerializeDerived(typeof(LoyaltyRewardSummaryByPlanData))]
    [SerializeDerived(typeof(LoyaltyVisitsByEmployeeData))]
    [SerializeDerived(typeof(ManagerOverrideDetailData))]
    [SerializeDerived(typeof(MarketingCampaignDetailData))]
    [SerializeDerived(typeof(MarketingCampaignSummaryData))]
    [SerializeDerived(typeof(MemberSalesComparisonByDayPartData))]
    [SerializeDerived(typeof(MemberSalesComparisonByRevenueCenterData))]
    [SerializeDerived(typeof(MemberSalesSummaryData))]
    [SerializeDerived(typeof(MenuComparisonData))]
    [SerializeDerived(typeof(Pos.Reports.ModifiersByItem.ModifiersByItemData))]
    [SerializeDerived(typeof(ModifierGroupDetailData))]
    [SerializeDerived(typeof(NewCustomersByEmployeeData))]
    [SerializeDerived(typeof(NewCustomersByLocationData))]
    [SerializeDerived(typeof(NewCustomersByLocationForYearData))]
    [SerializeDerived(typeof(NotificationData))]
    [SerializeDerived(typeof(OpenTillData))]
    [SerializeDerived(typeof(OpenOrderDepositData))]
    [SerializeDerived(typeof(OrderListByDestinationData))]
    [SerializeDerived(typeof(PettyAccountDetailData))]
    [SerializeDerived(typeof(ProductMixByBrandData))]
    [SerializeDerived(typeof(ProductMixByDayPartData))]
    [SerializeDerived(typeof(ProductMixByDestinationData))]
    [SerializeDerived(typeof(ProductMixBySectionData))]
    [SerializeDerived(typeof(ProductMixByIntervalData))]
    [SerializeDerived(typeof(ProductMixByItemGroupData))]
    [SerializeDerived(typeof(ProductMixByRevenueCenterData))]
    [SerializeDerived(typeof(ProductMixBySectionData))]
    [SerializeDerived(typeof(ProductMixData))]
    [SerializeDerived(typeof(PromotionDetailData))]
    [SerializeDerived(typeof(PromotionSummaryData))]
    [SerializeDerived(typeof(RefundDetailData))]
    [SerializeDerived(typeof(RegisterHourlySalesData))]
    [SerializeDerived(typeof(RegisterLoyaltyRewardsData))]
    [SerializeDerived(typeof(RegisterSalesData))]
    [SerializeDerived(typeof(ReopenedOrderData))]
    [SerializeDerived(typeof(RevenueCenterSalesByDestinationData))]
    [SerializeDerived(typeof(RoyaltiesByLocationData))]
    [SerializeDerived(typeof(SalesAndCashSummaryByLocationData))]
    [SerializeDerived(typeof(SalesAndLaborSummaryByLocationData))]
    [SerializeDerived(typeof(SalesByDayData))]
    [SerializeDerived(typeof(SalesByDestinationData))]
    [SerializeDerived(typeof(SalesByIntervalData))]
    [SerializeDerived(typeof(SalesByOrderSourceData))]
    [SerializeDerived(typeof(SalesBySectionData))]
    [SerializeDerived(typeof(SalesSummaryByLocationData))]
    [SerializeDerived(typeof(SkimDetailData))]
    [SerializeDerived(typeof(SurchargeSummaryData))]
    [SerializeDerived(typeof(SurveyDetailData))]
    [SerializeDerived(typeof(SurveyQuestionSummaryData))]
    [SerializeDerived(typeof(SurveySummaryData))]
    [SerializeDerived(typeof(TaxAuditReportData))]
    [SerializeDerived(typeof(TaxByItemData))]
    [SerializeDerived(typeof(TaxesByLocationData))]
    [SerializeDerived(typeof(TaxExemptSalesData))]
    [SerializeDerived(typeof(TaxSummaryData))]
    [SerializeDerived(typeof(TenderDetailData))]
    [SerializeDerived(typeof(TillHistoryData))]
    [SerializeDerived(typeof(VoidsData))]
    [SerializeDerived(typeof(VoidSummaryData))]
    [SerializeDerived(typeof(WeeklyLaborScheduleData))]

    /// <summary>
    /// ReportData
    /// </summary>
    public class ReportData : ISerialize, IXmlSerialize
    {
        #region Read/Write Methods

        // The explicit implementation keeps the interface method off the public surface of
        // ReportData. It calls the protected Read overload chosen by the IReader type of its
        // argument, which dispatches virtually to the most derived override. For example, for an
        // EmployeeSalesComparisonByItemData, that override reads the base fields, then the amount,
        // locations and quantities.
        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        // Same forwarding for writing. Subclasses cannot override this explicit interface
        // implementation, so the protected virtual Write is their hook, and it must emit fields in
        // the order their Read consumes them.
        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        /// <summary>
        /// Reads serialized data.
        /// </summary>
        protected virtual void Read(IReader reader)
		{
		}
		

		/// <summary>
		/// Writes data to serializer.
		/// </summary>
		protected virtual void Write(IWriter writer)
		{
		}

		// XML reading goes through a separate pair of virtuals. The IXmlReader static type of
		// reader selects Read(IXmlReader), so this call does not reach the binary Read.
		void IXmlSerialize.Read(IXmlReader reader)
		{
			Read(reader);
		}

		// Forwards to the XML Write overload. The base version writes nothing, so a subclass
		// contributes XML content only by overriding Write(IXmlWriter).
		void IXmlSerialize.Write(IXmlWriter writer)
		{
			Write(writer);
		}

		/// <summary>
		/// Read serilized data
		/// </summary>
		protected virtual void Read(IXmlReader reader)
		{
		}

		/// <summary>
		/// Write serialized data
		/// </summary>
		protected virtual void Write(IXmlWriter writer)
		{
		}

		#endregion
	}
}
