/*
 * Models a security level as a settings object made of boolean permission flags, a list of
 * permission ids and a last-updated time. It can look up a flag by SecurityLevelType and
 * round-trips through binary and XML. The binary Read and Write list the same fields in the same
 * fixed order, so any new field has to go into both methods at the same position. The XML form
 * stores each flag under its name with a default. The XML reader also accepts three alternative
 * element names, and when one of them is present it replaces the value read under the current
 * name.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class SecurityLevel : SettingsObjectBase
	{
		/// <summary>
		/// Each XmlSerializeDefault here equals the default that Read(IXmlReader) and
		/// Write(IXmlWriter) pass for the same flag. Five flags default to true: ApprovePromotions,
		/// AssignCharity, CanCloseOrdersAssignedToDeliveryDrivers, DeletePromotions and
		/// ReopenOrders. All the others default to false.
		/// </summary>
		[XmlSerializeDefault("false")]
		public bool AddSurcharges { get; set; }

		[XmlSerializeDefault("false")]
		public bool ApproveCheckout { get; set; }

		[XmlSerializeDefault("false")]
		public bool ApproveClockIn { get; set; }

		[XmlSerializeDefault("false")]
		public bool ApproveClockOut { get; set; }

		[XmlSerializeDefault("false")]
		public bool SplitCheck { get; set; }

		[XmlSerializeDefault("false")]
		public bool ApproveDiscounts { get; set; }

		/// <summary>
		/// Although its XML default is true, a newly constructed instance has this flag false. The
		/// constructor assigns only PermissionIds, and a bool property starts false. The same holds
		/// for the other four flags whose XML default is true.
		/// </summary>
		[XmlSerializeDefault("true")]
		public bool ApprovePromotions { get; set; }

		[XmlSerializeDefault("false")]
		public bool ApproveOrderRequestTime { get; set; }

		[XmlSerializeDefault("true")]
		public bool AssignCharity { get; set; }

		[XmlSerializeDefault("false")]
		public bool CanAdjustTipsFromAnyTill { get; set; }

		[XmlSerializeDefault("true")]
		public bool CanCloseOrdersAssignedToDeliveryDrivers { get; set; }

		[XmlSerializeDefault("false")]
		public bool CanOpenAnyDrawer { get; set; }

		[XmlSerializeDefault("false")]
		public bool CanUseOthersTills { get; set; }

		[XmlSerializeDefault("false")]
		public bool DeleteDeposits { get; set; }

		[XmlSerializeDefault("false")]
		public bool DeleteDiscounts { get; set; }

		[XmlSerializeDefault("false")]
		public bool DeleteDonations { get; set; }

		[XmlSerializeDefault("false")]
		public bool DeletePayments { get; set; }

		[XmlSerializeDefault("true")]
		public bool DeletePromotions { get; set; }

		[XmlSerializeDefault("false")]
		public bool DeleteSurcharges { get; set; }

		[XmlSerializeDefault("false")]
		public bool VoidItems { get; set; }

		[XmlSerializeDefault("false")]
		public bool ForceAuthorization { get; set; }

		[XmlSerializeDefault("false")]
		public bool ForceReconciliation { get; set; }

		[XmlSerializeDefault("false")]
		public bool OverrideGiftCardLimits { get; set; }

		[XmlSerializeDefault("false")]
		public bool OverrideMaximumTipPercent { get; set; }
        
		/// <summary>
		/// The constructor gives this an empty list so callers can add ids without a null check.
		/// Both Read methods replace it, and the XML one passes the current list as its fallback.
		/// </summary>
		public IdList PermissionIds { get; set; }

		[XmlSerializeDefault("false")]
		public bool AllowExcessEmployeeCardUsage { get; set; }

		[XmlSerializeDefault("false")]
		public bool ManageCashDrawers { get; set; }

		[XmlSerializeDefault("false")]
		public bool OverrideDailyLoyaltyCardLimit { get; set; }

		[XmlSerializeDefault("false")]
		public bool ApproveLoyaltyCards { get; set; }


		[XmlSerializeDefault("true")]
		public bool ReopenOrders { get; set; }

		[XmlSerializeDefault("false")]
		public bool SplitItem { get; set; }

		[XmlSerializeDate, XmlSerializeDefault("DateTime.MinValue")]
		public DateTime LastUpdated { get; set; }

		public SecurityLevel()
		{
			PermissionIds = new IdList();
		}

		/// <summary>
		/// Maps each SecurityLevelType value to the flag of the same meaning; note that
		/// OverrideMaxTipPercent maps to OverrideMaximumTipPercent. Each of the 30 boolean flags
		/// has a case. Any enum value without a case falls to default and yields false, so a new
		/// flag needs a case here as well as a property and entries in all four serialization
		/// methods.
		/// </summary>
		public bool HasSecurityLevelType(SecurityLevelType type)
		{
			switch(type)
			{
				case SecurityLevelType.AddSurcharges:
					return AddSurcharges;
				case SecurityLevelType.AllowExcessEmployeeCardUsage:
					return AllowExcessEmployeeCardUsage;
				case SecurityLevelType.ApproveCheckout:
					return ApproveCheckout;
				case SecurityLevelType.ApproveClockIn:
					return ApproveClockIn;
				case SecurityLevelType.ApproveClockOut:
					return ApproveClockOut;
				case SecurityLevelType.ApproveDiscounts:
					return ApproveDiscounts;
				case SecurityLevelType.ApproveLoyaltyCards:
					return ApproveLoyaltyCards;
				case SecurityLevelType.ApprovePromotions:
					return ApprovePromotions;
				case SecurityLevelType.ApproveOrderRequestTime:
					return ApproveOrderRequestTime;
				case SecurityLevelType.AssignCharity:
					return AssignCharity;
				case SecurityLevelType.CanAdjustTipsFromAnyTill:
					return CanAdjustTipsFromAnyTill;
				case SecurityLevelType.CanCloseOrdersAssignedToDeliveryDrivers:
					return CanCloseOrdersAssignedToDeliveryDrivers;
				case SecurityLevelType.CanOpenAnyDrawer:
					return CanOpenAnyDrawer;
				case SecurityLevelType.CanUseOthersTills:
					return CanUseOthersTills;
				case SecurityLevelType.DeleteDeposits:
					return DeleteDeposits;
				case SecurityLevelType.DeleteDiscounts:
					return DeleteDiscounts;
				case SecurityLevelType.DeleteDonations:
					return DeleteDonations;
				case SecurityLevelType.DeletePayments:
					return DeletePayments;
				case SecurityLevelType.DeletePromotions:
					return DeletePromotions;
				case SecurityLevelType.DeleteSurcharges:
					return DeleteSurcharges;
				case SecurityLevelType.ForceAuthorization:
					return ForceAuthorization;
				case SecurityLevelType.ForceReconciliation:
					return ForceReconciliation;
				case SecurityLevelType.ManageCashDrawers:
					return ManageCashDrawers;
				case SecurityLevelType.OverrideDailyLoyaltyCardLimit:
					return OverrideDailyLoyaltyCardLimit;
				case SecurityLevelType.OverrideGiftCardLimits:
					return OverrideGiftCardLimits;
				case SecurityLevelType.OverrideMaxTipPercent:
					return OverrideMaximumTipPercent;
				case SecurityLevelType.ReopenOrders:
					return ReopenOrders;
				case SecurityLevelType.SplitCheck:
					return SplitCheck;
				case SecurityLevelType.SplitItem:
					return SplitItem;
				case SecurityLevelType.VoidItems:
					return VoidItems;
				default:
					return false;
			}
		}
		
		/// <summary>
		/// The binary stream carries no names, so fields must be read in exactly the order
		/// Write(IWriter) writes them; one shifted or missing field misreads every later value.
		/// This order is not the declaration order. For example, OverrideDailyLoyaltyCardLimit is
		/// read before OverrideGiftCardLimits here but is declared after it.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			AddSurcharges = reader.ReadBoolean();
			ApproveCheckout = reader.ReadBoolean();
			ApproveClockIn = reader.ReadBoolean();
			ApproveClockOut = reader.ReadBoolean();
			SplitCheck = reader.ReadBoolean();
			ApproveDiscounts = reader.ReadBoolean();
			ApprovePromotions = reader.ReadBoolean();
			ApproveOrderRequestTime = reader.ReadBoolean();
			AssignCharity = reader.ReadBoolean();
			CanAdjustTipsFromAnyTill = reader.ReadBoolean();
			CanCloseOrdersAssignedToDeliveryDrivers = reader.ReadBoolean();
			CanOpenAnyDrawer = reader.ReadBoolean();
			CanUseOthersTills = reader.ReadBoolean();
			DeleteDeposits = reader.ReadBoolean();
			DeleteDiscounts = reader.ReadBoolean();
			DeleteDonations = reader.ReadBoolean();
			DeletePayments = reader.ReadBoolean();
			DeletePromotions = reader.ReadBoolean();
			DeleteSurcharges = reader.ReadBoolean();
			VoidItems = reader.ReadBoolean();
			ForceAuthorization = reader.ReadBoolean();
			ForceReconciliation = reader.ReadBoolean();
			OverrideDailyLoyaltyCardLimit = reader.ReadBoolean();
			OverrideGiftCardLimits = reader.ReadBoolean();
			OverrideMaximumTipPercent = reader.ReadBoolean();
			// The permission list sits in the middle of the flags, so the length it consumes
			// decides where AllowExcessEmployeeCardUsage and the remaining booleans are read from.
			PermissionIds = reader.ReadObject<IdList>();
			AllowExcessEmployeeCardUsage = reader.ReadBoolean();
			ManageCashDrawers = reader.ReadBoolean();
			ApproveLoyaltyCards = reader.ReadBoolean();
			ReopenOrders = reader.ReadBoolean();
			SplitItem = reader.ReadBoolean();
		}

		/// <summary>
		/// Mirrors Read(IReader) field for field, including PermissionIds between
		/// OverrideMaximumTipPercent and AllowExcessEmployeeCardUsage. Any change here needs the
		/// same change at the same position there.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(AddSurcharges);
			writer.WriteBoolean(ApproveCheckout);
			writer.WriteBoolean(ApproveClockIn);
			writer.WriteBoolean(ApproveClockOut);
			writer.WriteBoolean(SplitCheck);
			writer.WriteBoolean(ApproveDiscounts);
			writer.WriteBoolean(ApprovePromotions);
			writer.WriteBoolean(ApproveOrderRequestTime);
			writer.WriteBoolean(AssignCharity);
			writer.WriteBoolean(CanAdjustTipsFromAnyTill);
			writer.WriteBoolean(CanCloseOrdersAssignedToDeliveryDrivers);
			writer.WriteBoolean(CanOpenAnyDrawer);
			writer.WriteBoolean(CanUseOthersTills);
			writer.WriteBoolean(DeleteDeposits);
			writer.WriteBoolean(DeleteDiscounts);
			writer.WriteBoolean(DeleteDonations);
			writer.WriteBoolean(DeletePayments);
			writer.WriteBoolean(DeletePromotions);
			writer.WriteBoolean(DeleteSurcharges);
			writer.WriteBoolean(VoidItems);
			writer.WriteBoolean(ForceAuthorization);
			writer.WriteBoolean(ForceReconciliation);
			writer.WriteBoolean(OverrideDailyLoyaltyCardLimit);
			writer.WriteBoolean(OverrideGiftCardLimits);
			writer.WriteBoolean(OverrideMaximumTipPercent);
			writer.WriteObject(PermissionIds);
			writer.WriteBoolean(AllowExcessEmployeeCardUsage);
			writer.WriteBoolean(ManageCashDrawers);
			writer.WriteBoolean(ApproveLoyaltyCards);
			writer.WriteBoolean(ReopenOrders);
			writer.WriteBoolean(SplitItem);
		}

		/// <summary>
		/// Each flag is read by element name with the same default that Write(IXmlWriter) uses for
		/// it, so a missing element yields that default. The three alternative names are checked
		/// only after every current name has been read.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			AddSurcharges = reader.ReadBoolean("AddSurcharges", false);
			ApproveCheckout = reader.ReadBoolean("ApproveCheckout", false);
			ApproveClockIn = reader.ReadBoolean("ApproveClockIn", false);
			ApproveClockOut = reader.ReadBoolean("ApproveClockOut", false);
			SplitCheck = reader.ReadBoolean("SplitCheck", false);
			ApproveDiscounts = reader.ReadBoolean("ApproveDiscounts", false);
			ApprovePromotions = reader.ReadBoolean("ApprovePromotions", true);
			ApproveOrderRequestTime = reader.ReadBoolean("ApproveOrderRequestTime", false);
			AssignCharity = reader.ReadBoolean("AssignCharity", true);
			CanAdjustTipsFromAnyTill = reader.ReadBoolean("CanAdjustTipsFromAnyTill", false);
			CanCloseOrdersAssignedToDeliveryDrivers = reader.ReadBoolean("CanCloseOrdersAssignedToDeliveryDrivers", true);
			CanOpenAnyDrawer = reader.ReadBoolean("CanOpenAnyDrawer", false);
			CanUseOthersTills = reader.ReadBoolean("CanUseOthersTills", false);
			DeleteDeposits = reader.ReadBoolean("DeleteDeposits", false);
			DeleteDiscounts = reader.ReadBoolean("DeleteDiscounts", false);
			DeleteDonations = reader.ReadBoolean("DeleteDonations", false);
			DeletePayments = reader.ReadBoolean("DeletePayments", false);
			DeletePromotions = reader.ReadBoolean("DeletePromotions", true);
			DeleteSurcharges = reader.ReadBoolean("DeleteSurcharges", false);
			VoidItems = reader.ReadBoolean("VoidItems", false);
			ForceAuthorization = reader.ReadBoolean("ForceAuthorization", false);
			ForceReconciliation = reader.ReadBoolean("ForceReconciliation", false);
			OverrideDailyLoyaltyCardLimit = reader.ReadBoolean("OverrideDailyLoyaltyCardLimit", false);
			OverrideGiftCardLimits = reader.ReadBoolean("OverrideGiftCardLimits", false);
			OverrideMaximumTipPercent = reader.ReadBoolean("OverrideMaximumTipPercent", false);
			PermissionIds = reader.ReadInt32List("PermissionIds", "PermissionId", PermissionIds);
			AllowExcessEmployeeCardUsage = reader.ReadBoolean("AllowExcessEmployeeCardUsage", false);
			ManageCashDrawers = reader.ReadBoolean("ManageCashDrawers", false);
			ApproveLoyaltyCards = reader.ReadBoolean("ApproveLoyaltyCards", false);
			ReopenOrders = reader.ReadBoolean("ReopenOrders", true);
			SplitItem = reader.ReadBoolean("SplitItem", false);

			// ReadString with a null fallback only tests whether the alternative element is
			// present. If it is, its boolean replaces the value read under
			// OverrideMaximumTipPercent. For example, OverrideMaximumTipPercent false together
			// with OverrideMaxTipPercent true ends as true.
			if(reader.ReadString("OverrideMaxTipPercent", null) != null)
			{
				OverrideMaximumTipPercent = reader.ReadBoolean("OverrideMaxTipPercent", false);
			}
			// Same presence test: an ApplyDiscounts element, when present, replaces
			// ApproveDiscounts.
			if(reader.ReadString("ApplyDiscounts", null) != null)
			{
				ApproveDiscounts = reader.ReadBoolean("ApplyDiscounts", false);
			}
			// An ApplyPromotions element replaces ApprovePromotions when present. None of the
			// three alternative names is ever written by Write(IXmlWriter), which uses only the
			// current names.
			if(reader.ReadString("ApplyPromotions", null) != null)
			{
				ApprovePromotions = reader.ReadBoolean("ApplyPromotions", false);
			}
		}

		/// <summary>
		/// Passes each flag's default as the third argument, the same value the reader falls back
		/// to. The element order differs from the read order; for example, PermissionIds comes
		/// before OverrideDailyLoyaltyCardLimit here but after it in Read(IXmlReader). The reader
		/// looks up each value by element name.
		/// </summary>
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean("AddSurcharges", AddSurcharges, false);
			writer.WriteBoolean("ApproveCheckout", ApproveCheckout, false);
			writer.WriteBoolean("ApproveClockIn", ApproveClockIn, false);
			writer.WriteBoolean("ApproveClockOut", ApproveClockOut, false);
			writer.WriteBoolean("SplitCheck", SplitCheck, false);
			writer.WriteBoolean("ApproveDiscounts", ApproveDiscounts, false);
			writer.WriteBoolean("ApprovePromotions", ApprovePromotions, true);
			writer.WriteBoolean("ApproveOrderRequestTime", ApproveOrderRequestTime, false);
			writer.WriteBoolean("AssignCharity", AssignCharity, true);
			writer.WriteBoolean("CanAdjustTipsFromAnyTill", CanAdjustTipsFromAnyTill, false);
			writer.WriteBoolean("CanCloseOrdersAssignedToDeliveryDrivers", CanCloseOrdersAssignedToDeliveryDrivers, true);
			writer.WriteBoolean("CanOpenAnyDrawer", CanOpenAnyDrawer, false);
			writer.WriteBoolean("CanUseOthersTills", CanUseOthersTills, false);
			writer.WriteBoolean("DeleteDeposits", DeleteDeposits, false);
			writer.WriteBoolean("DeleteDiscounts", DeleteDiscounts, false);
			writer.WriteBoolean("DeleteDonations", DeleteDonations, false);
			writer.WriteBoolean("DeletePayments", DeletePayments, false);
			writer.WriteBoolean("DeletePromotions", DeletePromotions, true);
			writer.WriteBoolean("DeleteSurcharges", DeleteSurcharges, false);
			writer.WriteBoolean("VoidItems", VoidItems, false);
			writer.WriteBoolean("ForceAuthorization", ForceAuthorization, false);
			writer.WriteBoolean("ForceReconciliation", ForceReconciliation, false);
			writer.WriteInt32List("PermissionIds", "PermissionId", PermissionIds);
			writer.WriteBoolean("AllowExcessEmployeeCardUsage", AllowExcessEmployeeCardUsage, false);
			writer.WriteBoolean("ManageCashDrawers", ManageCashDrawers, false);
			writer.WriteBoolean("OverrideDailyLoyaltyCardLimit", OverrideDailyLoyaltyCardLimit, false);
			writer.WriteBoolean("OverrideGiftCardLimits", OverrideGiftCardLimits, false);
			writer.WriteBoolean("OverrideMaximumTipPercent", OverrideMaximumTipPercent, false);
			writer.WriteBoolean("ApproveLoyaltyCards", ApproveLoyaltyCards, false);
			writer.WriteBoolean("ReopenOrders", ReopenOrders, true);
			writer.WriteBoolean("SplitItem", SplitItem, false);
		}
	}
}
