/*
 * Holds one employee's settings record and converts it to and from two storage forms. The record
 * covers personal details, login credentials, permission and job assignments, discount limits and
 * location restrictions. The binary Read and Write pair moves every field in one fixed sequence
 * after the base class's own data, so the two methods must stay in step. The XML Read and Write
 * pair finds fields by element name, with a fallback for each, and Read also accepts several older
 * element names. Three boolean properties share one byte of bit flags through GetOption and
 * SetOption, and two static helpers split magnetic-stripe track text into card number, name and
 * expiration.
 */
using System;
using System.Linq;
using Syrator;
using Syrator.Foundation;
using Syrator.Settings;
using Pos.Resources;
using Pos.Settings.Conversion;

namespace Pos
{
    [Serializable]
    public class Employee : SettingsObjectBase, IDisplayName, ILoginOptions
    {
        #region Fields

        public static int None;

        /// <summary>
        /// Each member is a separate bit, so any mix fits in the one byte the binary writer stores;
        /// for example Exempt plus ExportToPayroll is 1 | 4 = 5. The Byte base type limits the enum
        /// to eight distinct bits.
        /// </summary>
        [Flags]
        public enum EmployeeFlags : Byte
        {
            None = 0,
            Exempt = 1,
            Salaried = 2,
            ExportToPayroll = 4
        }

        /// <summary>
        /// Backing bits for Exempt, Salaried and ExportToPayroll. Binary storage writes it as a
        /// single byte, and XML stores it under the element named Options, falling back to None
        /// when absent.
        /// </summary>
        [XmlSerializeDefault("EmployeeFlags.None")]
        private EmployeeFlags _options;

        #endregion

        #region Properties

        #region DisplayName

        [SerializeNull]
        public string DisplayName { get; set; }

        #endregion
        #region FirstName

        [SerializeNull]
        public String FirstName
        {
            get; set;
        }

        #endregion
        #region LastName

        [SerializeNull]
        public String LastName
        {
            get; set;
        }

        #endregion
        #region Address1

        [SerializeNull]
        public String Address1
        {
            get; set;
        }

        #endregion
        #region Address2

        [SerializeNull]
        public String Address2
        {
            get; set;
        }

        #endregion
        #region City

        [SerializeNull]
        public String City
        {
            get; set;
        }

        #endregion
        #region State

        [SerializeNull]
        public String State
        {
            get; set;
        }

        #endregion
        #region Zip

        [SerializeNull]
        public String Zip
        {
            get; set;
        }

        #endregion
        #region HomePhone

        [SerializeNull]
        public String HomePhone
        {
            get; set;
        }

        #endregion
        #region CellPhone

        [SerializeNull]
        public String CellPhone
        {
            get; set;
        }

        #endregion
        #region EmailAddress

        [SerializeNull]
        public String EmailAddress
        {
            get; set;
        }

        #endregion
        #region PayrollId

        [SerializeNull]
        public String PayrollId
        {
            get; set;
        }

        #endregion
        #region PermissionIds

        /// <summary>
        /// Starts as an empty IdList from the constructor, and XML reading passes the current list
        /// as its fallback when the element is missing.
        /// </summary>
        public IdList PermissionIds
        {
            get; set;
        }

        #endregion
        #region Notes

        [SerializeNull]
        public String Notes
        {
            get; set;
        }

        #endregion
        #region CardNumber

        /// <summary>
        /// XML reading takes this from the CardNumber element, or from the older CardData element,
        /// which wins when present.
        /// </summary>
        [SerializeNull]
        [XmlSerializeDefault("null")]
        public Byte[] CardNumber
        {
            get; set;
        }

        #endregion
        #region Pin

        /// <summary>
        /// Holds a salted hash, not the digits. Employees.GetByPin hashes the entered PIN with
        /// PinSalt and compares the bytes to this array, skipping employees whose Pin is null or
        /// empty. Pin and PinSalt therefore have to be replaced together.
        /// </summary>
        [SerializeNull]
        [XmlSerializeDefault("null")]
        public Byte[] Pin { get; set; }
        #endregion
        #region PinSalt

