/*
 * Holds one day's sales totals (48 flat amounts and counts plus nine detail collections) and moves
 * them to and from a Syrator stream. Read and Write run in lockstep: the base class's state first,
 * then every scalar in one fixed order, then the nine detail objects. Nothing in the stream names
 * a field, so the two methods must always list the same fields, in the same order, with the same
 * Read/Write call per type. DailySalesDataDetail is a separate per-item record (item, revenue
 * center, owner, quantity, price, tax) with its own matching pair of methods.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
	public class DailySalesData : ReportData
	{
		/// <summary>
		/// Amounts are decimal and counts are int, and that choice fixes which reader and writer
		/// call each field uses. The order of these declarations has no effect on the stream; only
		/// the order inside Read and Write does.
		/// </summary>
		public decimal BankDepositAmount { set; get; }
		public int BankDepositCount { set; get; }
		public decimal CashBack { set; get; }
		public decimal CashDepositsAccepted { set; get; }
		public decimal CashPayments { set; get; }
		public int CashSkimCount { set; get; }
		public decimal CashSkimTotal { set; get; }
		public decimal DeclaredCash { set; get; }
		public decimal DepositsRedeemedAmount { set; get; }
		public int DepositsRedeemedCount { set; get; }
		public decimal DepositsTakenAmount { set; get; }
		public int DepositsTakenCount { set; get; }
		public decimal Discounts { set; get; }
		public decimal Donations { set; get; }
		public decimal GiftCardCashOutAmount { set; get; }
		public int GiftCardCashOutCount { set; get; }
		public decimal GiftCardIssueAmount { set; get; }
		public int GiftCardIssueCount { set; get; }
		public decimal GiftCardPromotionAmount { set; get; }
		public decimal GiftCardReloadAmount { set; get; }
		public int GiftCardReloadCount { set; get; }
		public decimal Gratuities { set; get; }
		public decimal GrossSales { set; get; }
		public decimal GrossSalesAdj { set; get; }
		/// <summary>
		/// GuestCount is a decimal, unlike the other counts, so it goes through
		/// ReadDecimal/WriteDecimal. Changing it to int means changing both methods together, and
		/// streams written with the decimal call would then be read at the wrong width.
		/// </summary>
		public decimal GuestCount { set; get; }
		public decimal ItemSales { set; get; }
		public decimal LaborDollars { set; get; }
		public int LaborMinutes { set; get; }
		public decimal NetSales { set; get; }
		public decimal NonCashPayments { set; get; }
		public decimal NonRevenueItemSales { set; get; }
		public decimal NonTaxableItemSales { set; get; }
		public int NoSaleCount { set; get; }
		public int OrderCount { set; get; }
		public decimal PaidIn { set; get; }
		public decimal PaidOut { set; get; }
		public decimal Promotions { set; get; }
		public int RefundCount { set; get; }
		public decimal Refunds { set; get; }
		public decimal Rounding { set; get; }
		public decimal Sales { set; get; }
		public decimal ServiceCharges { set; get; }
		public decimal StartingBank { set; get; }
		public decimal Surcharges { set; get; }
		public decimal TaxableItemSales { set; get; }
		public decimal TaxAmount { set; get; }
		public decimal TotalSales { set; get; }
		public decimal VoidAmount { set; get; }

		/// <summary>
		/// Derived on every get and kept out of both serialization and Read/Write. Cash-outs are
		/// added and promotions subtracted: issue 100 + reload 50 + cash-out 20 − promotion 10
		/// gives 160.
		/// </summary>
		[SerializeIgnore]
		public decimal NetGiftCards =>
			GiftCardIssueAmount +
			GiftCardReloadAmount +
			GiftCardCashOutAmount -
			GiftCardPromotionAmount;

		/// <summary>
		/// Each detail property starts with its own new instance, so callers can fill it without a
		/// null check before any Read runs.
		/// </summary>
		public DailyDestinationDetails DestinationDetails { set; get; } = new DailyDestinationDetails();
		public DailyDiscountDetails DiscountDetails { set; get; } = new DailyDiscountDetails();
		public DailyDonationDetails DonationDetails { set; get; } = new DailyDonationDetails();
		public DailyPromotionDetails PromotionDetails { set; get; } = new DailyPromotionDetails();
		public DailyRevenueCenterDetails RevenueCenterDetails { set; get; } = new DailyRevenueCenterDetails();
		public DailySectionDetails SectionDetails { set; get; } = new DailySectionDetails();
		public DailySurchargeDetails SurchargeDetails { set; get; } = new DailySurchargeDetails();
		public DailyTaxDetails TaxDetails { set; get; } = new DailyTaxDetails();
		public DailyTenderDetails TenderDetails { set; get; } = new DailyTenderDetails();

		/// <summary>
		/// A new instance starts with every scalar at zero and a fresh object in each detail slot.
		/// Read later replaces those objects with the ones read from the stream.
		/// </summary>
		public DailySalesData()
		{
			DestinationDetails = new DailyDestinationDetails();
			DiscountDetails = new DailyDiscountDetails();
			DonationDetails = new DailyDonationDetails();
			PromotionDetails = new DailyPromotionDetails();
			RevenueCenterDetails = new DailyRevenueCenterDetails();
			SectionDetails = new DailySectionDetails();
			SurchargeDetails = new DailySurchargeDetails();
			TaxDetails = new DailyTaxDetails();
			TenderDetails = new DailyTenderDetails();
			DeclaredCash = 0.0m;
			StartingBank = 0.0m;
			PaidIn = 0.0m;
			PaidOut = 0.0m;
		}

		/// <summary>
		/// Calls the base Read first so the stream position matches Write, which also writes the
		/// base state first. It then reads the 48 scalars and finally the nine detail objects, each
		/// with the call that matches its declared type.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			BankDepositAmount = reader.ReadDecimal();
			BankDepositCount = reader.ReadInt32();
			CashBack = reader.ReadDecimal();
			CashDepositsAccepted = reader.ReadDecimal();
			CashPayments = reader.ReadDecimal();
			CashSkimCount = reader.ReadInt32();
			CashSkimTotal = reader.ReadDecimal();
			DeclaredCash = reader.ReadDecimal();
			DepositsRedeemedAmount = reader.ReadDecimal();
			DepositsRedeemedCount = reader.ReadInt32();
			DepositsTakenAmount = reader.ReadDecimal();
			DepositsTakenCount = reader.ReadInt32();
			Discounts = reader.ReadDecimal();
			Donations = reader.ReadDecimal();
			GiftCardCashOutAmount = reader.ReadDecimal();
			GiftCardCashOutCount = reader.ReadInt32();
			GiftCardIssueAmount = reader.ReadDecimal();
			GiftCardIssueCount = reader.ReadInt32();
			GiftCardPromotionAmount = reader.ReadDecimal();
			GiftCardReloadAmount = reader.ReadDecimal();
			GiftCardReloadCount = reader.ReadInt32();
			Gratuities = reader.ReadDecimal();
			GrossSales = reader.ReadDecimal();
			GrossSalesAdj = reader.ReadDecimal();
			GuestCount = reader.ReadDecimal();
			ItemSales = reader.ReadDecimal();
			LaborDollars = reader.ReadDecimal();
			LaborMinutes = reader.ReadInt32();
			NetSales = reader.ReadDecimal();
			NonCashPayments = reader.ReadDecimal();
			NonRevenueItemSales = reader.ReadDecimal();
			NonTaxableItemSales = reader.ReadDecimal();
			NoSaleCount = reader.ReadInt32();
			OrderCount = reader.ReadInt32();
			PaidIn = reader.ReadDecimal();
			PaidOut = reader.ReadDecimal();
			Promotions = reader.ReadDecimal();
			RefundCount = reader.ReadInt32();
			Refunds = reader.ReadDecimal();
			Rounding = reader.ReadDecimal();
			Sales = reader.ReadDecimal();
			ServiceCharges = reader.ReadDecimal();
			StartingBank = reader.ReadDecimal();
			Surcharges = reader.ReadDecimal();
			TaxableItemSales = reader.ReadDecimal();
			TaxAmount = reader.ReadDecimal();
			TotalSales = reader.ReadDecimal();
			VoidAmount = reader.ReadDecimal();
			// The detail collections come after the last scalar and in a fixed order. A new field
			// has to go in at the same position in both Read and Write, or every value after it is
			// read from the wrong place.
			DestinationDetails = reader.ReadObject<DailyDestinationDetails>();
			DiscountDetails = reader.ReadObject<DailyDiscountDetails>();
			DonationDetails = reader.ReadObject<DailyDonationDetails>();
			PromotionDetails = reader.ReadObject<DailyPromotionDetails>();
			RevenueCenterDetails = reader.ReadObject<DailyRevenueCenterDetails>();
			SectionDetails = reader.ReadObject<DailySectionDetails>();
			SurchargeDetails = reader.ReadObject<DailySurchargeDetails>();
			TaxDetails = reader.ReadObject<DailyTaxDetails>();
			TenderDetails = reader.ReadObject<DailyTenderDetails>();
		}

		/// <summary>
		/// Mirror image of Read. The base state comes first, then the scalars in the same order and
		/// with the same width per field, then the nine detail objects.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteDecimal(BankDepositAmount);
			writer.WriteInt32(BankDepositCount);
			writer.WriteDecimal(CashBack);
			writer.WriteDecimal(CashDepositsAccepted);
			writer.WriteDecimal(CashPayments);
			writer.WriteInt32(CashSkimCount);
			writer.WriteDecimal(CashSkimTotal);
			writer.WriteDecimal(DeclaredCash);
			writer.WriteDecimal(DepositsRedeemedAmount);
			writer.WriteInt32(DepositsRedeemedCount);
			writer.WriteDecimal(DepositsTakenAmount);
			writer.WriteInt32(DepositsTakenCount);
			writer.WriteDecimal(Discounts);
			writer.WriteDecimal(Donations);
			writer.WriteDecimal(GiftCardCashOutAmount);
			writer.WriteInt32(GiftCardCashOutCount);
			writer.WriteDecimal(GiftCardIssueAmount);
			writer.WriteInt32(GiftCardIssueCount);
			writer.WriteDecimal(GiftCardPromotionAmount);
			writer.WriteDecimal(GiftCardReloadAmount);
			writer.WriteInt32(GiftCardReloadCount);
			writer.WriteDecimal(Gratuities);
			writer.WriteDecimal(GrossSales);
			writer.WriteDecimal(GrossSalesAdj);
			writer.WriteDecimal(GuestCount);
			writer.WriteDecimal(ItemSales);
			writer.WriteDecimal(LaborDollars);
			writer.WriteInt32(LaborMinutes);
			writer.WriteDecimal(NetSales);
			writer.WriteDecimal(NonCashPayments);
			writer.WriteDecimal(NonRevenueItemSales);
			writer.WriteDecimal(NonTaxableItemSales);
			writer.WriteInt32(NoSaleCount);
			writer.WriteInt32(OrderCount);
			writer.WriteDecimal(PaidIn);
			writer.WriteDecimal(PaidOut);
			writer.WriteDecimal(Promotions);
			writer.WriteInt32(RefundCount);
			writer.WriteDecimal(Refunds);
			writer.WriteDecimal(Rounding);
			writer.WriteDecimal(Sales);
			writer.WriteDecimal(ServiceCharges);
			writer.WriteDecimal(StartingBank);
			writer.WriteDecimal(Surcharges);
			writer.WriteDecimal(TaxableItemSales);
			writer.WriteDecimal(TaxAmount);
			writer.WriteDecimal(TotalSales);
			writer.WriteDecimal(VoidAmount);
			// Each detail object is written as a nested object in exactly the order Read expects
			// them.
			writer.WriteObject(DestinationDetails);
			writer.WriteObject(DiscountDetails);
			writer.WriteObject(DonationDetails);
			writer.WriteObject(PromotionDetails);
			writer.WriteObject(RevenueCenterDetails);
			writer.WriteObject(SectionDetails);
			writer.WriteObject(SurchargeDetails);
			writer.WriteObject(TaxDetails);
			writer.WriteObject(TenderDetails);
		}
	}

	/// <summary>
	/// A per-item sales line with its own field order, kept independent of DailySalesData's layout.
	/// </summary>
	public class DailySalesDataDetail : ISerialize
	{
		public int ItemId { set; get; }
		public int RevenueCenterId { set; get; }
		public int OwnerId { set; get; }
		/// <summary>
		/// Quantity is a byte, so one detail can hold only 0 to 255 units, and it is written as a
		/// single byte.
		/// </summary>
		public byte Quantity { set; get; }
		public decimal Price { set; get; }
		public decimal TaxAmount { set; get; }

		/// <summary>
		/// Field order here must match Write below: three ints, one byte, then two decimals.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			ItemId = reader.ReadInt32();
			RevenueCenterId = reader.ReadInt32();
			OwnerId = reader.ReadInt32();
			Quantity = reader.ReadByte();
			Price = reader.ReadDecimal();
			TaxAmount = reader.ReadDecimal();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(ItemId);
			writer.WriteInt32(RevenueCenterId);
			writer.WriteInt32(OwnerId);
			writer.WriteByte(Quantity);
			writer.WriteDecimal(Price);
			writer.WriteDecimal(TaxAmount);
		}
	}
}
