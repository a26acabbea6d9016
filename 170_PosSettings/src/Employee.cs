/*
 * Holds an employee record (contact details, login options, payroll and discount limits, PIN
 * bytes) together with three child lists of jobs, permissions and permitted locations. Scalar
 * values change through SetProperty setters, while the three lists are plain auto-properties. Read
 * and Write stream the base data first, then every scalar field in the alphabetical field order,
 * then each list as an Int32 count followed by that many child objects, each running its own Read
 * or Write. GetFullName builds a display string from the first and last names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos.Settings
{
	/// <summary>
	/// DebuggerDisplay only changes how the debugger shows an instance, e.g. DisplayName: 'Front
	/// Desk'   Id: 7; Id is not declared here, so it comes from the base class.
	/// </summary>
	[DataContract]
	[System.Diagnostics.DebuggerDisplay("DisplayName: '{DisplayName}'   Id: {Id}")]
	public class Employee : KeyedSettingsObject, INamedSetting, IIdName, ISoftDelete
	{
		[SerializeNull]
		private string _address1;
		[SerializeNull]
		private string _address2;
		[SerializeNull]
		private string _alternateId;
		/// <summary>
		/// This and the other DateTime? fields use the nullable date calls, so an unknown date
		/// stays null instead of becoming a default date.
		/// </summary>
		private DateTime? _birthDate;
		private bool _canLoginWithCard;
		private bool _canLoginWithFinger;
		private bool _canLoginWithPin;
		[SerializeNull]
		private byte[] _cardNumber;
		[SerializeNull]
		private string _cellPhone;
		[SerializeNull]
		private string _city;
		/// <summary>
		/// Both discount ids are nullable, so having no discount is kept distinct from id 0 and is
		/// streamed through ReadInt32Null and WriteInt32Null.
		/// </summary>
		private int? _clockedInDiscountId;
		private int? _clockedOutDiscountId;
		[SerializeNull]
		private string _displayName;
		[SerializeNull]
		private string _emailAddress;
		private bool _exportToPayroll;
		[SerializeNull]
		private string _firstName;
		private DateTime? _healthCardExpirationDate;
		private DateTime? _hireDate;
		/// <summary>
		/// Unlike the non-null Guid in each EmployeeLocation, this Guid may be null and is streamed
		/// through ReadGuidNull and WriteGuidNull.
		/// </summary>
		private Guid? _homeLocationId;
		[SerializeNull]
		private string _homePhone;
		private bool _identificationVerified;
		private bool _isExempt;
		private bool _isSalaried;
		[SerializeNull]
		private string _lastName;
		private bool _limitLocations;
		/// <summary>
		/// Persisted as one byte, so only enum values 0 through 255 round-trip; in the default
		/// unchecked context the cast keeps the low byte, e.g. 256 is written as 0.
		/// </summary>
		private MaritalStatus _maritalStatus;
		/// <summary>
		/// No range is enforced on either limit; any decimal or int, including a negative one, is
		/// stored and streamed unchanged.
		/// </summary>
		private decimal _maximumDailyDiscountAmount;
		private int _maximumDailyDiscountCount;
		[SerializeNull]
		private string _notes;
		private bool _overrideJobDiscountOptions;
		private bool _overrideJobLoginOptions;
		[SerializeNull]
		private string _payrollId;
		/// <summary>
		/// Pin and PinSalt are kept as raw bytes side by side; the code here only stores and
		/// streams them and never derives one from the other.
		/// </summary>
		[SerializeNull]
		private byte[] _pin;
		[SerializeNull]
		private byte[] _pinSalt;
		[SerializeNull]
		private string _state;
		private int _taxWithholdingAllowance;
		/// <summary>
		/// Terminated and TerminationDate are separate values and nothing here ties them together,
		/// so either can be set without the other.
		/// </summary>
		private bool _terminated;
		private DateTime? _terminationDate;
		[SerializeNull]
		private string _zip;

    [DataMember]
		public string Address1
		{
			get { return _address1; }
			set { SetProperty(ref _address1, value, nameof(Address1)); }
		}

    [DataMember]
		public string Address2
		{
			get { return _address2; }
			set { SetProperty(ref _address2, value, nameof(Address2)); }
		}

    [DataMember]
		public string AlternateId
		{
			get { return _alternateId; }
			set { SetProperty(ref _alternateId, value, nameof(AlternateId)); }
		}

    [DataMember]
		public DateTime? BirthDate
		{
			get { return _birthDate; }
			set { SetProperty(ref _birthDate, value, nameof(BirthDate)); }
		}

    [DataMember]
		public bool CanLoginWithCard
		{
			get { return _canLoginWithCard; }
			set { SetProperty(ref _canLoginWithCard, value, nameof(CanLoginWithCard)); }
		}

    [DataMember]
		public bool CanLoginWithFinger
		{
			get { return _canLoginWithFinger; }
			set { SetProperty(ref _canLoginWithFinger, value, nameof(CanLoginWithFinger)); }
		}

    [DataMember]
		public bool CanLoginWithPin
		{
			get { return _canLoginWithPin; }
			set { SetProperty(ref _canLoginWithPin, value, nameof(CanLoginWithPin)); }
		}

    [DataMember]
		public byte[] CardNumber
		{
			get { return _cardNumber; }
			set { SetProperty(ref _cardNumber, value, nameof(CardNumber)); }
		}

    [DataMember]
		public string CellPhone
		{
			get { return _cellPhone; }
			set { SetProperty(ref _cellPhone, value, nameof(CellPhone)); }
		}

    [DataMember]
		public string City
		{
			get { return _city; }
			set { SetProperty(ref _city, value, nameof(City)); }
		}

    [DataMember]
		public int? ClockedInDiscountId
		{
			get { return _clockedInDiscountId; }
			set { SetProperty(ref _clockedInDiscountId, value, nameof(ClockedInDiscountId)); }
		}

    [DataMember]
		public int? ClockedOutDiscountId
		{
			get { return _clockedOutDiscountId; }
			set { SetProperty(ref _clockedOutDiscountId, value, nameof(ClockedOutDiscountId)); }
		}

    [DataMember]
		public string DisplayName
		{
			get { return _displayName; }
			set { SetProperty(ref _displayName, value, nameof(DisplayName)); }
		}

    [DataMember]
		public string EmailAddress
		{
			get { return _emailAddress; }
			set { SetProperty(ref _emailAddress, value, nameof(EmailAddress)); }
		}

    [DataMember]
		public bool ExportToPayroll
		{
			get { return _exportToPayroll; }
			set { SetProperty(ref _exportToPayroll, value, nameof(ExportToPayroll)); }
		}

    [DataMember]
		public string FirstName
		{
			get { return _firstName; }
			set { SetProperty(ref _firstName, value, nameof(FirstName)); }
		}


    [DataMember]
		public DateTime? HealthCardExpirationDate
		{
			get { return _healthCardExpirationDate; }
			set { SetProperty(ref _healthCardExpirationDate, value, nameof(HealthCardExpirationDate)); }
		}

    [DataMember]
		public DateTime? HireDate
		{
			get { return _hireDate; }
			set { SetProperty(ref _hireDate, value, nameof(HireDate)); }
		}

    [DataMember]
		public Guid? HomeLocationId
		{
			get { return _homeLocationId; }
			set { SetProperty(ref _homeLocationId, value, nameof(HomeLocationId)); }
		}

    [DataMember]
		public string HomePhone
		{
			get { return _homePhone; }
			set { SetProperty(ref _homePhone, value, nameof(HomePhone)); }
		}

    [DataMember]
		public bool IdentificationVerified
		{
			get { return _identificationVerified; }
			set { SetProperty(ref _identificationVerified, value, nameof(IdentificationVerified)); }
		}

    [DataMember]
		public bool IsExempt
		{
			get { return _isExempt; }
			set { SetProperty(ref _isExempt, value, nameof(IsExempt)); }
		}

    [DataMember]
		public bool IsSalaried
		{
			get { return _isSalaried; }
			set { SetProperty(ref _isSalaried, value, nameof(IsSalaried)); }
		}

    /// <summary>
    /// The three list properties are auto-properties, so replacing them does not go through
    /// SetProperty; Write reads each Count directly and needs every list to be non-null.
    /// </summary>
    [DataMember]
		public List<EmployeeJob> Jobs { get; set; }

		/// <summary>
		/// Explicit implementation: IIdName callers receive DisplayName as the name, and without
		/// DataMember it adds nothing to the data contract.
		/// </summary>
		string IIdName.Name
		{
			get { return DisplayName; }
		}

    [DataMember]
		public string LastName
		{
			get { return _lastName; }
			set { SetProperty(ref _lastName, value, nameof(LastName)); }
		}

    [DataMember]
		public bool LimitLocations
		{
			get { return _limitLocations; }
			set { SetProperty(ref _limitLocations, value, nameof(LimitLocations)); }
		}


    [DataMember]
		public MaritalStatus MaritalStatus
		{
			get { return _maritalStatus; }
			set { SetProperty(ref _maritalStatus, value, nameof(MaritalStatus)); }
		}

    [DataMember]
		public decimal MaximumDailyDiscountAmount
		{
			get { return _maximumDailyDiscountAmount; }
			set { SetProperty(ref _maximumDailyDiscountAmount, value, nameof(MaximumDailyDiscountAmount)); }
		}

    [DataMember]
		public int MaximumDailyDiscountCount
		{
			get { return _maximumDailyDiscountCount; }
			set { SetProperty(ref _maximumDailyDiscountCount, value, nameof(MaximumDailyDiscountCount)); }
		}

    [DataMember]
		public string Notes
		{
			get { return _notes; }
			set { SetProperty(ref _notes, value, nameof(Notes)); }
		}

    [DataMember]
		public bool OverrideJobDiscountOptions
		{
			get { return _overrideJobDiscountOptions; }
			set { SetProperty(ref _overrideJobDiscountOptions, value, nameof(OverrideJobDiscountOptions)); }
		}

    [DataMember]
		public bool OverrideJobLoginOptions
		{
			get { return _overrideJobLoginOptions; }
			set { SetProperty(ref _overrideJobLoginOptions, value, nameof(OverrideJobLoginOptions)); }
		}

    [DataMember]
		public string PayrollId
		{
			get { return _payrollId; }
			set { SetProperty(ref _payrollId, value, nameof(PayrollId)); }
		}

    [DataMember]
		public List<EmployeePermission> Permissions { get; set; }

    [DataMember]
		public byte[] Pin
		{
			get { return _pin; }
			set { SetProperty(ref _pin, value, nameof(Pin)); }
		}

    [DataMember]
		public byte[] PinSalt
		{
			get { return _pinSalt; }
			set { SetProperty(ref _pinSalt, value, nameof(PinSalt)); }
		}

    [DataMember]
		public string State
		{
			get { return _state; }
			set { SetProperty(ref _state, value, nameof(State)); }
		}

    [DataMember]
		public int TaxWithholdingAllowance
		{
			get { return _taxWithholdingAllowance; }
			set { SetProperty(ref _taxWithholdingAllowance, value, nameof(TaxWithholdingAllowance)); }
		}

    [DataMember]
		public bool Terminated
		{
			get { return _terminated; }
			set { SetProperty(ref _terminated, value, nameof(Terminated)); }
		}

    [DataMember]
		public DateTime? TerminationDate
		{
			get { return _terminationDate; }
			set { SetProperty(ref _terminationDate, value, nameof(TerminationDate)); }
		}

    [DataMember]
		public List<EmployeeLocation> ValidLocations { get; set; }

    [DataMember]
		public string Zip
		{
			get { return _zip; }
			set { SetProperty(ref _zip, value, nameof(Zip)); }
		}

		/// <summary>
		/// Starts every list empty rather than null, which Write depends on when it reads each
		/// Count.
		/// </summary>
		public Employee()
		{
			Jobs = new List<EmployeeJob>();
			Permissions = new List<EmployeePermission>();
			ValidLocations = new List<EmployeeLocation>();
		}

		/// <summary>
		/// Values must be consumed in exactly the order Write produced them, with base.Read first
		/// because base.Write runs first; scalar fields are assigned directly, so SetProperty is
		/// not called.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			_address1						= reader.ReadStringNull();
			_address2						= reader.ReadStringNull();
			_alternateId					= reader.ReadStringNull();
			_birthDate						= reader.ReadDateTimeNull();
			_canLoginWithCard				= reader.ReadBoolean();
			_canLoginWithFinger				= reader.ReadBoolean();
			_canLoginWithPin				= reader.ReadBoolean();
			_cardNumber						= reader.ReadByteArrayNull();
			_cellPhone						= reader.ReadStringNull();
			_city							= reader.ReadStringNull();
			_clockedInDiscountId			= reader.ReadInt32Null();
			_clockedOutDiscountId			= reader.ReadInt32Null();
			_displayName					= reader.ReadStringNull();
			_emailAddress					= reader.ReadStringNull();
			_exportToPayroll				= reader.ReadBoolean();
			_firstName						= reader.ReadStringNull();
			_healthCardExpirationDate		= reader.ReadDateTimeNull();
			_hireDate						= reader.ReadDateTimeNull();
			_homeLocationId					= reader.ReadGuidNull();
			_homePhone						= reader.ReadStringNull();
			_identificationVerified			= reader.ReadBoolean();
			_isExempt						= reader.ReadBoolean();
			_isSalaried						= reader.ReadBoolean();
			_lastName						= reader.ReadStringNull();
			_limitLocations					= reader.ReadBoolean();
			// The byte is cast without validation, so an unknown value yields a MaritalStatus with
			// no named member.
			_maritalStatus					= (MaritalStatus)reader.ReadByte();
			_maximumDailyDiscountAmount		= reader.ReadDecimal();
			_maximumDailyDiscountCount		= reader.ReadInt32();
			_notes							= reader.ReadStringNull();
			_overrideJobDiscountOptions		= reader.ReadBoolean();
			_overrideJobLoginOptions		= reader.ReadBoolean();
			_payrollId						= reader.ReadStringNull();
			_pin							= reader.ReadByteArrayNull();
			_pinSalt						= reader.ReadByteArrayNull();
			_state							= reader.ReadStringNull();
			_taxWithholdingAllowance		= reader.ReadInt32();
			_terminated						= reader.ReadBoolean();
			_terminationDate				= reader.ReadDateTimeNull();
			_zip							= reader.ReadStringNull();
			// Each list is stored as a count followed by that many objects; e.g. a count of 2
			// reads two EmployeeJob objects and leaves the reader at the permission count. The
			// list is replaced rather than appended to, so entries held before Read are dropped,
			// and a negative count makes the List constructor throw ArgumentOutOfRangeException.
			int jobsCount = reader.ReadInt32();
			Jobs = new List<EmployeeJob>(jobsCount);
			for (var i = 0; i < jobsCount; i++)
			{
				var employeeJob = reader.ReadObject<EmployeeJob>();
				Jobs.Add(employeeJob);
			}

			// Permissions come after jobs and before locations, the same order Write uses.
			int itemCount = reader.ReadInt32();
			Permissions = new List<EmployeePermission>(itemCount);
			for (var i = 0; i < itemCount; i++)
			{
				var employeePermission = reader.ReadObject<EmployeePermission>();
				Permissions.Add(employeePermission);
			}

			int locationCount = reader.ReadInt32();
			ValidLocations = new List<EmployeeLocation>(locationCount);
			for (var i = 0; i < locationCount; i++)
			{
				var employeeLocation = reader.ReadObject<EmployeeLocation>();
				ValidLocations.Add(employeeLocation);
			}
		}

		/// <summary>
		/// Every value must be written in the order Read consumes it; a field added to one method
		/// and not the other misaligns everything after it, including the three lists.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteStringNull(_address1);
			writer.WriteStringNull(_address2);
			writer.WriteStringNull(_alternateId);
			writer.WriteDateTimeNull(_birthDate);
			writer.WriteBoolean(_canLoginWithCard);
			writer.WriteBoolean(_canLoginWithFinger);
			writer.WriteBoolean(_canLoginWithPin);
			writer.WriteByteArrayNull(_cardNumber);
			writer.WriteStringNull(_cellPhone);
			writer.WriteStringNull(_city);
			writer.WriteInt32Null(_clockedInDiscountId);
			writer.WriteInt32Null(_clockedOutDiscountId);
			writer.WriteStringNull(_displayName);
			writer.WriteStringNull(_emailAddress);
			writer.WriteBoolean(_exportToPayroll);
			writer.WriteStringNull(_firstName);
			writer.WriteDateTimeNull(_healthCardExpirationDate);
			writer.WriteDateTimeNull(_hireDate);
			writer.WriteGuidNull(_homeLocationId);
			writer.WriteStringNull(_homePhone);
			writer.WriteBoolean(_identificationVerified);
			writer.WriteBoolean(_isExempt);
			writer.WriteBoolean(_isSalaried);
			writer.WriteStringNull(_lastName);
			writer.WriteBoolean(_limitLocations);
			writer.WriteByte((byte)_maritalStatus);
			writer.WriteDecimal(_maximumDailyDiscountAmount);
			writer.WriteInt32(_maximumDailyDiscountCount);
			writer.WriteStringNull(_notes);
			writer.WriteBoolean(_overrideJobDiscountOptions);
			writer.WriteBoolean(_overrideJobLoginOptions);
			writer.WriteStringNull(_payrollId);
			writer.WriteByteArrayNull(_pin);
			writer.WriteByteArrayNull(_pinSalt);
			writer.WriteStringNull(_state);
			writer.WriteInt32(_taxWithholdingAllowance);
			writer.WriteBoolean(_terminated);
			writer.WriteDateTimeNull(_terminationDate);
			writer.WriteStringNull(_zip);
			// The count goes before the objects so Read can size the list and knows where the
			// permissions begin.
			writer.WriteInt32(Jobs.Count);
			foreach (EmployeeJob item in Jobs)
			{
				writer.WriteObject(item);
			}
			writer.WriteInt32(Permissions.Count);
			foreach (EmployeePermission item in Permissions)
			{
				writer.WriteObject(item);
			}

			writer.WriteInt32(ValidLocations.Count);
			foreach (EmployeeLocation item in ValidLocations)
			{
				writer.WriteObject(item);
			}
		}
	}

	public static class EmployeeExtensions
	{
		/// <summary>
		/// Joins whichever names are non-empty: 'Ann' and 'Lee' give 'Ann Lee', 'Ann' with a null
		/// or empty last name gives 'Ann', only 'Lee' gives 'Lee', and neither gives null rather
		/// than an empty string. A whitespace-only name counts as present, and a null employee
		/// throws NullReferenceException because the method reads its properties.
		/// </summary>
		public static string GetFullName(this Employee employee)
		{
			bool hasFirstName = !string.IsNullOrEmpty(employee.FirstName);
			bool hasLastName = !string.IsNullOrEmpty(employee.LastName);
			return hasFirstName && hasLastName ? (employee.FirstName + " " + employee.LastName) : (hasFirstName ? employee.FirstName : (hasLastName ? employee.LastName : null));
		}
	}
}