        [SerializeNull]
        [XmlSerializeDefault("null")]
        public Byte[] PinSalt
        {
            get; set;
        }
        #endregion
        #region BirthDate

        /// <summary>
        /// These four dates use DateTime.MinValue as their XML default on both read and write. The
        /// XML reader fetches them last, through SettingsConversionHelper rather than the reader
        /// directly.
        /// </summary>
        [XmlSerializeDate]
        [XmlSerializeDefault("DateTime.MinValue")]
        public DateTime BirthDate
        {
            get; set;
        }

        #endregion
        #region HireDate

        [XmlSerializeDate]
        [XmlSerializeDefault("DateTime.MinValue")]
        public DateTime HireDate
        {
            get; set;
        }

        #endregion
        #region TerminationDate

        [XmlSerializeDate]
        [XmlSerializeDefault("DateTime.MinValue")]
        public DateTime TerminationDate
        {
            get; set;
        }

        #endregion
        #region HealthCardExpirationDate

        [XmlSerializeDate]
        [XmlSerializeDefault("DateTime.MinValue")]
        public DateTime HealthCardExpirationDate { get; set; }
        #endregion

        #region Jobs

        /// <summary>
        /// The name EmployeeJobs matches the element name used by the XML Read and Write. An older
        /// Jobs element is read only as a fallback when this list comes back empty.
        /// </summary>
        [XmlSerializeName("EmployeeJobs")]
        public EmployeeJobs Jobs
        {
            get; set;
        }

        #endregion

        #region LastUpdated

        [XmlSerializeDate]
        [XmlSerializeDefault("DateTime.MinValue")]
        public DateTime LastUpdated
        {
            get; set;
        }

        #endregion
        #region Terminated

        [XmlSerializeDefault("false")]
        public Boolean Terminated
        {
            get; set;
        }

        #endregion
        #region CanLoginWithPin

        /// <summary>
        /// Defaults to true in four places that must agree: the constructor, this attribute, and
        /// the XML read and write defaults.
        /// </summary>
        [XmlSerializeDefault("true")]
        public Boolean CanLoginWithPin
        {
            get; set;
        }

        #endregion
        #region CanLoginWithCard

        [XmlSerializeDefault("false")]
        public Boolean CanLoginWithCard
        {
            get; set;
        }

        #endregion
        #region CanLoginWithFingerprint

        [XmlSerializeDefault("false")]
        public Boolean CanLoginWithFinger
        {
            get;
            set;
        }

        #endregion
        #region ClockedInDiscountId

        [XmlSerializeDefault("0")]
        public Int32 ClockedInDiscountId
        {
            get; set;
        }

        #endregion
        #region ClockedOutDiscountId

        [XmlSerializeDefault("0")]
        public Int32 ClockedOutDiscountId
        {
            get; set;
        }

        #endregion
        #region MaximumDailyDiscountCount

        /// <summary>
        /// XML reading also accepts MaxDailyDiscountCount, and a non-zero value there overrides
        /// this one. A legacy count of 5 beats a current count of 3, while a legacy 0 is treated as
        /// missing.
        /// </summary>
        [XmlSerializeDefault("0")]
        public Int32 MaximumDailyDiscountCount
        {
            get; set;
        }

        #endregion
        #region MaximumDailyDiscountAmount

        /// <summary>
        /// Same legacy rule as the count: a non-zero MaxDailyDiscountAmount element replaces the
        /// value read under this name.
        /// </summary>
        [XmlSerializeDefault("0")]
        public Decimal MaximumDailyDiscountAmount
        {
            get; set;
        }

        #endregion

        #region IdentificationVerified

        [XmlSerializeDefault("false")]
        public Boolean IdentificationVerified { get; set; }

        #endregion

        #region Tax Withholding Allowance

