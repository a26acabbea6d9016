/*
 * Holds one security level's set of yes/no capabilities together with a list of permission
 * entries, each a SecurityLevelPermission carrying a permission id. Each capability is a bool
 * field exposed as a data contract property whose setter goes through SetProperty. Read and Write
 * stream the thirty flags and the list in alphabetical field order after the base named fields.
 * That places the list between the twenty-sixth and twenty-seventh flags rather than at the end.
 * The class keeps no rules between flags, so any combination is stored and streamed as set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A security level: what its employees may do, and its permissions.
	/// </summary>
	[DataContract]
	public class SecurityLevel : NamedSettingsObject
	{
		/// <summary>
		/// Every flag is false on a new security level until it is set or read.
		/// </summary>
		private bool _addSurcharges;
		private bool _allowExcessEmployeeCardUsage;
		private bool _approveCheckout;
		private bool _approveClockIn;
		private bool _approveClockOut;
		private bool _approveDiscounts;
		private bool _approveLoyaltyCards;
		private bool _approveOrderRequestTime;
		private bool _approvePromotions;
		private bool _assignCharity;
		private bool _canAdjustTipsFromAnyTill;
		private bool _canCloseOrdersAssignedToDeliveryDrivers;
		private bool _canOpenAnyDrawer;
		private bool _canUseOthersTills;
		private bool _deleteDeposits;
		private bool _deleteDiscounts;
		private bool _deleteDonations;
		private bool _deletePayments;
		private bool _deletePromotions;
		private bool _deleteSurcharges;
		private bool _forceAuthorization;
		private bool _forceReconciliation;
		private bool _manageCashDrawers;
		private bool _overrideDailyLoyaltyCardLimit;
		private bool _overrideGiftCardLimits;
		private bool _overrideMaximumTipPercent;
		/// <summary>
		/// Starts empty rather than null so Permissions can be enumerated on a new object; Read
		/// replaces the list reference.
		/// </summary>
		private List<SecurityLevelPermission> _permissions = new List<SecurityLevelPermission>();
		private bool _reopenOrders;
		private bool _splitCheck;
		private bool _splitItem;
		private bool _voidItems;

		/// <summary>
		/// Each flag property has the same shape: the getter returns the field, and the setter
		/// hands the field by reference to SetProperty along with the new value.
		/// </summary>
		[DataMember]
		public bool AddSurcharges
		{
			get { return _addSurcharges; }
			set { SetProperty(ref _addSurcharges, value); }
		}

		[DataMember]
		public bool AllowExcessEmployeeCardUsage
		{
			get { return _allowExcessEmployeeCardUsage; }
			set { SetProperty(ref _allowExcessEmployeeCardUsage, value); }
		}

		/// <summary>
		/// ApproveCheckout through ApprovePromotions hold positions 3 to 9 in the stream order.
		/// </summary>
		[DataMember]
		public bool ApproveCheckout
		{
			get { return _approveCheckout; }
			set { SetProperty(ref _approveCheckout, value); }
		}

		[DataMember]
		public bool ApproveClockIn
		{
			get { return _approveClockIn; }
			set { SetProperty(ref _approveClockIn, value); }
		}

		[DataMember]
		public bool ApproveClockOut
		{
			get { return _approveClockOut; }
			set { SetProperty(ref _approveClockOut, value); }
		}

		[DataMember]
		public bool ApproveDiscounts
		{
			get { return _approveDiscounts; }
			set { SetProperty(ref _approveDiscounts, value); }
		}

		[DataMember]
		public bool ApproveLoyaltyCards
		{
			get { return _approveLoyaltyCards; }
			set { SetProperty(ref _approveLoyaltyCards, value); }
		}

		[DataMember]
		public bool ApproveOrderRequestTime
		{
			get { return _approveOrderRequestTime; }
			set { SetProperty(ref _approveOrderRequestTime, value); }
		}

		[DataMember]
		public bool ApprovePromotions
		{
			get { return _approvePromotions; }
			set { SetProperty(ref _approvePromotions, value); }
		}

		[DataMember]
		public bool AssignCharity
		{
			get { return _assignCharity; }
			set { SetProperty(ref _assignCharity, value); }
		}

		[DataMember]
		public bool CanAdjustTipsFromAnyTill
		{
			get { return _canAdjustTipsFromAnyTill; }
			set { SetProperty(ref _canAdjustTipsFromAnyTill, value); }
		}

		[DataMember]
		public bool CanCloseOrdersAssignedToDeliveryDrivers
		{
			get { return _canCloseOrdersAssignedToDeliveryDrivers; }
			set { SetProperty(ref _canCloseOrdersAssignedToDeliveryDrivers, value); }
		}

		[DataMember]
		public bool CanOpenAnyDrawer
		{
			get { return _canOpenAnyDrawer; }
			set { SetProperty(ref _canOpenAnyDrawer, value); }
		}

		[DataMember]
		public bool CanUseOthersTills
		{
			get { return _canUseOthersTills; }
			set { SetProperty(ref _canUseOthersTills, value); }
		}

		/// <summary>
		/// DeleteDeposits through DeleteSurcharges hold positions 15 to 20 in the stream order.
		/// </summary>
		[DataMember]
		public bool DeleteDeposits
		{
			get { return _deleteDeposits; }
			set { SetProperty(ref _deleteDeposits, value); }
		}

		[DataMember]
		public bool DeleteDiscounts
		{
			get { return _deleteDiscounts; }
			set { SetProperty(ref _deleteDiscounts, value); }
		}

		[DataMember]
		public bool DeleteDonations
		{
			get { return _deleteDonations; }
			set { SetProperty(ref _deleteDonations, value); }
		}

		[DataMember]
		public bool DeletePayments
		{
			get { return _deletePayments; }
			set { SetProperty(ref _deletePayments, value); }
		}

		[DataMember]
		public bool DeletePromotions
		{
			get { return _deletePromotions; }
			set { SetProperty(ref _deletePromotions, value); }
		}

		[DataMember]
		public bool DeleteSurcharges
		{
			get { return _deleteSurcharges; }
			set { SetProperty(ref _deleteSurcharges, value); }
		}

		[DataMember]
		public bool ForceAuthorization
		{
			get { return _forceAuthorization; }
			set { SetProperty(ref _forceAuthorization, value); }
		}

		[DataMember]
		public bool ForceReconciliation
		{
			get { return _forceReconciliation; }
			set { SetProperty(ref _forceReconciliation, value); }
		}

		[DataMember]
		public bool ManageCashDrawers
		{
			get { return _manageCashDrawers; }
			set { SetProperty(ref _manageCashDrawers, value); }
		}

		/// <summary>
		/// The three override flags hold positions 24 to 26, the last flags before the permission
		/// list.
		/// </summary>
		[DataMember]
		public bool OverrideDailyLoyaltyCardLimit
		{
			get { return _overrideDailyLoyaltyCardLimit; }
			set { SetProperty(ref _overrideDailyLoyaltyCardLimit, value); }
		}

		[DataMember]
		public bool OverrideGiftCardLimits
		{
			get { return _overrideGiftCardLimits; }
			set { SetProperty(ref _overrideGiftCardLimits, value); }
		}

		[DataMember]
		public bool OverrideMaximumTipPercent
		{
			get { return _overrideMaximumTipPercent; }
			set { SetProperty(ref _overrideMaximumTipPercent, value); }
		}

		/// <summary>
		/// The getter returns the held list itself, so items a caller adds or removes go straight
		/// into this security level and are written by Write.
		/// </summary>
		[DataMember]
		public List<SecurityLevelPermission> Permissions
		{
			get { return _permissions; }
			set { SetProperty(ref _permissions, value); }
		}

		[DataMember]
		public bool ReopenOrders
		{
			get { return _reopenOrders; }
			set { SetProperty(ref _reopenOrders, value); }
		}

		[DataMember]
		public bool SplitCheck
		{
			get { return _splitCheck; }
			set { SetProperty(ref _splitCheck, value); }
		}

		[DataMember]
		public bool SplitItem
		{
			get { return _splitItem; }
			set { SetProperty(ref _splitItem, value); }
		}

		[DataMember]
		public bool VoidItems
		{
			get { return _voidItems; }
			set { SetProperty(ref _voidItems, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			// Read assigns fields directly instead of through the property setters, so SetProperty
			// is not called for any value taken from the stream.
			base.Read(reader);
			// First of twenty-six flags read before the permission list; their count and order
			// must match Write exactly.
			_addSurcharges = reader.ReadBoolean();
			_allowExcessEmployeeCardUsage = reader.ReadBoolean();
			_approveCheckout = reader.ReadBoolean();
			_approveClockIn = reader.ReadBoolean();
			_approveClockOut = reader.ReadBoolean();
			_approveDiscounts = reader.ReadBoolean();
			_approveLoyaltyCards = reader.ReadBoolean();
			_approveOrderRequestTime = reader.ReadBoolean();
			_approvePromotions = reader.ReadBoolean();
			_assignCharity = reader.ReadBoolean();
			_canAdjustTipsFromAnyTill = reader.ReadBoolean();
			_canCloseOrdersAssignedToDeliveryDrivers = reader.ReadBoolean();
			_canOpenAnyDrawer = reader.ReadBoolean();
			_canUseOthersTills = reader.ReadBoolean();
			_deleteDeposits = reader.ReadBoolean();
			_deleteDiscounts = reader.ReadBoolean();
			_deleteDonations = reader.ReadBoolean();
			_deletePayments = reader.ReadBoolean();
			_deletePromotions = reader.ReadBoolean();
			_deleteSurcharges = reader.ReadBoolean();
			_forceAuthorization = reader.ReadBoolean();
			_forceReconciliation = reader.ReadBoolean();
			_manageCashDrawers = reader.ReadBoolean();
			_overrideDailyLoyaltyCardLimit = reader.ReadBoolean();
			_overrideGiftCardLimits = reader.ReadBoolean();
			// Twenty-sixth flag; the next value in the stream is the permission list, not a bool.
			_overrideMaximumTipPercent = reader.ReadBoolean();
			// Moving this call changes the stream layout. With one ReadBoolean removed above, the
			// last flag Write emitted before the list would be taken as the start of the list.
			_permissions = reader.ReadObjectList<SecurityLevelPermission>();
			// Four flags follow the list: ReopenOrders, SplitCheck, SplitItem and VoidItems.
			_reopenOrders = reader.ReadBoolean();
			_splitCheck = reader.ReadBoolean();
			_splitItem = reader.ReadBoolean();
			// Last value read; a new flag placed alphabetically after VoidItems goes here, and
			// after WriteBoolean(_voidItems) in Write.
			_voidItems = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			// Writes the flags in the same alphabetical order Read uses: thirty bool writes and
			// one list write in total.
			writer.WriteBoolean(_addSurcharges);
			writer.WriteBoolean(_allowExcessEmployeeCardUsage);
			writer.WriteBoolean(_approveCheckout);
			writer.WriteBoolean(_approveClockIn);
			writer.WriteBoolean(_approveClockOut);
			writer.WriteBoolean(_approveDiscounts);
			writer.WriteBoolean(_approveLoyaltyCards);
			writer.WriteBoolean(_approveOrderRequestTime);
			writer.WriteBoolean(_approvePromotions);
			writer.WriteBoolean(_assignCharity);
			writer.WriteBoolean(_canAdjustTipsFromAnyTill);
			writer.WriteBoolean(_canCloseOrdersAssignedToDeliveryDrivers);
			writer.WriteBoolean(_canOpenAnyDrawer);
			writer.WriteBoolean(_canUseOthersTills);
			writer.WriteBoolean(_deleteDeposits);
			writer.WriteBoolean(_deleteDiscounts);
			writer.WriteBoolean(_deleteDonations);
			writer.WriteBoolean(_deletePayments);
			writer.WriteBoolean(_deletePromotions);
			writer.WriteBoolean(_deleteSurcharges);
			writer.WriteBoolean(_forceAuthorization);
			writer.WriteBoolean(_forceReconciliation);
			writer.WriteBoolean(_manageCashDrawers);
			writer.WriteBoolean(_overrideDailyLoyaltyCardLimit);
			writer.WriteBoolean(_overrideGiftCardLimits);
			writer.WriteBoolean(_overrideMaximumTipPercent);
			// Written between the twenty-sixth and twenty-seventh flags, matching Read's
			// ReadObjectList call.
			writer.WriteObjectList(_permissions);
			writer.WriteBoolean(_reopenOrders);
			writer.WriteBoolean(_splitCheck);
			writer.WriteBoolean(_splitItem);
			// Final write; nothing follows it in this object's part of the stream.
			writer.WriteBoolean(_voidItems);
		}
	}
}
