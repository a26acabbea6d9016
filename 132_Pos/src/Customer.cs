namespace Pos
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syrator.Foundation;
    using Syrator.Foundation.Serialization;
    using Newtonsoft.Json;

    /// <summary>
    /// A guest's loyalty profile. It has three stored forms: a positional binary form (ISerialize),
    /// a named-element XML form (IXmlSerialize) and JSON through the JsonConstructor. A new stored
    /// field has to be added to every form that should carry it.
    /// </summary>
    [Serializable]
    public class Customer : ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Status starts as null, not CustomerStatus.None. A null Status means no consent flags are
        /// recorded, and every opt-in getter reports false for it. The constructor, the XML read
        /// and the XML write all use this same default.
        /// </summary>
        private const object DefaultStatus = null;

        /// <summary>
        /// Gets the preferred address.
        /// </summary>
        /// <value>The preferred address.</value>
        [SerializeIgnore]
        [XmlSerializeIgnore]
        public CustomerAddress PreferredAddress
        {
            // The address whose Id equals PreferredAddressId is chosen first. If none matches, for
            // example when the id is 0, the first address is used. The result is null only when
            // Addresses is null or empty.
            get
            {
                CustomerAddress preferredAddress = null;

                if (this.Addresses != null)
                {
                    preferredAddress = this.Addresses.FirstOrDefault(i => i.Id == this.PreferredAddressId);
                }

                if (preferredAddress == null && this.Addresses != null)
                {
                    preferredAddress = this.Addresses.FirstOrDefault();
                }

                return preferredAddress;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is preferred address has notes.
        /// </summary>
        /// <value><c>true</c> if this instance is preferred address has notes; otherwise, <c>false</c>.</value>
        [SerializeIgnore]
        [XmlSerializeIgnore]
        public bool IsPreferredAddressHasNotes
        {
            get { return this.PreferredAddress != null && !string.IsNullOrEmpty(this.PreferredAddress.Notes); }
        }

        /// <summary>
        /// Gets the preferred phone number.
        /// </summary>
        /// <value>The preferred phone number.</value>
        [SerializeIgnore]
        [XmlSerializeIgnore]
        public CustomerPhoneNumber PreferredPhoneNumber
        {
            // The number whose Id equals PreferredPhoneNumberId is chosen, else the first number.
            // The result is null only when PhoneNumbers is null or empty.
            get
            {
                CustomerPhoneNumber preferredPhoneNumber = null;

                if (this.PhoneNumbers != null)
                {
                    preferredPhoneNumber = this.PhoneNumbers.FirstOrDefault(i => i.Id == this.PreferredPhoneNumberId);
                }

                if (preferredPhoneNumber == null && this.PhoneNumbers != null)
                {
                    preferredPhoneNumber = this.PhoneNumbers.FirstOrDefault();
                }

                return preferredPhoneNumber;
            }
        }

        /// <summary>
        /// Gets the preferred type of the phone number.
        /// </summary>
        /// <value>The preferred type of the phone number.</value>
        [SerializeIgnore]
        [XmlSerializeIgnore]
        public PhoneNumberType PreferredPhoneNumberType
        {
            // Home is reported when there is no phone number at all, so callers always get a type.
            get { return this.PreferredPhoneNumber == null ? PhoneNumberType.Home : this.PreferredPhoneNumber.Type; }
        }

        /// <summary>
        /// Gets the cell phone number.
        /// </summary>
        /// <value>The cell phone number.</value>
        [SerializeIgnore]
        [XmlSerializeIgnore]
        public string CellPhoneNumber
        {
            get { return this.GetPhoneNumber(PhoneNumberType.Mobile); }
        }

        /// <summary>
        /// Gets the home phone number.
        /// </summary>
        /// <value>The home phone number.</value>
        [SerializeIgnore]
        [XmlSerializeIgnore]
        public string HomePhoneNumber
        {
            get { return this.GetPhoneNumber(PhoneNumberType.Home); }
        }

        /// <summary>
        /// Gets the business phone number.
        /// </summary>
        /// <value>The business phone number.</value>
        [SerializeIgnore]
        [XmlSerializeIgnore]
        public string BusinessPhoneNumber
        {
            get { return this.GetPhoneNumber(PhoneNumberType.Business); }
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [XmlSerializeDefault("Guid.Empty")]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the account number.
        /// </summary>
        /// <value>The account number.</value>
        [SerializeNull]
        public string AccountNumber { get; set; }

        /// <summary>
        /// Gets or sets the attribute values.
        /// </summary>
        /// <value>The attribute values.</value>
        public CustomerAttributeValues AttributeValues { set; get; }

        /// <summary>
        /// Gets or sets the email address.
        /// </summary>
        /// <value>The email address.</value>
        [SerializeNull]
        public string EmailAddress { set; get; }

        /// <summary>
        /// Gets or sets a value indicating whether [email address verified].
        /// </summary>
        /// <value><c>true</c> if [email address verified]; otherwise, <c>false</c>.</value>
        [XmlSerializeDefault("false")]
        public bool EmailAddressVerified { set; get; }

        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        /// <value>The first name.</value>
        [SerializeNull]
        public string FirstName { set; get; }

        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        /// <value>The last name.</value>
        [SerializeNull]
        public string LastName { set; get; }

        /// <summary>
        /// Gets or setss the password key.
        /// </summary>
        /// <value>The password key.</value>
        [XmlSerializeDefault("Guid.Empty")]
        public Guid PasswordKey { set; get; }

        /// <summary>
        /// Gets or sets the addresses for this user.
        /// </summary>
        /// <value>The addresses.</value>
        public CustomerAddresses Addresses { set; get; }

        /// <summary>
        /// Gets or sets the payments.
        /// </summary>
        /// <value>The payments.</value>
        public CustomerPayments Payments { get; set; }

        /// <summary>
        /// Gets or sets the preferred address identifier.
        /// </summary>
        /// <value>The preferred address identifier.</value>
        [XmlSerializeDefault("0")]
        public int PreferredAddressId { set; get; }

        /// <summary>
        /// Gets or sets the phone numbers.
        /// </summary>
        /// <value>The phone numbers.</value>
        public CustomerPhoneNumbers PhoneNumbers { set; get; }

        /// <summary>
        /// Gets or sets the points.
        /// </summary>
        /// <value>The points.</value>
        [XmlSerializeDefault("0")]
        public decimal Points { set; get; }

        /// <summary>
        /// Gets or sets the preferred phone number identifier.
        /// </summary>
        /// <value>The preferred phone number identifier.</value>
        [XmlSerializeDefault("0")]
        public int PreferredPhoneNumberId { set; get; }

        /// <summary>
        /// Gets or sets a value indicating whether [suppress rewards].
        /// </summary>
        /// <value><c>true</c> if [suppress rewards]; otherwise, <c>false</c>.</value>
        [XmlSerializeDefault("false")]
        public bool SuppressRewards { set; get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is disabled.
        /// </summary>
        /// <value><c>true</c> if this instance is disabled; otherwise, <c>false</c>.</value>
        [XmlSerializeDefault("false")]
        public bool IsDisabled { get; set; }

        /// <summary>
        /// Gets or sets the visit count.
        /// </summary>
        /// <value>The visit count.</value>
        [XmlSerializeDefault("0")]
        public int VisitCount { get; set; }

        /// <summary>
        /// Gets or sets the total spent.
        /// </summary>
        /// <value>The total spent.</value>
        [XmlSerializeDefault("0")]
        public decimal TotalSpent { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [email opt in].
        /// </summary>
        /// <value><c>true</c> if [email opt in]; otherwise, <c>false</c>.</value>
        [SerializeIgnore]
        public bool EmailOptIn
        {
            // This is false when Status is null, even if a later setter would add other flags.
            get { return (this.Status != null && (this.Status & CustomerStatus.EmailOptIn) == CustomerStatus.EmailOptIn); }
            set
            {
                // Lifted operators on a null nullable enum give null. Without this step, setting
                // the flag would leave Status null and the opt-in would be lost. Clearing a flag
                // the same way turns a null Status into None.
                if (this.Status == null)
                    this.Status = CustomerStatus.None;

                if (value)
                    this.Status |= CustomerStatus.EmailOptIn;
                else
                    this.Status &= ~CustomerStatus.EmailOptIn;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [postal opt in].
        /// </summary>
        /// <value><c>true</c> if [postal opt in]; otherwise, <c>false</c>.</value>
        [SerializeIgnore]
        public bool PostalOptIn
        {
            get { return (this.Status != null && (this.Status & CustomerStatus.PostalOptIn) == CustomerStatus.PostalOptIn); }
            set
            {
                if (this.Status == null)
                    this.Status = CustomerStatus.None;

                if (value)
                    this.Status |= CustomerStatus.PostalOptIn;
                else
                    this.Status &= ~CustomerStatus.PostalOptIn;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [text opt in].
        /// </summary>
        /// <value><c>true</c> if [text opt in]; otherwise, <c>false</c>.</value>
        [SerializeIgnore]
        public bool TextOptIn
        {
            get { return (this.Status != null && (this.Status & CustomerStatus.TextOptIn) == CustomerStatus.TextOptIn); }
            set
            {
                if (this.Status == null)
                    this.Status = CustomerStatus.None;

                if (value)
                    this.Status |= CustomerStatus.TextOptIn;
                else
                    this.Status &= ~CustomerStatus.TextOptIn;
            }
        }

        /// <summary>
        /// Gets or sets the last effective date.
        /// </summary>
        /// <value>The last effective date.</value>
        public DateTime? LastEffectiveDate { get; set; }

        /// <summary>
        /// Gets or sets the birth date.
        /// </summary>
        /// <value>The birth date.</value>
        public DateTime? BirthDate { get; set; }

        /// <summary>
        /// Gets or sets the signup location id.
        /// </summary>
        /// <value>The signup location id.</value>
        [XmlSerializeDefault("Guid.Empty")]
        public Guid SignupLocationId { get; set; }

        /// <summary>
        /// Gets or sets the signup employee id.
        /// </summary>
        /// <value>The signup employee id.</value>
        [XmlSerializeDefault("0")]
        public int SignupEmployeeId { get; set; }

        /// <summary>
        /// Gets or sets the type of the signup.
        /// </summary>
        /// <value>The type of the signup.</value>
        public CustomerSource SignupSource { get; set; }

        /// <summary>
        /// Gets or sets the signup time.
        /// </summary>
        /// <value>The signup time.</value>
        public DateTime SignupTime { set; get; }

        /// <summary>
        /// Gets or sets the last edit time.
        /// </summary>
        /// <value>The last edit time.</value>
        public DateTime LastEditTime { set; get; }

        /// <summary>
        /// Gets or sets the preferred location id.
        /// </summary>
        /// <value>The preferred location id.</value>
        [XmlSerializeDefault("Guid.Empty")]
        public Guid PreferredLocationId { set; get; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        [XmlSerializeDefault("DefaultStatus")]
        public CustomerStatus? Status { set; get; }

        /// <summary>
        /// Gets or sets the gender.
        /// </summary>
        /// <value>The gender.</value>
        [XmlSerializeDefault("Gender.None")]
        public Gender Gender { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        [SerializeNull]
        [XmlSerializeDefault("null")]
        public byte[] Password { set; get; }

        /// <summary>
        /// Gets or sets the password salt.
        /// </summary>
        /// <value>The password salt.</value>
        [SerializeNull]
        [XmlSerializeDefault("null")]
        public byte[] PasswordSalt { set; get; }

        /// <summary>
        /// Gets or sets the card data.
        /// </summary>
        /// <value>The card data.</value>
        [SerializeIgnore]
        [XmlSerializeDefault("null")]
        public byte[] CardData { set; get; }

        /// <summary>
        /// Gets or sets the registered time.
        /// </summary>
        /// <value>The registered time.</value>
        public DateTime? RegistrationTime { set; get; }

        /// <summary>
        /// Gets or sets the last visit.
        /// </summary>
        /// <value>The last visit.</value>
        public DateTime? LastVisit { get; set; }

        /// <summary>
        /// Gets or sets the loyalty card id.
        /// </summary>
        /// <value>The loyalty card id.</value>
        [XmlSerializeDefault("0")]
        public int LoyaltyCardId { get; set; }

        /// <summary>
        /// Gets or sets the loyalty plan id.
        /// </summary>
        /// <value>The loyalty plan id.</value>
        [XmlSerializeDefault("0")]
        public int LoyaltyPlanId { get; set; }

        /// <summary>
        /// Gets or sets the first order id.
        /// </summary>
        /// <value>The first order id.</value>
        [XmlSerializeDefault("0")]
        public long FirstOrderId { get; set; }

        /// <summary>
        /// Gets the full name.
        /// </summary>
        /// <value>The full name.</value>
        public string FullName
        {
            // A name part that is null or empty is left out, along with its separator. For
            // example, "Ann" and "Lee" give "Ann Lee", and only "Lee" gives "Lee".
            get
            {
                if (string.IsNullOrEmpty(this.FirstName) && string.IsNullOrEmpty(this.LastName))
                    return string.Empty;

                if (!string.IsNullOrEmpty(this.FirstName) && string.IsNullOrEmpty(this.LastName))
                    return this.FirstName;

                if (!string.IsNullOrEmpty(this.FirstName) && !string.IsNullOrEmpty(this.LastName))
                    return string.Concat(this.FirstName, " ", this.LastName);

                if (string.IsNullOrEmpty(this.FirstName) && !string.IsNullOrEmpty(this.LastName))
                    return this.LastName;

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the full name with the last name first.
        /// </summary>
        /// <value>The full name with the last name first.</value>
        public string FullNameLastFirst
        {
            // "Ann" and "Lee" give "Lee, Ann". With only one part present, that part is returned
            // without a comma.
            get
            {
                if (string.IsNullOrEmpty(this.FirstName) && string.IsNullOrEmpty(this.LastName))
                    return string.Empty;

                if (!string.IsNullOrEmpty(this.FirstName) && string.IsNullOrEmpty(this.LastName))
                    return this.FirstName;

                if (!string.IsNullOrEmpty(this.FirstName) && !string.IsNullOrEmpty(this.LastName))
                    return string.Concat(this.LastName, ", ", this.FirstName);

                if (string.IsNullOrEmpty(this.FirstName) && !string.IsNullOrEmpty(this.LastName))
                    return this.LastName;

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the full address.
        /// </summary>
        /// <value>The full address.</value>
        public string FullAddress
        {
            get
            {
                // This uses the same preferred-then-first choice as PreferredAddress and gives an
                // empty string when there are no addresses.
                if (this.Addresses == null)
                    return string.Empty;

                var address = this.Addresses.FirstOrDefault(a => a.Id == this.PreferredAddressId);

                if (address == null)
                    address = this.Addresses.FirstOrDefault();

                if (address == null)
                    return string.Empty;

                return address.FullAddress;
            }
        }

        /// <summary>
        /// Gets the enabled disabled.
        /// </summary>
        /// <value>The enabled disabled.</value>
        public string EnabledDisabled
        {
            get { return this.IsDisabled ? "Disabled" : "Enabled"; }
        }

        /// <summary>
        /// Gets the phone number of the specified type.
        /// </summary>
        /// <param name="phoneNumberType">Type of the phone number.</param>
        /// <returns>String.</returns>
        private string GetPhoneNumber(PhoneNumberType phoneNumberType)
        {
            if (this.PhoneNumbers == null)
                return string.Empty;

            var result = this.PhoneNumbers.FirstOrDefault(i => i.Id == this.PreferredPhoneNumberId && i.Type == phoneNumberType);

            if (result == null)
                result = this.PhoneNumbers.FirstOrDefault(i => i.Type == phoneNumberType);

            return result != null 
                ? result.FormattedPhoneNumberWithExtension 
                : string.Empty;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is registered.
        /// </summary>
        /// <value><c>true</c> if this instance is registered; otherwise, <c>false</c>.</value>
        public bool IsRegistered
        {
            // Registration depends only on RegistrationTime having a value. The other signup
            // fields do not count.
            get { return this.RegistrationTime.HasValue; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Customer"/> class.
        /// </summary>
        public Customer()
        {
            this.Addresses = new CustomerAddresses();
            this.AttributeValues = new CustomerAttributeValues();
            this.Payments = new CustomerPayments();
            this.PhoneNumbers = new CustomerPhoneNumbers();
            // Signup time is recorded in UTC at construction. Deserialization overwrites it with
            // the stored value.
            this.SignupTime = DateTime.UtcNow;
            this.Status = (CustomerStatus?)DefaultStatus;
        }

        /// <summary>
        /// This returns a copy made by a binary serializer round trip, so later changes to it do
        /// not reach this instance.
        /// </summary>
        public Customer Clone()
        {
            return BinarySerializer.Clone(this);
        }

        /// <summary>
        /// Newtonsoft.Json uses this constructor and matches parameters to JSON properties by name.
        /// Renaming a parameter breaks that match. Unlike the parameterless constructor, it does
        /// not create empty collections, so a collection missing from the JSON stays null.
        /// </summary>
        [JsonConstructor]
        public Customer(
            Guid id,
            string accountNumber,
            CustomerAttributeValues attributeValues,
            string emailAddress,
            bool emailAddressVerified,
            string firstName,
            string lastName,
            Guid passwordKey,
            CustomerAddresses addresses,
            CustomerPayments payments,
            int preferredAddressId,
            CustomerPhoneNumbers phoneNumbers,
            decimal points,
            int preferredPhoneNumberId,
            bool suppressRewards,
            bool isDisabled,
            int visitCount,
            decimal totalSpent,
            bool emailOptIn,
            bool postalOptIn,
            bool textOptIn,
            DateTime? lastEffectiveDate,
            DateTime? birthDate,
            Guid signupLocationId,
            int signupEmployeeId,
            CustomerSource signupSource,
            DateTime signupTime,
            DateTime lastEditTime,
            Guid preferredLocationId,
            CustomerStatus? status,
            Gender gender,
            byte[] password,
            byte[] passwordSalt,
            byte[] cardData,
            DateTime? registrationTime,
            DateTime? lastVisit,
            int loyaltyCardId,
            int loyaltyPlanId,
            long firstOrderId)
        {
            this.Id = id;
            this.AccountNumber = accountNumber;
            this.AttributeValues = attributeValues;
            this.EmailAddress = emailAddress;
            this.EmailAddressVerified = emailAddressVerified;
            this.FirstName = firstName;
            this.LastName = lastName;
            this.PasswordKey = passwordKey;
            this.Addresses = addresses;
            this.Payments = payments;
            this.PreferredAddressId = preferredAddressId;
            this.PhoneNumbers = phoneNumbers;
            this.Points = points;
            this.PreferredPhoneNumberId = preferredPhoneNumberId;
            this.SuppressRewards = suppressRewards;
            this.IsDisabled = isDisabled;
            this.VisitCount = visitCount;
            this.TotalSpent = totalSpent;
            // These setters fill Status flag by flag. Status itself is assigned further down, and
            // that value replaces whatever these three calls set.
            this.EmailOptIn = emailOptIn;
            this.PostalOptIn = postalOptIn;
            this.TextOptIn = textOptIn;
            this.LastEffectiveDate = lastEffectiveDate;
            this.BirthDate = birthDate;
            this.SignupLocationId = signupLocationId;
            this.SignupEmployeeId = signupEmployeeId;
            this.SignupSource = signupSource;
            this.SignupTime = signupTime;
            this.LastEditTime = lastEditTime;
            this.PreferredLocationId = preferredLocationId;
            // This runs after the opt-in setters, so the status argument decides the final consent
            // flags. A null status clears them all.
            this.Status = status;
            this.Gender = gender;
            this.Password = password;
            this.PasswordSalt = passwordSalt;
            this.CardData = cardData;
            this.RegistrationTime = registrationTime;
            this.LastVisit = lastVisit;
            this.LoyaltyCardId = loyaltyCardId;
            this.LoyaltyPlanId = loyaltyPlanId;
            this.FirstOrderId = firstOrderId;
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // This must mirror ISerialize.Write step for step. Any insert, removal or reorder has
            // to be made on both sides together.
            this.Id = reader.ReadGuid();
            this.AccountNumber = reader.ReadStringNull();
            this.AttributeValues = reader.ReadObject<CustomerAttributeValues>();
            this.EmailAddress = reader.ReadStringNull();
            this.EmailAddressVerified = reader.ReadBoolean();
            this.FirstName = reader.ReadStringNull();
            this.LastName = reader.ReadStringNull();
            this.PasswordKey = reader.ReadGuid();
            this.Addresses = reader.ReadObject<CustomerAddresses>();
            this.Payments = reader.ReadObject<CustomerPayments>();
            this.PreferredAddressId = reader.ReadInt32();
            this.PhoneNumbers = reader.ReadObject<CustomerPhoneNumbers>();
            this.PreferredPhoneNumberId = reader.ReadInt32();
            this.IsDisabled = reader.ReadBoolean();
            this.VisitCount = reader.ReadInt32();
            this.TotalSpent = reader.ReadDecimal();
            this.LastEffectiveDate = reader.ReadDateTimeNull();
            this.BirthDate = reader.ReadDateTimeNull();
            this.SignupLocationId = reader.ReadGuid();
            this.SignupEmployeeId = reader.ReadInt32();
            // This reads the single byte written for SignupSource. Its width must match the write
            // side.
            this.SignupSource = (CustomerSource)reader.ReadByte();
            this.SignupTime = reader.ReadDateTime();
            this.LastEditTime = reader.ReadDateTime();
            this.PreferredLocationId = reader.ReadGuid();
            // This reads back the nullable short written for Status. A null short becomes a null
            // Status, not None.
            this.Status = (CustomerStatus?)reader.ReadInt16Null();
            this.Gender = (Gender)reader.ReadSByte();
            this.Points = reader.ReadDecimal();
            this.Password = reader.ReadByteArrayNull();
            this.PasswordSalt = reader.ReadByteArrayNull();
            this.RegistrationTime = reader.ReadDateTimeNull();
            this.LastVisit = reader.ReadDateTimeNull();
            this.LoyaltyCardId = reader.ReadInt32();
            this.LoyaltyPlanId = reader.ReadInt32();
            this.FirstOrderId = reader.ReadInt64();
            this.SuppressRewards = reader.ReadBoolean();
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            // The binary form is positional, with no field names. Write and ISerialize.Read must
            // list the same fields in the same order with the same encodings, or every later field
            // is read from the wrong bytes. SuppressRewards comes last on both sides, so a new
            // field goes after it in both methods.
            writer.WriteGuid(this.Id);
            writer.WriteStringNull(this.AccountNumber);
            writer.WriteObject(this.AttributeValues);
            writer.WriteStringNull(this.EmailAddress);
            writer.WriteBoolean(this.EmailAddressVerified);
            writer.WriteStringNull(this.FirstName);
            writer.WriteStringNull(this.LastName);
            writer.WriteGuid(this.PasswordKey);
            writer.WriteObject(this.Addresses);
            writer.WriteObject(this.Payments);
            writer.WriteInt32(this.PreferredAddressId);
            writer.WriteObject(this.PhoneNumbers);
            writer.WriteInt32(this.PreferredPhoneNumberId);
            writer.WriteBoolean(this.IsDisabled);
            writer.WriteInt32(this.VisitCount);
            writer.WriteDecimal(this.TotalSpent);
            writer.WriteDateTimeNull(this.LastEffectiveDate);
            writer.WriteDateTimeNull(this.BirthDate);
            writer.WriteGuid(this.SignupLocationId);
            writer.WriteInt32(this.SignupEmployeeId);
            // SignupSource takes exactly one byte here, so its enum values must stay within 0 to
            // 255 to survive the cast.
            writer.WriteByte((byte)this.SignupSource);
            writer.WriteDateTime(this.SignupTime);
            writer.WriteDateTime(this.LastEditTime);
            writer.WriteGuid(this.PreferredLocationId);
            // Status is written as a nullable 16-bit value, so null stays distinct from
            // CustomerStatus.None after a round trip. The flag values must fit in a short for the
            // cast to keep them.
            writer.WriteInt16Null(this.Status == null ? (short?)null : (short)this.Status.GetValueOrDefault());
            // Gender is stored as a signed byte, so its values must stay within -128 to 127.
            writer.WriteSByte((sbyte)this.Gender);
            writer.WriteDecimal(this.Points);
            writer.WriteByteArrayNull(this.Password);
            writer.WriteByteArrayNull(this.PasswordSalt);
            writer.WriteDateTimeNull(this.RegistrationTime);
            writer.WriteDateTimeNull(this.LastVisit);
            writer.WriteInt32(this.LoyaltyCardId);
            writer.WriteInt32(this.LoyaltyPlanId);
            writer.WriteInt64(this.FirstOrderId);
            writer.WriteBoolean(this.SuppressRewards);
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            this.Id = reader.ReadGuid("Id", Guid.Empty);
            this.AccountNumber = reader.ReadString("AccountNumber", this.AccountNumber);
            // The outer and item element names here must match the names used in Write, or the
            // items are not found.
            this.AttributeValues = reader.ReadObjectList<CustomerAttributeValues, CustomerAttributeValue>("AttributeValues", "AttributeValue", this.AttributeValues);
            this.EmailAddress = reader.ReadString("EmailAddress", this.EmailAddress);
            this.EmailAddressVerified = reader.ReadBoolean("EmailAddressVerified", false);
            this.FirstName = reader.ReadString("FirstName", this.FirstName);
            this.LastName = reader.ReadString("LastName", this.LastName);
            this.PasswordKey = reader.ReadGuid("PasswordKey", Guid.Empty);
            // "Addresse" is the item element name used on both sides. Changing it in one place
            // only stops saved addresses from loading.
            this.Addresses = reader.ReadObjectList<CustomerAddresses, CustomerAddress>("Addresses", "Addresse", this.Addresses);
            this.Payments = reader.ReadObjectList<CustomerPayments, CustomerPayment>("Payments", "Payment", this.Payments);
            this.PreferredAddressId = reader.ReadInt32("PreferredAddressId", 0);
            this.PhoneNumbers = reader.ReadObjectList<CustomerPhoneNumbers, CustomerPhoneNumber>("PhoneNumbers", "PhoneNumber", this.PhoneNumbers);
            this.PreferredPhoneNumberId = reader.ReadInt32("PreferredPhoneNumberId", 0);
            this.IsDisabled = reader.ReadBoolean("IsDisabled", false);
            this.VisitCount = reader.ReadInt32("VisitCount", 0);
            this.TotalSpent = reader.ReadDecimal("TotalSpent", 0m);
            this.LastEffectiveDate = reader.ReadDateTimeNull("LastEffectiveDate", this.LastEffectiveDate);
            this.BirthDate = reader.ReadDateTimeNull("BirthDate", this.BirthDate);
            this.SignupLocationId = reader.ReadGuid("SignupLocationId", Guid.Empty);
            this.SignupEmployeeId = reader.ReadInt32("SignupEmployeeId", 0);
            this.SignupSource = reader.ReadEnum<CustomerSource>("SignupSource", this.SignupSource);
            this.SignupTime = reader.ReadDateTime("SignupTime", this.SignupTime);
            this.LastEditTime = reader.ReadDateTime("LastEditTime", this.LastEditTime);
            this.PreferredLocationId = reader.ReadGuid("PreferredLocationId", Guid.Empty);
            // A missing Status element loads as DefaultStatus, which is null. This is the same
            // value Write treats as the default.
            this.Status = reader.ReadEnumNull<CustomerStatus>("Status", (CustomerStatus?)DefaultStatus);
            this.Gender = reader.ReadEnum<Gender>("Gender", Gender.None);
            this.Points = reader.ReadDecimal("Points", 0m);
            // A missing byte array element loads as null, matching the null default Write passes.
            this.Password = reader.ReadByteArray("Password", null);
            this.PasswordSalt = reader.ReadByteArray("PasswordSalt", null);
            this.CardData = reader.ReadByteArray("CardData", null);
            this.RegistrationTime = reader.ReadDateTimeNull("RegistrationTime", this.RegistrationTime);
            this.LastVisit = reader.ReadDateTimeNull("LastVisit", this.LastVisit);
            this.LoyaltyCardId = reader.ReadInt32("LoyaltyCardId", 0);
            this.LoyaltyPlanId = reader.ReadInt32("LoyaltyPlanId", 0);
            this.FirstOrderId = reader.ReadInt64("FirstOrderId", 0);
            this.SuppressRewards = reader.ReadBoolean("SuppressRewards", this.SuppressRewards);
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteGuid("Id", this.Id, Guid.Empty);
            writer.WriteString("AccountNumber", this.AccountNumber);
            writer.WriteObjectList("AttributeValues", "AttributeValue", this.AttributeValues);
            writer.WriteString("EmailAddress", this.EmailAddress);
            writer.WriteBoolean("EmailAddressVerified", this.EmailAddressVerified, false);
            writer.WriteString("FirstName", this.FirstName);
            writer.WriteString("LastName", this.LastName);
            writer.WriteGuid("PasswordKey", this.PasswordKey, Guid.Empty);
            writer.WriteObjectList("Addresses", "Addresse", this.Addresses);
            writer.WriteObjectList("Payments", "Payment", this.Payments);
            writer.WriteInt32("PreferredAddressId", this.PreferredAddressId, 0);
            writer.WriteObjectList("PhoneNumbers", "PhoneNumber", this.PhoneNumbers);
            writer.WriteInt32("PreferredPhoneNumberId", this.PreferredPhoneNumberId, 0);
            writer.WriteBoolean("IsDisabled", this.IsDisabled, false);
            writer.WriteInt32("VisitCount", this.VisitCount, 0);
            writer.WriteDecimal("TotalSpent", this.TotalSpent, 0);
            writer.WriteDateTimeNull("LastEffectiveDate", this.LastEffectiveDate);
            writer.WriteDateTimeNull("BirthDate", this.BirthDate);
            writer.WriteGuid("SignupLocationId", this.SignupLocationId, Guid.Empty);
            writer.WriteInt32("SignupEmployeeId", this.SignupEmployeeId, 0);
            writer.WriteEnum<CustomerSource>("SignupSource", this.SignupSource);
            writer.WriteDateTime("SignupTime", this.SignupTime);
            writer.WriteDateTime("LastEditTime", this.LastEditTime);
            writer.WriteGuid("PreferredLocationId", this.PreferredLocationId, Guid.Empty);
            // Status is compared against DefaultStatus (null). Only a null Status falls back to
            // the default, and CustomerStatus.None is a real value distinct from it.
            writer.WriteEnumNull<CustomerStatus>("Status", this.Status, (CustomerStatus?)DefaultStatus);
            writer.WriteEnum("Gender", this.Gender, Gender.None);
            writer.WriteDecimal("Points", this.Points, 0);
            writer.WriteByteArray("Password", this.Password, null);
            writer.WriteByteArray("PasswordSalt", this.PasswordSalt, null);
            writer.WriteByteArray("CardData", this.CardData, null);
            writer.WriteDateTimeNull("RegistrationTime", this.RegistrationTime);
            writer.WriteDateTimeNull("LastVisit", this.LastVisit);
            writer.WriteInt32("LoyaltyCardId", this.LoyaltyCardId, 0);
            writer.WriteInt32("LoyaltyPlanId", this.LoyaltyPlanId, 0);
            writer.WriteInt64("FirstOrderId", this.FirstOrderId, 0);
            // The write uses false as the default, while the read falls back to the current value.
            // On a newly constructed instance that value is also false.
            writer.WriteBoolean("SuppressRewards", this.SuppressRewards, false);
        }
    }
}