        [XmlSerializeDefault("0")]
        public Int32 TaxWithholdingAllowance { get; set; }

        #endregion

        #region MaritalStatus

        /// <summary>
        /// Stored as a signed byte in binary form, so its values must fit in -128 to 127.
        /// </summary>
        [XmlSerializeDefault("MaritalStatus.None")]
        public MaritalStatus MaritalStatus { get; set; }
        #endregion

        #region Exempt

        /// <summary>
        /// Reads and writes the Exempt bit of _options rather than a field of its own, so it
        /// changes together with Options.
        /// </summary>
        public Boolean Exempt
        {
            get { return GetOption(EmployeeFlags.Exempt); }
            set { SetOption(EmployeeFlags.Exempt, value); }
        }

        #endregion

        #region Full Name, Last Name, First Name

        [SerializeIgnore]
        public string FullName
        {
            get
            {
                // Skips the separator when one part is missing. 'Ann' with no last name gives
                // 'Ann', and both parts present give 'Ann Smith'. With both empty it returns
                // LastName as is, which may be null or an empty string.
                if (String.IsNullOrEmpty(FirstName))
                    return LastName;

                if (String.IsNullOrEmpty(LastName))
                    return FirstName;

                return FirstName + " " + LastName;
            }
        }

        [SerializeIgnore]
        public string LastNameFirstName
        {
            get
            {
                // Same fallbacks as FullName, but joins as 'Smith, Ann'.
                if (String.IsNullOrEmpty(FirstName))
                    return LastName;

                if (String.IsNullOrEmpty(LastName))
                    return FirstName;

                return LastName + ", " + FirstName;
            }
        }

        #endregion

        #region Salaried

        /// <summary>
        /// The Salaried bit (value 2) of _options; clearing it leaves the other flags alone, as
        /// SetOption shows.
        /// </summary>
        public Boolean Salaried
        {
            get { return GetOption(EmployeeFlags.Salaried); }
            set { SetOption(EmployeeFlags.Salaried, value); }
        }

        #endregion

        #region ExportToPayroll

        public Boolean ExportToPayroll
        {
            get { return GetOption(EmployeeFlags.ExportToPayroll); }
            set { SetOption(EmployeeFlags.ExportToPayroll, value); }
        }

        #endregion

        #region Options

        /// <summary>
        /// Excluded from attribute-based serialization, but the XML methods still store _options
        /// under this property's name. Assigning it replaces all three flag properties at once.
        /// </summary>
        [SerializeIgnore]
        public EmployeeFlags Options
        {
            get { return _options; }
            set { _options = value; }
        }

        #endregion

        #region HomeLocationId

        [XmlSerializeDefault("Guid.Empty")]
        public Guid HomeLocationId { get; set; }
        #endregion

        #region LimitLocations

        [XmlSerializeDefault("false")]
        public Boolean LimitLocations
        {
            get; set;
        }

        #endregion
        #region ValidLocations

        /// <summary>
        /// Starts empty from the constructor; XML stores it as ValidLocation items under the
        /// ValidLocations element.
        /// </summary>
        public EmployeeLocations ValidLocations
        {
            get;
            set;
        }

        #endregion

        #region Alternate ID

        [SerializeNull]
        public String AlternateId
        {
            get; set;
        }

        #endregion

        #region OverrideJobDiscountOptions

        [XmlSerializeDefault("false")]
        public Boolean OverrideJobDiscountOptions
        {
            get; set;
        }

        #endregion
        #region OverrideJobLoginOptions

        [XmlSerializeDefault("false")]
        public Boolean OverrideJobLoginOptions { get; set; }
        #endregion

        #region FingerprintData

