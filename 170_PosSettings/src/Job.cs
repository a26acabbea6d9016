/*
 * Job holds one job role's POS settings (flags, optional ids, daily discount limits, a display
 * colour and three child lists) and persists them two ways. The DataMember attributes expose every
 * property to DataContract serialization. The Read and Write overrides stream the same state
 * through IReader/IWriter as a fixed positional sequence, placed after the base class's own data.
 * Most properties store through the inherited SetProperty, while DisplayColor and ShiftBreakTypes
 * are plain auto-properties. The constructor creates empty lists and a default Color, so a freshly
 * built Job can be written without first filling anything in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Adding a setting means adding a backing field, a DataMember property, and a matching read
	/// and write at the same position in both Read and Write; otherwise every later value in the
	/// stream goes out of step.
	/// </summary>
	[DataContract]
	public class Job : NamedSettingsObject, IJob
	{
		private static readonly Color DefaultDisplayColor = new Color(255, 0, 0);

		#region Private readonly fields
		/// <summary>
		/// The order of these declarations has no effect on the binary layout, which only the
		/// sequence of calls in Read and Write defines; it differs from this list, for example
		/// _canApproveWithoutBeingClockedIn is streamed before
		/// _canLogIntoMultipleRegistersAtTheSameTime.
		/// </summary>
		private bool _allowAddItem;
		[SerializeNull]
		private string _alternateId;
		private bool _canAccessAnyTab;
		private bool _canAccessAnyTable;
		private bool _canApplyDiscountsOrPromotionsWithoutCashDrawerAssignment;
		private bool _canApplyPaymentsOnBehalfOfSelfBankingEmployee;
		private bool _canLogIntoMultipleRegistersAtTheSameTime;
		private bool _canApproveWithoutBeingClockedIn;
		private bool _canLoginWithCard;
		private bool _canLoginWithFinger;
		private bool _canLoginWithPin;
		private bool _cannotClose;
		private bool _cashDrawer;
		private bool _checkoutRequiresApproval;
		/// <summary>
		/// The nullable ids go through ReadInt32Null/WriteInt32Null, so a null id survives a round
		/// trip instead of turning into 0.
		/// </summary>
		private int? _clockedInDiscountId;
		private int? _clockedOutDiscountId;
		private bool _clockInAutomatically;
		private bool _clockInRequiresApproval;
		private bool _clockOutRequiresApproval;
		private bool _declareTips;
		private int? _defaultScreenId;
		private int? _defaultSecurityLevelId;
		private List<DefaultScreenScheduleItem> _defaultScreenScheduleItems;
		private bool _exemptFromLaborSchedule;
		private bool _excludeOnSalesAndLaborReports;
		[SerializeNull]
		private string _exportCode;
		private bool _groupItemsBySeat;
		private bool _isBartender;
		private bool _isDeliveryDispatcher;
		private bool _isDeliveryDriver;
		private bool _isHostess;
		private bool _itemLookup;
		private int? _laneId;
		private int? _limitedDestinationId;
		private bool _limitShiftBreakTypes;
		private LocationType _locationType;
		private decimal _maximumDailyDiscountAmount;
		private int _maximumDailyDiscountCount;
		private List<JobMenu> _menus;
		private bool _noCashTransactions;
		private bool _orderEntry;
		private int? _orderScreenId;
		private bool _requireTipReporting;
		private int? _sectionId;
		private bool _selfBanking;
		private bool _selfVoid;
		private bool _tabs;
		private bool _training;
		private bool _indicateTrainingModeOnKitchenChits;
		private bool _suppressBarcodesOnReceipts;
		#endregion Private readonly fields

		/// <summary>
		/// Write reads Count on all three lists and writes DisplayColor, so these defaults let a
		/// new Job serialize at once; Read later replaces each list with a freshly allocated one.
		/// </summary>
		public Job()
		{
			DisplayColor = new Color();
			Menus = new List<JobMenu>();
			ShiftBreakTypes = new List<JobShiftBreakType>();
			DefaultScreenScheduleItems = new List<DefaultScreenScheduleItem>();
		}

		#region DataMembers
		/// <summary>
		/// Every setting property below stores through the inherited SetProperty rather than
		/// assigning its field, whereas Read assigns the fields directly and so skips SetProperty.
		/// </summary>
		[DataMember]
		public bool AllowAddItem
		{
			get { return _allowAddItem; }
			set { SetProperty(ref _allowAddItem, value); }
		}

		[DataMember]
		public string AlternateId
		{
			get { return _alternateId; }
			set { SetProperty(ref _alternateId, value); }
		}

		[DataMember]
		public bool CanAccessAnyTab
		{
			get { return _canAccessAnyTab; }
			set { SetProperty(ref _canAccessAnyTab, value); }
		}

		[DataMember]
		public bool CanAccessAnyTable
		{
			get { return _canAccessAnyTable; }
			set { SetProperty(ref _canAccessAnyTable, value); }
		}

		[DataMember]
		public bool CanApplyDiscountsOrPromotionsWithoutCashDrawerAssignment
		{
			get { return _canApplyDiscountsOrPromotionsWithoutCashDrawerAssignment; }
			set { SetProperty(ref _canApplyDiscountsOrPromotionsWithoutCashDrawerAssignment, value); }
		}

		[DataMember]
		public bool CanApplyPaymentsOnBehalfOfSelfBankingEmployee
		{
			get { return _canApplyPaymentsOnBehalfOfSelfBankingEmployee; }
			set { SetProperty(ref _canApplyPaymentsOnBehalfOfSelfBankingEmployee, value); }
		}

		[DataMember]
		public bool CanApproveWithoutBeingClockedIn
		{
			get { return _canApproveWithoutBeingClockedIn; }
			set { SetProperty(ref _canApproveWithoutBeingClockedIn, value); }
		}

		[DataMember]
		public bool CanLogIntoMultipleRegistersAtTheSameTime
		{
			get { return _canLogIntoMultipleRegistersAtTheSameTime; }
			set { SetProperty(ref _canLogIntoMultipleRegistersAtTheSameTime, value); }
		}

		[DataMember]
		public bool CanLoginWithCard
		{
			get { return _canLoginWithCard; }
			set { SetProperty(ref _canLoginWithCard, value); }
		}

		[DataMember]
		public bool CanLoginWithFinger
		{
			get { return _canLoginWithFinger; }
			set { SetProperty(ref _canLoginWithFinger, value); }
		}

		[DataMember]
		public bool CanLoginWithPin
		{
			get { return _canLoginWithPin; }
			set { SetProperty(ref _canLoginWithPin, value); }
		}

		[DataMember]
		public bool CannotClose
		{
			get { return _cannotClose; }
			set { SetProperty(ref _cannotClose, value); }
		}

		[DataMember]
		public bool CashDrawer
		{
			get { return _cashDrawer; }
			set { SetProperty(ref _cashDrawer, value); }
		}

		[DataMember]
		public bool CheckoutRequiresApproval
		{
			get { return _checkoutRequiresApproval; }
			set { SetProperty(ref _checkoutRequiresApproval, value); }
		}

		[DataMember]
		public int? ClockedInDiscountId
		{
			get { return _clockedInDiscountId; }
			set { SetProperty(ref _clockedInDiscountId, value); }
		}

		[DataMember]
		public int? ClockedOutDiscountId
		{
			get { return _clockedOutDiscountId; }
			set { SetProperty(ref _clockedOutDiscountId, value); }
		}

		[DataMember]
		public bool ClockInAutomatically
		{
			get { return _clockInAutomatically; }
			set { SetProperty(ref _clockInAutomatically, value); }
		}

		[DataMember]
		public bool ClockInRequiresApproval
		{
			get { return _clockInRequiresApproval; }
			set { SetProperty(ref _clockInRequiresApproval, value); }
		}

		[DataMember]
		public bool ClockOutRequiresApproval
		{
			get { return _clockOutRequiresApproval; }
			set { SetProperty(ref _clockOutRequiresApproval, value); }
		}

		[DataMember]
		public bool DeclareTips
		{
			get { return _declareTips; }
			set { SetProperty(ref _declareTips, value); }
		}

		[DataMember]
		public int? DefaultScreenId
		{
			get { return _defaultScreenId; }
			set { SetProperty(ref _defaultScreenId, value); }
		}

		[DataMember]
		public int? DefaultSecurityLevelId
		{
			get { return _defaultSecurityLevelId; }
			set { SetProperty(ref _defaultSecurityLevelId, value); }
		}

		/// <summary>
		/// Nothing here stops this list, Menus or ShiftBreakTypes from being set to null, but Write
		/// dereferences all three for their Count, so they must be non-null before serialization.
		/// </summary>
		[DataMember]
		public List<DefaultScreenScheduleItem> DefaultScreenScheduleItems
		{
			get { return _defaultScreenScheduleItems; }
			set { SetProperty(ref _defaultScreenScheduleItems, value); }
		}

		/// <summary>
		/// DisplayColor and ShiftBreakTypes bypass SetProperty, so assigning them does not go
		/// through whatever the base does on a property change.
		/// </summary>
		[DataMember]
		public Color DisplayColor { get; set; }

		[DataMember]
		public bool ExemptFromLaborSchedule
		{
			get { return _exemptFromLaborSchedule; }
			set { SetProperty(ref _exemptFromLaborSchedule, value); }
		}

		[DataMember]
		public bool ExcludeOnSalesAndLaborReports
		{
			get { return _excludeOnSalesAndLaborReports; }
			set { SetProperty(ref _excludeOnSalesAndLaborReports, value); }
		}

		[DataMember]
		public string ExportCode
		{
			get { return _exportCode; }
			set { SetProperty(ref _exportCode, value); }
		}

		[DataMember]
		public bool GroupItemsBySeat
		{
			get { return _groupItemsBySeat; }
			set { SetProperty(ref _groupItemsBySeat, value); }
		}

		[DataMember]
		public bool IsBartender
		{
			get { return _isBartender; }
			set { SetProperty(ref _isBartender, value); }
		}

		[DataMember]
		public bool IsDeliveryDispatcher
		{
			get { return _isDeliveryDispatcher; }
			set { SetProperty(ref _isDeliveryDispatcher, value); }
		}

		[DataMember]
		public bool IsDeliveryDriver
		{
			get { return _isDeliveryDriver; }
			set { SetProperty(ref _isDeliveryDriver, value); }
		}

		[DataMember]
		public bool IsHostess
		{
			get { return _isHostess; }
			set { SetProperty(ref _isHostess, value); }
		}

		[DataMember]
		public bool ItemLookup
		{
			get { return _itemLookup; }
			set { SetProperty(ref _itemLookup, value); }
		}

		[DataMember]
		public int? LaneId
		{
			get { return _laneId; }
			set { SetProperty(ref _laneId, value); }
		}

		[DataMember]
		public int? LimitedDestinationId
		{
			get { return _limitedDestinationId; }
			set { SetProperty(ref _limitedDestinationId, value); }
		}

		[DataMember]
		public bool LimitShiftBreakTypes
		{
			get { return _limitShiftBreakTypes; }
			set { SetProperty(ref _limitShiftBreakTypes, value); }
		}

		/// <summary>
		/// LocationType is persisted as a single byte, cast in Write and cast back in Read, so only
		/// enum values 0 to 255 round-trip; in C#'s default unchecked context a larger value is
		/// truncated when written.
		/// </summary>
		[DataMember]
		public LocationType LocationType
		{
			get { return _locationType; }
			set { SetProperty(ref _locationType, value); }
		}

		[DataMember]
		public decimal MaximumDailyDiscountAmount
		{
			get { return _maximumDailyDiscountAmount; }
			set { SetProperty(ref _maximumDailyDiscountAmount, value); }
		}

		[DataMember]
		public int MaximumDailyDiscountCount
		{
			get { return _maximumDailyDiscountCount; }
			set { SetProperty(ref _maximumDailyDiscountCount, value); }
		}

		[DataMember]
		public List<JobMenu> Menus
		{
			get { return _menus; }
			set { SetProperty(ref _menus, value); }
		}

		[DataMember]
		public bool NoCashTransactions
		{
			get { return _noCashTransactions; }
			set { SetProperty(ref _noCashTransactions, value); }
		}

		[DataMember]
		public bool OrderEntry
		{
			get { return _orderEntry; }
			set { SetProperty(ref _orderEntry, value); }
		}

		[DataMember]
		public int? OrderScreenId
		{
			get { return _orderScreenId; }
			set { SetProperty(ref _orderScreenId, value); }
		}

		[DataMember]
		public bool RequireTipReporting
		{
			get { return _requireTipReporting; }
			set { SetProperty(ref _requireTipReporting, value); }
		}

		[DataMember]
		public int? SectionId
		{
			get { return _sectionId; }
			set { SetProperty(ref _sectionId, value); }
		}

		[DataMember]
		public bool SelfBanking
		{
			get { return _selfBanking; }
			set { SetProperty(ref _selfBanking, value); }
		}

		[DataMember]
		public bool SelfVoid
		{
			get { return _selfVoid; }
			set { SetProperty(ref _selfVoid, value); }
		}

		[DataMember]
		public List<JobShiftBreakType> ShiftBreakTypes { get; set; }

		[DataMember]
		public bool SuppressBarcodesOnReceipts
		{
			get { return _suppressBarcodesOnReceipts; }
			set { SetProperty(ref _suppressBarcodesOnReceipts, value); }
		}

		[DataMember]
		public bool Tabs
		{
			get { return _tabs; }
			set { SetProperty(ref _tabs, value); }
		}

		[DataMember]
		public bool Training
		{
			get { return _training; }
			set { SetProperty(ref _training, value); }
		}

		[DataMember]
		public bool IndicateTrainingModeOnKitchenChits
		{
			get { return _indicateTrainingModeOnKitchenChits; }
			set { SetProperty(ref _indicateTrainingModeOnKitchenChits, value); }
		}
		#endregion DataMembers

		#region Serialization

		/// <summary>
		/// Rebuilds the state by consuming values in exactly the order Write produced them; there
		/// are no field tags, so each call relies on the previous ones having consumed the right
		/// number of values.
		/// </summary>
		protected override void Read(IReader reader)
		{
			// The base data comes first because Write emits the base's values before this class's
			// values.
			base.Read(reader);
			_allowAddItem = reader.ReadBoolean();
			_alternateId = reader.ReadStringNull();
			_canAccessAnyTab = reader.ReadBoolean();
			_canAccessAnyTable = reader.ReadBoolean();
			_canApplyDiscountsOrPromotionsWithoutCashDrawerAssignment = reader.ReadBoolean();
			_canApplyPaymentsOnBehalfOfSelfBankingEmployee = reader.ReadBoolean();
			_canApproveWithoutBeingClockedIn = reader.ReadBoolean();
			_canLogIntoMultipleRegistersAtTheSameTime = reader.ReadBoolean();
			_canLoginWithCard = reader.ReadBoolean();
			_canLoginWithFinger = reader.ReadBoolean();
			_canLoginWithPin = reader.ReadBoolean();
			_cannotClose = reader.ReadBoolean();
			_cashDrawer = reader.ReadBoolean();
			_checkoutRequiresApproval = reader.ReadBoolean();
			// The pairs of nullable ids are read with ReadInt32Null to match the WriteInt32Null
			// calls at the same positions in Write.
			_clockedInDiscountId = reader.ReadInt32Null();
			_clockedOutDiscountId = reader.ReadInt32Null();
			_clockInAutomatically = reader.ReadBoolean();
			_clockInRequiresApproval = reader.ReadBoolean();
			_clockOutRequiresApproval = reader.ReadBoolean();
			_declareTips = reader.ReadBoolean();
			_defaultScreenId = reader.ReadInt32Null();
			_defaultSecurityLevelId = reader.ReadInt32Null();
			_exemptFromLaborSchedule = reader.ReadBoolean();
			_excludeOnSalesAndLaborReports = reader.ReadBoolean();
			_exportCode = reader.ReadStringNull();
			_groupItemsBySeat = reader.ReadBoolean();
			_isBartender = reader.ReadBoolean();
			_isDeliveryDispatcher = reader.ReadBoolean();
			_isDeliveryDriver = reader.ReadBoolean();
			_isHostess = reader.ReadBoolean();
			_itemLookup = reader.ReadBoolean();
			_laneId = reader.ReadInt32Null();
			_limitedDestinationId = reader.ReadInt32Null();
			_limitShiftBreakTypes = reader.ReadBoolean();
			// The byte is cast without a range check, so a stored byte that matches no named
			// member yields an undefined LocationType value rather than an error.
			_locationType = (LocationType) reader.ReadByte();
			_maximumDailyDiscountAmount = reader.ReadDecimal();
			_maximumDailyDiscountCount = reader.ReadInt32();
			// Each list is stored as an Int32 count followed by that many objects. With 2 menus
			// the stream holds 2, then menu 0, then menu 1, and the loop runs for i = 0 and i = 1.
			// A count of 0 gives an empty list, never null.
			var menusCount = reader.ReadInt32();
			// Capacity is preallocated from the stored count; a negative count makes the List
			// constructor throw ArgumentOutOfRangeException.
			_menus = new List<JobMenu>(menusCount);
			for (int i = 0; i < menusCount; i++)
			{
				// Each element is read as a nested object, so JobMenu's own Read must consume
				// exactly what its Write emitted, or the flags after the loop are misread.
				var menu = reader.ReadObject<JobMenu>();
				_menus.Add(menu);
			}
			_noCashTransactions = reader.ReadBoolean();
			_orderEntry = reader.ReadBoolean();
			_orderScreenId = reader.ReadInt32Null();
			_requireTipReporting = reader.ReadBoolean();
			_sectionId = reader.ReadInt32Null();
			_selfBanking = reader.ReadBoolean();
			_selfVoid = reader.ReadBoolean();
			_tabs = reader.ReadBoolean();
			_training = reader.ReadBoolean();
			_indicateTrainingModeOnKitchenChits = reader.ReadBoolean();
			// DisplayColor and the two trailing lists come after the training flags; their
			// positions must match Write exactly.
			DisplayColor = reader.ReadObject<Color>();
			var shiftBreakTypeCount = reader.ReadInt32();
			// Assigned through the auto-property, which has the same effect as assigning a field.
			ShiftBreakTypes = new List<JobShiftBreakType>(shiftBreakTypeCount);
			for (int i = 0; i < shiftBreakTypeCount; i++)
			{
				var shiftBreakType = reader.ReadObject<JobShiftBreakType>();
				ShiftBreakTypes.Add(shiftBreakType);
			}
			// _suppressBarcodesOnReceipts sits between the two trailing lists in the stream rather
			// than beside the other flags, matching Write.
			_suppressBarcodesOnReceipts = reader.ReadBoolean();
			var defaultScreenScheduleItemCount = reader.ReadInt32();
			// The schedule list is rebuilt the same way: an Int32 count, then that many nested
			// objects.
			_defaultScreenScheduleItems = new List<DefaultScreenScheduleItem>(defaultScreenScheduleItemCount);
			for (int i = 0; i < defaultScreenScheduleItemCount; i++)
			{
				var defaultScreenScheduleItem = reader.ReadObject<DefaultScreenScheduleItem>();
				_defaultScreenScheduleItems.Add(defaultScreenScheduleItem);
			}
		}

		/// <summary>
		/// Emits the sequence that Read consumes. Reordering, inserting or removing a call here
		/// without the same change in Read shifts every later value, and data written before such a
		/// change would then be misread.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			// Base fields go first so that Read can restore the base before this class.
			base.Write(writer);
			writer.WriteBoolean(_allowAddItem);
			writer.WriteStringNull(_alternateId);
			writer.WriteBoolean(_canAccessAnyTab);
			writer.WriteBoolean(_canAccessAnyTable);
			writer.WriteBoolean(_canApplyDiscountsOrPromotionsWithoutCashDrawerAssignment);
			writer.WriteBoolean(_canApplyPaymentsOnBehalfOfSelfBankingEmployee);
			writer.WriteBoolean(_canApproveWithoutBeingClockedIn);
			writer.WriteBoolean(_canLogIntoMultipleRegistersAtTheSameTime);
			writer.WriteBoolean(_canLoginWithCard);
			writer.WriteBoolean(_canLoginWithFinger);
			writer.WriteBoolean(_canLoginWithPin);
			writer.WriteBoolean(_cannotClose);
			writer.WriteBoolean(_cashDrawer);
			writer.WriteBoolean(_checkoutRequiresApproval);
			// WriteInt32Null is used for nullable ids so that Read's ReadInt32Null can restore
			// null.
			writer.WriteInt32Null(_clockedInDiscountId);
			writer.WriteInt32Null(_clockedOutDiscountId);
			writer.WriteBoolean(_clockInAutomatically);
			writer.WriteBoolean(_clockInRequiresApproval);
			writer.WriteBoolean(_clockOutRequiresApproval);
			writer.WriteBoolean(_declareTips);
			writer.WriteInt32Null(_defaultScreenId);
			writer.WriteInt32Null(_defaultSecurityLevelId);
			writer.WriteBoolean(_exemptFromLaborSchedule);
			writer.WriteBoolean(_excludeOnSalesAndLaborReports);
			writer.WriteStringNull(_exportCode);
			writer.WriteBoolean(_groupItemsBySeat);
			writer.WriteBoolean(_isBartender);
			writer.WriteBoolean(_isDeliveryDispatcher);
			writer.WriteBoolean(_isDeliveryDriver);
			writer.WriteBoolean(_isHostess);
			writer.WriteBoolean(_itemLookup);
			writer.WriteInt32Null(_laneId);
			writer.WriteInt32Null(_limitedDestinationId);
			writer.WriteBoolean(_limitShiftBreakTypes);
			// Unchecked cast to one byte; see the LocationType property for the range rule.
			writer.WriteByte((byte)_locationType);
			writer.WriteDecimal(_maximumDailyDiscountAmount);
			writer.WriteInt32(_maximumDailyDiscountCount);
			// The count prefix tells Read how many objects to read; this throws
			// NullReferenceException if Menus was set to null.
			writer.WriteInt32(_menus.Count);
			foreach (var menu in _menus)
				writer.WriteObject(menu);
			writer.WriteBoolean(_noCashTransactions);
			writer.WriteBoolean(_orderEntry);
			writer.WriteInt32Null(_orderScreenId);
			writer.WriteBoolean(_requireTipReporting);
			writer.WriteInt32Null(_sectionId);
			writer.WriteBoolean(_selfBanking);
			writer.WriteBoolean(_selfVoid);
			writer.WriteBoolean(_tabs);
			writer.WriteBoolean(_training);
			writer.WriteBoolean(_indicateTrainingModeOnKitchenChits);
			writer.WriteObject(DisplayColor);
			// Read uses this count to size and fill the list, so it must equal the number of
			// objects written just after it.
			writer.WriteInt32(ShiftBreakTypes.Count);
			foreach (var shiftBreakType in ShiftBreakTypes)
				writer.WriteObject(shiftBreakType);
			writer.WriteBoolean(_suppressBarcodesOnReceipts);
			// Uses the property rather than the field; both refer to the same list.
			writer.WriteInt32(DefaultScreenScheduleItems.Count);
			foreach (var defaultScreenScheduleItem in DefaultScreenScheduleItems)
				writer.WriteObject(defaultScreenScheduleItem);
		}
		#endregion Serialization
	}
}