        /// <summary>
        /// May be null, which is why the binary methods use the null-aware object calls for it.
        /// </summary>
        [SerializeNull]
        [XmlSerializeDefault("null")]
        public FingerprintData FingerprintData { get; set; }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Starts with empty Jobs, PermissionIds and ValidLocations, which the XML Read passes back
        /// as fallbacks, and with PIN login on to match its serialization default.
        /// </summary>
        public Employee()
        {
            Jobs = new EmployeeJobs();
            PermissionIds = new IdList();
            ValidLocations = new EmployeeLocations();
            CanLoginWithPin = true;
        }

        #endregion

        #region Get Object Name

        public String GetAuditName()
        {
            // FullName is empty only when both name parts are empty, so DisplayName is used only
            // then. The result can still be null or empty if DisplayName is too.
            var name = FullName;

            if(String.IsNullOrEmpty(name))
                name = DisplayName;
            return name;
        }

        #endregion

        #region Get/Set Option

        Boolean GetOption(EmployeeFlags option)
        {
            // True only when every bit in option is set. For the single-bit members that means
            // that one bit, and for EmployeeFlags.None it is always true.
            return ((_options & option) == option);
        }

        void SetOption(EmployeeFlags option, Boolean value)
        {
            // Setting ORs the bits in, and clearing ANDs with the complement so the other flags
            // survive. For example, 3 (Exempt and Salaried) with Salaried cleared becomes 3 & ~2 =
            // 1.
            if(value)
                _options |= option;
            else
                _options &= ~option;
        }

        #endregion

        #region ParseTrackData

        /// <summary>
        /// Splits track text of the form optional '%', card number, '^', name, '^', then the
        /// expiration and more. For example, '%1234 5678^DOE/JOHN^2512' yields card number
        /// '12345678', name 'DOE/JOHN' and expiration '1225'. Returns false for empty input, a
        /// missing '^' or an empty card number. The expiration is optional and stays empty when
        /// fewer than four characters follow the second '^'.
        /// </summary>
        public static Boolean ParseTrack1Data(String track1Data,
            out String cardNumber, out String name, out String expirationDate)
        {
            // All outputs start empty so every return path leaves them defined. A false return
            // after the first field can still leave cardNumber filled.
            cardNumber = name = expirationDate = String.Empty;

            // Expects a non-null string; empty text falls through to false.
            if(track1Data.Length > 0)
            {
                Int32 index = 0;

                // Only one leading '%' is skipped; any other first character becomes part of the
                // card number.
                if(String.Compare(track1Data.Substring(index, 1), "%", StringComparison.Ordinal) == 0)
                    index++;

                Int32 delimiter = track1Data.IndexOf('^', index);

                if(delimiter == -1)
                    return false;

                cardNumber = track1Data.Substring(index, delimiter - index);
                // Spaces inside the number are removed, so '1234 5678' becomes '12345678'; the
                // name below keeps its spaces.
                cardNumber = cardNumber.Replace(" ", "");

                if(String.IsNullOrEmpty(cardNumber))
                    return false;
                index = delimiter + 1;

                delimiter = track1Data.IndexOf('^', index);

                if(delimiter == -1)
                    return false;

                name = track1Data.Substring(index, delimiter - index);
                index = delimiter + 1;

                if(track1Data.Length >= index + 4)
                {
                    // Swaps the two character pairs, so '2512' becomes '1225'.
                    expirationDate = track1Data.Substring(index + 2, 2) +
                        track1Data.Substring(index, 2);
                }               

                return true;
            }
                
            return false;
        }

        /// <summary>
        /// Splits text of the form optional ';', account number, '=', then at least four expiration
        /// characters. For example, ';12345678=2512' gives '12345678' and '1225'. Unlike the track
        /// 1 parser, a short expiration makes the whole parse fail.
        /// </summary>
        public static Boolean ParseTrack2Data(String track2Data,
            out String accountNumber, out String expiration)
        {
            accountNumber = expiration = String.Empty;

            if(track2Data.Length > 0)
            {
                // The '=' is found before the ';' check, and the account number is everything
                // between them, so '=2512' or ';=2512' give an empty number and false.
                Int32 index = track2Data.IndexOf('=', 0);

                if(index == -1)
                    return false;

                Int32 offset = 0;

                if(String.Compare(track2Data.Substring(offset, 1), ";", StringComparison.Ordinal) == 0)
                    offset++;
                accountNumber = track2Data.Substring(offset, index - offset);

                if(String.IsNullOrEmpty(accountNumber))
                    return false;

                offset = index + 1;

                // Needs four characters after '='. For ';1234=25' the offset is 6, and 6 + 4 = 10
                // exceeds the length of 8, so it fails.
                if(offset + 4 > track2Data.Length)
                    return false;

                expiration = track2Data.Substring(offset + 2, 2) +
                    track2Data.Substring(offset, 2);

                return true;
            }

            return false;
        }

        #endregion

        #region Serialize Methods

        /// <summary>
        /// Reads fields in exactly the order Write emits them after the base class's data. Any
        /// added, removed or reordered field must change both methods the same way, or data in the
        /// previous order is misread.
        /// </summary>
        protected override void Read(IReader reader)
		{
			base.Read(reader);

            // The flag byte comes first and restores Exempt, Salaried and ExportToPayroll
            // together.
            _options = (EmployeeFlags)reader.ReadByte();
            DisplayName = reader.ReadStringNull();
			FirstName = reader.ReadStringNull();
			LastName = reader.ReadStringNull();
			Address1 = reader.ReadStringNull();
			Address2 = reader.ReadStringNull();
			City = reader.ReadStringNull();
			State = reader.ReadStringNull();
			Zip = reader.ReadStringNull();
			HomePhone = reader.ReadStringNull();
			CellPhone = reader.ReadStringNull();
			EmailAddress = reader.ReadStringNull();
			PayrollId = reader.ReadStringNull();
			// PermissionIds, Jobs and ValidLocations are replaced with the objects read, not
			// merged into the ones the constructor created.
			PermissionIds = reader.ReadObject<IdList>();
			Notes = reader.ReadStringNull();
			CardNumber = reader.ReadByteArrayNull();
            Pin = reader.ReadByteArrayNull();
            PinSalt = reader.ReadByteArrayNull();
            BirthDate = reader.ReadDateTime();
            HireDate = reader.ReadDateTime();
            TerminationDate = reader.ReadDateTime();
            HealthCardExpirationDate = reader.ReadDateTime();
            Jobs = reader.ReadObject<EmployeeJobs>();
            Terminated = reader.ReadBoolean();
            CanLoginWithPin = reader.ReadBoolean();
            CanLoginWithCard = reader.ReadBoolean();
            CanLoginWithFinger = reader.ReadBoolean();
            ClockedInDiscountId = reader.ReadInt32();
            ClockedOutDiscountId = reader.ReadInt32();
            MaximumDailyDiscountCount = reader.ReadInt32();
            MaximumDailyDiscountAmount = reader.ReadDecimal();
            IdentificationVerified = reader.ReadBoolean();
            TaxWithholdingAllowance = reader.ReadInt32();
            // Read back from the signed byte that Write produces by casting MaritalStatus to
            // sbyte.
            MaritalStatus = (MaritalStatus)reader.ReadSByte();
            HomeLocationId = reader.ReadGuid();
            LimitLocations = reader.ReadBoolean();
            ValidLocations = reader.ReadObject<EmployeeLocations>();
            AlternateId = reader.ReadStringNull();
            OverrideJobDiscountOptions = reader.ReadBoolean();
            OverrideJobLoginOptions = reader.ReadBoolean();
            // FingerprintData is the one object read through the null-aware call, matching
            // WriteObjectNull.
            FingerprintData = reader.ReadObjectNull<FingerprintData>();
        }

		/// <summary>
		/// Emits the base data, then every field in the fixed order the binary Read expects.
		/// Strings and byte arrays go through the ...Null calls, matching ReadStringNull and
		/// ReadByteArrayNull.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

            writer.WriteByte((Byte)_options);
            writer.WriteStringNull(DisplayName);
            writer.WriteStringNull(FirstName);
			writer.WriteStringNull(LastName);
			writer.WriteStringNull(Address1);
			writer.WriteStringNull(Address2);
			writer.WriteStringNull(City);
			writer.WriteStringNull(State);
			writer.WriteStringNull(Zip);
			writer.WriteStringNull(HomePhone);
			writer.WriteStringNull(CellPhone);
			writer.WriteStringNull(EmailAddress);
			writer.WriteStringNull(PayrollId);
			writer.WriteObject(PermissionIds);
			writer.WriteStringNull(Notes);
			writer.WriteByteArrayNull(CardNumber);
            writer.WriteByteArrayNull(Pin);
            writer.WriteByteArrayNull(PinSalt);
            writer.WriteDateTime(BirthDate);
            writer.WriteDateTime(HireDate);
            writer.WriteDateTime(TerminationDate);
            writer.WriteDateTime(HealthCardExpirationDate);
            writer.WriteObject(Jobs);
            writer.WriteBoolean(Terminated);
            writer.WriteBoolean(CanLoginWithPin);
            writer.WriteBoolean(CanLoginWithCard);
            writer.WriteBoolean(CanLoginWithFinger);
            writer.WriteInt32(ClockedInDiscountId);
            writer.WriteInt32(ClockedOutDiscountId);
            writer.WriteInt32(MaximumDailyDiscountCount);
            writer.WriteDecimal(MaximumDailyDiscountAmount);
            writer.WriteBoolean(IdentificationVerified);
            writer.WriteInt32(TaxWithholdingAllowance);
            writer.WriteSByte((sbyte)MaritalStatus);
            writer.WriteGuid(HomeLocationId);
            writer.WriteBoolean(LimitLocations);
            writer.WriteObject(ValidLocations);
            writer.WriteStringNull(AlternateId);
            writer.WriteBoolean(OverrideJobDiscountOptions);
            writer.WriteBoolean(OverrideJobLoginOptions);
            writer.WriteObjectNull(FingerprintData);
		}

        /// <summary>
        /// Looks each field up by element name, with a fallback for when it is missing. Most
        /// strings and lists fall back to their current values, the byte arrays and AlternateId to
        /// null, and the flags, booleans and numbers to fixed defaults. Older element names are
        /// read afterwards and override current ones when present.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // The flag bits live under the Options element, not _options.
            _options = reader.ReadEnum(nameof(Options), EmployeeFlags.None);
            DisplayName = reader.ReadString(nameof(DisplayName), DisplayName);
            FirstName = reader.ReadString(nameof(FirstName), FirstName);
            LastName = reader.ReadString(nameof(LastName), LastName);
            Address1 = reader.ReadString(nameof(Address1), Address1);
            Address2 = reader.ReadString(nameof(Address2), Address2);
            City = reader.ReadString(nameof(City), City);
            State = reader.ReadString(nameof(State), State);
            Zip = reader.ReadString(nameof(Zip), Zip);
            HomePhone = reader.ReadString(nameof(HomePhone), HomePhone);
            CellPhone = reader.ReadString(nameof(CellPhone), CellPhone);
            EmailAddress = reader.ReadString(nameof(EmailAddress), EmailAddress);
            PayrollId = reader.ReadString(nameof(PayrollId), PayrollId);
            PermissionIds = reader.ReadInt32List<IdList>(nameof(PermissionIds), "PermissionId", PermissionIds);
            Notes = reader.ReadString(nameof(Notes), Notes);
            // These byte arrays fall back to null rather than their current values, so a missing
            // element clears them.
            CardNumber = reader.ReadByteArray(nameof(CardNumber), null);
            Pin = reader.ReadByteArray(nameof(Pin), null);
            PinSalt = reader.ReadByteArray(nameof(PinSalt), null);
            // Jobs is looked up under EmployeeJobs, the same name Write uses.
            Jobs = reader.ReadObjectList<EmployeeJobs, EmployeeJob>(nameof(EmployeeJobs), nameof(EmployeeJob), Jobs);
            Terminated = reader.ReadBoolean(nameof(Terminated), false);
            CanLoginWithPin = reader.ReadBoolean(nameof(CanLoginWithPin), true);
            CanLoginWithCard = reader.ReadBoolean(nameof(CanLoginWithCard), false);
            CanLoginWithFinger = reader.ReadBoolean(nameof(CanLoginWithFinger), false);
            ClockedInDiscountId = reader.ReadInt32(nameof(ClockedInDiscountId), 0);
            ClockedOutDiscountId = reader.ReadInt32(nameof(ClockedOutDiscountId), 0);
            MaximumDailyDiscountCount = reader.ReadInt32(nameof(MaximumDailyDiscountCount), 0);
            MaximumDailyDiscountAmount = reader.ReadDecimal(nameof(MaximumDailyDiscountAmount), Decimal.Zero);
            IdentificationVerified = reader.ReadBoolean(nameof(IdentificationVerified), false);
            TaxWithholdingAllowance = reader.ReadInt32(nameof(TaxWithholdingAllowance), 0);
            MaritalStatus = reader.ReadEnum(nameof(MaritalStatus), MaritalStatus.None);
            HomeLocationId = reader.ReadGuid(nameof(HomeLocationId), Guid.Empty);
            LimitLocations = reader.ReadBoolean(nameof(LimitLocations), false);
            ValidLocations = reader.ReadObjectList<EmployeeLocations, EmployeeLocation>(nameof(ValidLocations), "ValidLocation", ValidLocations);
            AlternateId = reader.ReadString(nameof(AlternateId), null);
            OverrideJobDiscountOptions = reader.ReadBoolean(nameof(OverrideJobDiscountOptions), false);
            OverrideJobLoginOptions = reader.ReadBoolean(nameof(OverrideJobLoginOptions), false);
            FingerprintData = reader.ReadObject(nameof(FingerprintData), FingerprintData);

            // if we still don't have any jobs try to read them from legacy xml format
            if (Jobs.Count == 0)
            {
                // The older element is read with a null fallback, so its absence leaves the
                // current empty list in place.
                var jobs = reader.ReadObjectList<EmployeeJobs, EmployeeJob>("Jobs", nameof(EmployeeJob), null);
                if (jobs != null)
                    Jobs = jobs;
            }

            // Older name for the email element; when present it replaces the value read from
            // EmailAddress above.
            var email = reader.ReadString("EMailAddress", null);
            if (email != null)
                EmailAddress = email;

            // Older name for the card bytes; when present it replaces CardNumber.
            var card = reader.ReadByteArray("CardData", null);
            if (card != null)
                CardNumber = card;

            // A zero or missing legacy count is ignored, so it cannot reset a non-zero current
            // value.
            var dailyCount = reader.ReadInt32("MaxDailyDiscountCount", 0);
            if (dailyCount != 0)
                MaximumDailyDiscountCount = dailyCount;

            var dailyAmount = reader.ReadDecimal("MaxDailyDiscountAmount", Decimal.Zero);
            if (dailyAmount != Decimal.Zero)
                MaximumDailyDiscountAmount = dailyAmount;


            // Dates are read last, each defaulting to DateTime.MinValue, the same default Write
            // passes to WriteDate.
            BirthDate = SettingsConversionHelper.ReadDateOrDateTime(reader, nameof(BirthDate), DateTime.MinValue);
            HireDate = SettingsConversionHelper.ReadDateOrDateTime(reader, nameof(HireDate), DateTime.MinValue);
            TerminationDate = SettingsConversionHelper.ReadDateOrDateTime(reader, nameof(TerminationDate), DateTime.MinValue);
            HealthCardExpirationDate = SettingsConversionHelper.ReadDateOrDateTime(reader, nameof(HealthCardExpirationDate), DateTime.MinValue);
        }

        /// <summary>
        /// Writes only the current element names, never the older ones Read also accepts, so
        /// reading and then writing moves legacy data to current names. The default arguments line
        /// up with the fallbacks in XML Read, such as true for CanLoginWithPin.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            // Stores the _options bits under the element name Options so the XML Read can find
            // them.
            writer.WriteEnum(nameof(Options), _options, EmployeeFlags.None);
            writer.WriteString(nameof(DisplayName), DisplayName);
            writer.WriteString(nameof(FirstName), FirstName);
            writer.WriteString(nameof(LastName), LastName);
            writer.WriteString(nameof(Address1), Address1);
            writer.WriteString(nameof(Address2), Address2);
            writer.WriteString(nameof(City), City);
            writer.WriteString(nameof(State), State);
            writer.WriteString(nameof(Zip), Zip);
            writer.WriteString(nameof(HomePhone), HomePhone);
            writer.WriteString(nameof(CellPhone), CellPhone);
            writer.WriteString(nameof(EmailAddress), EmailAddress);
            writer.WriteString(nameof(PayrollId), PayrollId);
            writer.WriteInt32List(nameof(PermissionIds), "PermissionId", PermissionIds);
            writer.WriteString(nameof(Notes), Notes);
            writer.WriteByteArray(nameof(CardNumber), CardNumber, null);
            writer.WriteByteArray(nameof(Pin), Pin, null);
            writer.WriteByteArray(nameof(PinSalt), PinSalt, null);
            writer.WriteDate(nameof(BirthDate), BirthDate, DateTime.MinValue);
            writer.WriteDate(nameof(HireDate), HireDate, DateTime.MinValue);
            writer.WriteDate(nameof(TerminationDate), TerminationDate, DateTime.MinValue);
            writer.WriteDate(nameof(HealthCardExpirationDate), HealthCardExpirationDate, DateTime.MinValue);
            // Uses the EmployeeJobs element name; the older Jobs name is never written.
            writer.WriteObjectList(nameof(EmployeeJobs), nameof(EmployeeJob), Jobs);
            writer.WriteBoolean(nameof(Terminated), Terminated, false);
            writer.WriteBoolean(nameof(CanLoginWithPin), CanLoginWithPin, true);
            writer.WriteBoolean(nameof(CanLoginWithCard), CanLoginWithCard, false);
            writer.WriteBoolean(nameof(CanLoginWithFinger), CanLoginWithFinger, false);
            writer.WriteInt32(nameof(ClockedInDiscountId), ClockedInDiscountId, 0);
            writer.WriteInt32(nameof(ClockedOutDiscountId), ClockedOutDiscountId, 0);
            writer.WriteInt32(nameof(MaximumDailyDiscountCount), MaximumDailyDiscountCount, 0);
            writer.WriteDecimal(nameof(MaximumDailyDiscountAmount), MaximumDailyDiscountAmount, Decimal.Zero);
            writer.WriteBoolean(nameof(IdentificationVerified), IdentificationVerified, false);
            writer.WriteInt32(nameof(TaxWithholdingAllowance), TaxWithholdingAllowance, 0);
            writer.WriteEnum(nameof(MaritalStatus), MaritalStatus, MaritalStatus.None);
            writer.WriteGuid(nameof(HomeLocationId), HomeLocationId, Guid.Empty);
            writer.WriteBoolean(nameof(LimitLocations), LimitLocations, false);
            writer.WriteObjectList(nameof(ValidLocations), "ValidLocation", ValidLocations);
            writer.WriteString(nameof(AlternateId), AlternateId, null);
            writer.WriteBoolean(nameof(OverrideJobDiscountOptions), OverrideJobDiscountOptions, false);
            writer.WriteBoolean(nameof(OverrideJobLoginOptions), OverrideJobLoginOptions, false);
            writer.WriteObject(nameof(FingerprintData), FingerprintData, null);
        }

        #endregion
    }
}
