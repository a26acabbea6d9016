/*
 * Holds data-only message classes nested inside JADSQC: requests and responses for quick credit,
 * prescreen, prescreen acceptance, instant credit, account lookup, offer and recycle exchanges,
 * plus the shared parts they nest, such as names, addresses, demographics, phone numbers, rewards,
 * certificates and virtual cards. The members are private fields paired with properties that only
 * read and store those fields, with no checks or conversion. Data moves by composition: a request
 * holds applicant, buyer, indicator and license objects, and a response holds summary, status,
 * group and rewards objects. Each nested reference is null until a caller assigns it. Fields with
 * the same name change type from class to class, for example storeNumber (long or int), logo (int,
 * long or string) and returnCode (string, int or long), so a value copied between classes needs an
 * explicit conversion. No call order is required, since objects are filled purely by property
 * assignment.
 */
namespace SELVARA.Console
{
    using System;

    /// <summary>
    /// Acts only as an enclosing scope: it declares no fields or methods of its own. From outside,
    /// each message class is referred to as JADSQC.Name, while the nested classes refer to one
    /// another by their short names.
    /// </summary>
    public class JADSQC
    {
        /// <summary>
        /// Quick credit request. Compared with the prescreen and instant credit requests, it keeps
        /// purchaseAmount as a non-nullable float, storeNumber as a long, and logo as an int, and
        /// it adds a deviceId string. Its applicant is a QuickCreditPrimaryApplicantType, whose
        /// address carries just a house number and a zip code.
        /// </summary>
        public class QuickCreditRequestType
        {
            /// <summary>
            /// The explicit 0 is the same value a float field gets by default, so an unset request
            /// carries 0 and not an absent value. Code reading purchaseAmount therefore cannot tell
            /// "no amount given" from "zero". PrescreenRequestType avoids this with a
            /// Nullable&lt;int&gt; that starts as null.
            /// </summary>
            private float purchaseAmountField = 0;
            
            private string applicationSubTypeField;
            
            /// <summary>
            /// Optional additional-buyer block, null until assigned. AuthBuyerType itself nests a
            /// Nametype and an AuthBuyerDemographicsType that are also null by default. A path such
            /// as authBuyer.name.firstName therefore needs a null check at each step before it is
            /// read.
            /// </summary>
            private AuthBuyerType authBuyerField;
            
            private string cardTypeField;
            
            private string clerkIdField;
            
            /// <summary>
            /// Opaque text that these classes only carry. Nearly every request and response class
            /// declares its own correlationData. Nothing here copies the value from a request into
            /// its response, so any pairing of the two is up to the calling code.
            /// </summary>
            private string correlationDataField;
            
            private string customerMemberIdField;
            
            private string customerPersonIdField;
            
            private string departmentIdField;
            
            /// <summary>
            /// The deviceId here and DriverLicenseType.deviceId are separate fields. Setting one
            /// does not fill the other; a caller that wants both must assign both.
            /// </summary>
            private string deviceIdField;
            
            private string emailField;
            
            /// <summary>
            /// IndicatorsType wraps a single customerFacingInd string. While this reference is null
            /// there is no indicator at all, which is not the same as an indicator object holding a
            /// null or empty string.
            /// </summary>
            private IndicatorsType indicatorsField;
            
            /// <summary>
            /// logo is an int here, in InstantCreditRequestType and in AccountSummary. It is a
            /// string in PrescreenAcceptanceRequesttype and AccountSummaryType, and a long in the
            /// two response group types. Moving a logo between these classes therefore needs a
            /// parse or a cast. As an int, an unset logo reads as 0.
            /// </summary>
            private int logoField;
            
            private string posTypeField;
            
            /// <summary>
            /// QuickCreditPrimaryApplicantType and PrimaryApplicantType are separate classes with
            /// no shared base. An applicant built for the prescreen or instant credit requests
            /// cannot be assigned here; its name, demographics and phone objects can be reused, but
            /// the address must be rebuilt as a QuickCreditAddressType.
            /// </summary>
            private QuickCreditPrimaryApplicantType primaryApplicantField;
            
            private string recordTypeField;
            
            private string referralCodeField;
            
            /// <summary>
            /// storeNumber is a long here and in InstantCreditRequestType, but an int in the other
            /// requests and responses. Casting a large value down wraps in an unchecked context.
            /// For example, (int)2147483648L becomes -2147483648, so copy with checked conversion
            /// when moving store numbers into the int-typed classes.
            /// </summary>
            private long storeNumberField;
            
            public long storeNumber
            {
                get
                {
                    return this.storeNumberField;
                }
                set
                {
                    this.storeNumberField = value;
                }
            }
            
            public string referralCode
            {
                get
                {
                    return this.referralCodeField;
                }
                set
                {
                    this.referralCodeField = value;
                }
            }
            
            public string recordType
            {
                get
                {
                    return this.recordTypeField;
                }
                set
                {
                    this.recordTypeField = value;
                }
            }
            
            /// <summary>
            /// A float keeps about seven significant digits. An amount of 123456.78 is therefore
            /// stored as 123456.78125, and sums of many amounts can drift by fractions of a cent.
            /// Round or convert to decimal before any comparison that must be exact.
            /// </summary>
            public float purchaseAmount
            {
                get
                {
                    return this.purchaseAmountField;
                }
                set
                {
                    this.purchaseAmountField = value;
                }
            }
            
            public QuickCreditPrimaryApplicantType primaryApplicant
            {
                get
                {
                    return this.primaryApplicantField;
                }
                set
                {
                    this.primaryApplicantField = value;
                }
            }
            
            public string posType
            {
                get
                {
                    return this.posTypeField;
                }
                set
                {
                    this.posTypeField = value;
                }
            }
            
            public int logo
            {
                get
                {
                    return this.logoField;
                }
                set
                {
                    this.logoField = value;
                }
            }
            
            public IndicatorsType indicators
            {
                get
                {
                    return this.indicatorsField;
                }
                set
                {
                    this.indicatorsField = value;
                }
            }
            
            public string email
            {
                get
                {
                    return this.emailField;
                }
                set
                {
                    this.emailField = value;
                }
            }
            
            public string deviceId
            {
                get
                {
                    return this.deviceIdField;
                }
                set
                {
                    this.deviceIdField = value;
                }
            }
            
            public string departmentId
            {
                get
                {
                    return this.departmentIdField;
                }
                set
                {
                    this.departmentIdField = value;
                }
            }
            
            public string customerPersonId
            {
                get
                {
                    return this.customerPersonIdField;
                }
                set
                {
                    this.customerPersonIdField = value;
                }
            }
            
            public string customerMemberId
            {
                get
                {
                    return this.customerMemberIdField;
                }
                set
                {
                    this.customerMemberIdField = value;
                }
            }
            
            public string correlationData
            {
                get
                {
                    return this.correlationDataField;
                }
                set
                {
                    this.correlationDataField = value;
                }
            }
            
            public string clerkId
            {
                get
                {
                    return this.clerkIdField;
                }
                set
                {
                    this.clerkIdField = value;
                }
            }
            
            public string applicationSubType
            {
                get
                {
                    return this.applicationSubTypeField;
                }
                set
                {
                    this.applicationSubTypeField = value;
                }
            }
            
            public string cardType
            {
                get
                {
                    return this.cardTypeField;
                }
                set
                {
                    this.cardTypeField = value;
                }
            }
            
            public AuthBuyerType authBuyer
            {
                get
                {
                    return this.authBuyerField;
                }
                set
                {
                    this.authBuyerField = value;
                }
            }
        }

        /// <summary>
        /// Quick credit result. The status fields are returnCode (string), errorCode (int) and
        /// errorMessage, and they sit beside the quickCredit group that holds account and term
        /// details. returnCode is an int in the account lookup responses and a long in
        /// RecycleResponsetype, so code that inspects return codes across message kinds must handle
        /// each type separately.
        /// </summary>
        public class QuickCreditResponseType
        {
            
            private string cardTypeField;
            
            private string correlationDataField;
            
            private string customerMemberIdField;
            
            private string customerPersonIdField;
            
            /// <summary>
            /// As an int, errorCode reads 0 when no value was set. Nothing in this class decides
            /// whether 0 means success, so callers cannot use it alone to tell an unset code from a
            /// reported 0.
            /// </summary>
            private int errorCodeField;
            
            private string errorMessageField;
            
            private string returnCodeField;
            
            private int divisionNumberField;
            
            /// <summary>
            /// Stays null when the response carries no quick credit group. Any code that reads
            /// account numbers or terms must test quickCredit for null first.
            /// </summary>
            private QuickCreditRespGroupType quickCreditField;
            
            public QuickCreditRespGroupType quickCredit
            {
                get
                {
                    return this.quickCreditField;
                }
                set
                {
                    this.quickCreditField = value;
                }
            }
            
            public int divisionNumber
            {
                get
                {
                    return this.divisionNumberField;
                }
                set
                {
                    this.divisionNumberField = value;
                }
            }
            
            public string returnCode
            {
                get
                {
                    return this.returnCodeField;
                }
                set
                {
                    this.returnCodeField = value;
                }
            }
            
            public string errorMessage
            {
                get
                {
                    return this.errorMessageField;
                }
                set
                {
                    this.errorMessageField = value;
                }
            }
            
            public int errorCode
            {
                get
                {
                    return this.errorCodeField;
                }
                set
                {
                    this.errorCodeField = value;
                }
            }
            
            public string customerPersonId
            {
                get
                {
                    return this.customerPersonIdField;
                }
                set
                {
                    this.customerPersonIdField = value;
                }
            }
            
            public string customerMemberId
            {
                get
                {
                    return this.customerMemberIdField;
                }
                set
                {
                    this.customerMemberIdField = value;
                }
            }
            
            public string correlationData
            {
                get
                {
                    return this.correlationDataField;
                }
                set
                {
                    this.correlationDataField = value;
                }
            }
            
            public string cardType
            {
                get
                {
                    return this.cardTypeField;
                }
                set
                {
                    this.cardTypeField = value;
                }
            }
        }

        /// <summary>
        /// Account and terms group inside QuickCreditResponseType. ApplicationStatusType carries
        /// accountNumber, accountId, applicationId, apr and creditLimit with these same types. This
        /// class adds address, name, creditTermNumber and creditTermType on top of them.
        /// </summary>
        public class QuickCreditRespGroupType
        {
            
            /// <summary>
            /// As longs, accountNumber and accountId default to 0 rather than null. A group whose
            /// numbers were never filled therefore reads as account 0, so check for the whole
            /// quickCredit group, not for a null number.
            /// </summary>
            private long accountNumberField;
            
            private long accountIdField;
            
            private AddressType addressField;
            
            private string applicationIdField;
            
            /// <summary>
            /// apr is kept as text, so a value such as "19.99" passes through exactly as received
            /// and is never rounded into a float. Arithmetic on it needs a parse, for example
            /// decimal.Parse("19.99") gives 19.99m. A non-numeric string makes that parse throw
            /// FormatException.
            /// </summary>
            private string aprField;
            
            /// <summary>
            /// creditLimit is a long here but an int in AccountSummary. Copying a value above
            /// 2147483647 from here into AccountSummary would overflow, so use checked conversion
            /// when moving limits between the two.
            /// </summary>
            private long creditLimitField;
            
            /// <summary>
            /// creditTermNumber is an int here, a long in OlpsGrpType and the two response group
            /// types, and a string in AccountSummaryType. A term copied between them needs a cast
            /// or a parse, for example int.Parse("12") gives 12.
            /// </summary>
            private int creditTermNumberField;
            
            private string creditTermTypeField;
            
            private Nametype nameField;
            
            public Nametype name
            {
                get
                {
                    return this.nameField;
                }
                set
                {
                    this.nameField = value;
                }
            }
            
            public string creditTermType
            {
                get
                {
                    return this.creditTermTypeField;
                }
                set
                {
                    this.creditTermTypeField = value;
                }
            }
            
            public int creditTermNumber
            {
                get
                {
                    return this.creditTermNumberField;
                }
                set
                {
                    this.creditTermNumberField = value;
                }
            }
            
            public long creditLimit
            {
                get
                {
                    return this.creditLimitField;
                }
                set
                {
                    this.creditLimitField = value;
                }
            }
            
            public string apr
            {
                get
                {
                    return this.aprField;
                }
                set
                {
                    this.aprField = value;
                }
            }
            
            public string applicationId
            {
                get
                {
                    return this.applicationIdField;
                }
                set
                {
                    this.applicationIdField = value;
                }
            }
            
            public AddressType address
            {
                get
                {
                    return this.addressField;
                }
                set
                {
                    this.addressField = value;
                }
            }
            
            public long accountId
            {
                get
                {
                    return this.accountIdField;
                }
                set
                {
                    this.accountIdField = value;
                }
            }
            
            public long accountNumber
            {
                get
                {
                    return this.accountNumberField;
                }
                set
                {
                    this.accountNumberField = value;
                }
            }
        }

        /// <summary>
        /// Prescreen request. Unlike QuickCreditRequestType, it has no email, logo, indicators,
        /// authBuyer, departmentId, deviceId or referralCode. Its storeNumber is an int, its
        /// purchaseAmount is a nullable int, and its applicant is the full PrimaryApplicantType
        /// with a multi-part address.
        /// </summary>
        public class PrescreenRequestType
        {
            
            private string applicationSubTypeField;
            
            private string cardTypeField;
            
            private string clerkIdField;
            
            private string correlationDataField;
            
            private string customerMemberIdField;
            
            private string customerPersonIdField;
            
            private string posTypeField;
            
            /// <summary>
            /// PrimaryApplicantType nests a name, a PrimaryApplicantAddressType, demographics and
            /// phone numbers. Each of these is null until assigned, so one applicant object can be
            /// filled partly, and readers must test each part before reading it.
            /// </summary>
            private PrimaryApplicantType primaryApplicantField;
            
            private string recordTypeField;
            
            /// <summary>
            /// An int storeNumber tops out at 2147483647. The value is copied unchanged into or
            /// from the long storeNumber of QuickCreditRequestType and InstantCreditRequestType
            /// only through an explicit cast.
            /// </summary>
            private int storeNumberField;
            
            public int storeNumber
            {
                get
                {
                    return this.storeNumberField;
                }
                set
                {
                    this.storeNumberField = value;
                }
            }
            
            public string recordType
            {
                get
                {
                    return this.recordTypeField;
                }
                set
                {
                    this.recordTypeField = value;
                }
            }
            
            /// <summary>
            /// default(Nullable&lt;int&gt;) is null, which is the same as leaving the initializer
            /// off, so HasValue stays false until an amount is assigned. An assigned 0 can then be
            /// told apart from "not set". Only whole units fit: (int)49.99m truncates to 49.
            /// </summary>
            private Nullable<int> purchaseAmountField = default(Nullable<int>);
            
            public Nullable<int> purchaseAmount
            {
                get
                {
                    return this.purchaseAmountField;
                }
                set
                {
                    this.purchaseAmountField = value;
                }
            }
            
            public PrimaryApplicantType primaryApplicant
            {
                get
                {
                    return this.primaryApplicantField;
                }
                set
                {
                    this.primaryApplicantField = value;
                }
            }
            
            public string posType
            {
                get
                {
                    return this.posTypeField;
                }
                set
                {
                    this.posTypeField = value;
                }
            }
            
            public string customerPersonId
            {
                get
                {
                    return this.customerPersonIdField;
                }
                set
                {
                    this.customerPersonIdField = value;
                }
            }
            
            public string customerMemberId
            {
                get
                {
                    return this.customerMemberIdField;
                }
                set
                {
                    this.customerMemberIdField = value;
                }
            }
            
            public string correlationData
            {
                get
                {
                    return this.correlationDataField;
                }
                set
                {
                    this.correlationDataField = value;
                }
            }
            
            public string clerkId
            {
                get
                {
                    return this.clerkIdField;
                }
                set
                {
                    this.clerkIdField = value;
                }
            }
            
            public string cardType
            {
                get
                {
                    return this.cardTypeField;
                }
                set
                {
                    this.cardTypeField = value;
                }
            }
            
            public string applicationSubType
            {
                get
                {
                    return this.applicationSubTypeField;
                }
                set
                {
                    this.applicationSubTypeField = value;
                }
            }
        }

        /// <summary>
        /// Prescreen result. It holds the status fields, two OlpsGrpType groups of the same shape
        /// named olps and prescreen, and one AccountSummary. The two groups are independent
        /// references and each is null until set. If the same object is assigned to both, a later
        /// change through either property shows in both.
        /// </summary>
        public class PrescreenResponseType
        {
            
            private string correlationDataField;
            
            private string customerPersonIdField;
            
            private string returnCodeField;
            
            /// <summary>
            /// errorCode is an int while returnCode beside it is a string. The two are set
            /// independently, so a response can carry a return code with errorCode left at its
            /// default of 0.
            /// </summary>
            private int errorCodeField;
            
            private string errorMessageField;
            
            private string cardTypeField;
            
            /// <summary>
            /// olps and prescreen both use OlpsGrpType, whose prescreenId is a plain long. Because
            /// of that it reads 0 when unset, unlike the nullable prescreenId of the acceptance and
            /// offer requests.
            /// </summary>
            private OlpsGrpType olpsField;
            
            private OlpsGrpType prescreenField;
            
            /// <summary>
            /// A single AccountSummary, unlike the arrays and lists in the account lookup
            /// responses. A prescreen response therefore reports at most one account summary.
            /// </summary>
            private AccountSummary accountSummaryField;
            
            public AccountSummary accountSummary
            {
                get
                {
                    return this.accountSummaryField;
                }
                set
                {
                    this.accountSummaryField = value;
                }
            }
            
            public OlpsGrpType olps
            {
                get
                {
                    return this.olpsField;
                }
                set
                {
                    this.olpsField = value;
                }
            }
            
            public OlpsGrpType prescreen
            {
                get
                {
                    return this.prescreenField;
                }
                set
                {
                    this.prescreenField = value;
                }
            }
            
            public string cardType
            {
                get
                {
                    return this.cardTypeField;
                }
                set
                {
                    this.cardTypeField = value;
                }
            }
            
            public string errorMessage
            {
                get
                {
                    return this.errorMessageField;
                }
                set
                {
                    this.errorMessageField = value;
                }
            }
            
            public int errorCode
            {
                get
                {
                    return this.errorCodeField;
                }
                set
                {
                    this.errorCodeField = value;
                }
            }
            
            public string returnCode
            {
                get
                {
                    return this.returnCodeField;
                }
                set
                {
                    this.returnCodeField = value;
                }
            }
            
            public string customerPersonId
            {
                get
                {
                    return this.customerPersonIdField;
                }
                set
                {
                    this.customerPersonIdField = value;
                }
            }
            
            public string correlationData
            {
                get
                {
                    return this.correlationDataField;
                }
                set
                {
                    this.correlationDataField = value;
                }
            }
        }

        /// <summary>
        /// Result of accepting a prescreen. It has the same status field types as
        /// QuickCreditResponseType (returnCode string, errorCode int) but no divisionNumber. The
        /// acceptance group carries the new account's terms, and accountSummary carries the
        /// summary.
        /// </summary>
        public class PrescreenAcceptanceResponsetype
        {
            
            private string cardTypeField;
            
            private string correlationDataField;
            
            private string customerMemberIdField;
            
            private string customerPersonIdField;
            
            private int errorCodeField;
            
            private string errorMessageField;
            
            private string returnCodeField;
            
            /// <summary>
            /// RespprescreenAcceptanceGrpType keeps prescreenId as a string, whereas the requests
            /// use Nullable&lt;long&gt;. Matching an acceptance back to its request therefore needs
            /// a parse, for example long.Parse("123") gives 123L.
            /// </summary>
            private RespprescreenAcceptanceGrpType prescreenAcceptanceField;
            
            private AccountSummary accountSummaryField;
            
            public AccountSummary accountSummary
            {
                get
                {
                    return this.accountSummaryField;
                }
                set
                {
                    this.accountSummaryField = value;
                }
            }
            
            public RespprescreenAcceptanceGrpType prescreenAcceptance
            {
                get
                {
                    return this.prescreenAcceptanceField;
                }
                set
                {
                    this.prescreenAcceptanceField = value;
                }
            }
            
            public string returnCode
            {
                get
                {
                    return this.returnCodeField;
                }
                set
                {
                    this.returnCodeField = value;
                }
            }
            
            public string errorMessage
            {
                get
                {
                    return this.errorMessageField;
                }
                set
                {
                    this.errorMessageField = value;
                }
            }
            
            public int errorCode
            {
                get
                {
                    return this.errorCodeField;
                }
                set
                {
                    this.errorCodeField = value;
                }
            }
            
            public string customerPersonId
            {
                get
                {
                    return this.customerPersonIdField;
                }
                set
                {
                    this.customerPersonIdField = value;
                }
            }
            
            public string customerMemberId
            {
                get
                {
                    return this.customerMemberIdField;
                }
                set
                {
                    this.customerMemberIdField = value;
                }
            }
            
            public string correlationData
            {
                get
                {
                    return this.correlationDataField;
                }
                set
                {
                    this.correlationDataField = value;
                }
            }
            
            public string cardType
            {
                get
                {
                    return this.cardTypeField;
                }
                set
                {
                    this.cardTypeField = value;
                }
            }
        }

        /// <summary>
        /// Request to accept a prescreen. It links to an earlier prescreen through prescreenId and
        /// uses PrimaryApplicantType. It keeps logo as a string, storeNumber as an int and
        /// purchaseAmount as an int?, and unlike QuickCreditRequestType it has no deviceId.
        /// </summary>
        public class PrescreenAcceptanceRequesttype
        {
            
            private string applicationSubTypeField;
            
            private AuthBuyerType authBuyerField;
            
            private string cardTypeField;
            
            private string clerkIdField;
            
            private string correlationDataField;
            
            private string customerMemberIdField;
            
            private string customerPersonIdField;
            
            private string departmentIdField;
            
            /// <summary>
            /// Backs the property named email. Code that works by property name sees email, while
            /// reflection over fields sees emailAddressField, so a rename must keep the two in
            /// step.
            /// </summary>
            private string emailAddressField;
            
            private IndicatorsType indicatorsField;
            
            /// <summary>
            /// Held as text here but as an int in the other request classes. Converting uses a
            /// parse: int.Parse("12") gives 12, while a non-numeric or empty string throws, so test
            /// with int.TryParse when the value may be blank.
            /// </summary>
            private string logoField;
            
            /// <summary>
            /// This field is spelled posTypefield, with a lower-case f, and it backs posType. A
            /// search-and-replace that assumes the posTypeField spelling used by the sibling
            /// classes will miss it.
            /// </summary>
            private string posTypefield;
            
            /// <summary>
            /// Nullable, so a request can exist before the prescreen id is known, with null meaning
            /// none given. OlpsGrpType.prescreenId is a long and converts implicitly.
            /// RespprescreenAcceptanceGrpType.prescreenId is a string and must be parsed first.
            /// </summary>
            private Nullable<long> prescreenIdField;
            
            private PrimaryApplicantType primaryApplicantField;
            
            private string recordTypeField;
            
            private string referralCodeField;
            
            private int storeNumberField;
            
            public int storeNumber
            {
                get
                {
                    return this.storeNumberField;
                }
                set
                {
                    this.storeNumberField = value;
                }
            }
            
            public string referralCode
            {
                get
                {
                    return this.referralCodeField;
                }
                set
                {
                    this.referralCodeField = value;
                }
            }
            
            public string recordType
            {
                get
                {
                    return this.recordTypeField;
                }
                set
                {
                    this.recordTypeField = value;
                }
            }
            
            /// <summary>
            /// Starts as null like the prescreen request's amount, so an accepted offer can be sent
            /// without a purchase. Any fractional amount must be converted to a whole int before
            /// assignment.
            /// </summary>
            private Nullable<int> purchaseAmountField = default(Nullable<int>);
            
            public Nullable<int> purchaseAmount
            {
                get
                {
                    return this.purchaseAmountField;
                }
                set
                {
                    this.purchaseAmountField = value;
                }
            }
            
            public Nullable<long> prescreenId
            {
                get
                {
                    return this.prescreenIdField;
                }
                set
                {
                    this.prescreenIdField = value;
                }
            }
            
            public string posType
            {
                get
                {
                    return this.posTypefield;
                }
                set
                {
                    this.posTypefield = value;
                }
            }
            
            public string email
            {
                get
                {
                    return this.emailAddressField;
                }
                set
                {
                    this.emailAddressField = value;
                }
            }
            
            public string correlationData
            {
                get
                {
                    return this.correlationDataField;
                }
                set
                {
                    this.correlationDataField = value;
                }
            }
            
            public IndicatorsType indicators
            {
                get
                {
                    return this.indicatorsField;
                }
                set
                {
                    this.indicatorsField = value;
                }
            }
            
            public PrimaryApplicantType primaryApplicant
            {
                get
                {
                    return this.primaryApplicantField;
                }
                set
                {
                    this.primaryApplicantField = value;
                }
            }
            
            public string logo
            {
                get
                {
                    return this.logoField;
                }
                set
                {
                    this.logoField = value;
                }
            }
            
            public string departmentId
            {
                get
                {
                    return this.departmentIdField;
                }
                set
                {
                    this.departmentIdField = value;
                }
            }
            
            public string customerPersonId
            {
                get
                {
                    return this.customerPersonIdField;
                }
                set
                {
                    this.customerPersonIdField = value;
                }
            }
            
            public string customerMemberId
            {
                get
                {
                    return this.customerMemberIdField;
                }
                set
                {
                    this.customerMemberIdField = value;
                }
            }
            
            public string clerkId
            {
                get
                {
                    return this.clerkIdField;
                }
                set
                {
                    this.clerkIdField = value;
                }
            }
            
            public string cardType
            {
                get
                {
                    return this.cardTypeField;
                }
                set
                {
                    this.cardTypeField = value;
                }
            }
            
            public string applicationSubType
            {
                get
                {
                    return this.applicationSubTypeField;
                }
                set
                {
                    this.applicationSubTypeField = value;
                }
            }
            
            public AuthBuyerType authBuyer
            {
                get
                {
                    return this.authBuyerField;
                }
                set
                {
                    this.authBuyerField = value;
                }
            }
        }

        /// <summary>
        /// One certificate entry inside AccLookupResp_CertificateType.certificateBlock. All nine of
        /// its fields are strings, the dates and the reward amount included. Sorting by date or
        /// summing amounts needs parsing first, and a missing value reads as null rather than 0.
        /// </summary>
        public class AccLookupResp_CertificateBlockType
        {
            
            private string certificateNumberField;
            
            /// <summary>
            /// Dates here are text in whatever layout they arrive in. Ordinal string comparison
            /// orders them correctly only when every value shares a fixed-width, year-first layout;
            /// otherwise, parse them before comparing.
            /// </summary>
            private string fulfilDateField;
            
            private string expireDateField;
            
            /// <summary>
            /// Amount as text. For example, decimal.Parse("5.00") gives 5.00m for totals. An empty
            /// or null value must be skipped, or Parse throws.
            /// </summary>
            private string rewardAmountField;
            
            /// <summary>
            /// redeemIndicator and barcodeIndicator are free strings. This class applies no fixed
            /// set of allowed values, so comparisons should match the exact text the sender uses.
            /// </summary>
            private string redeemIndicatorField;
            
            private string redeemDateField;
            
            private string barcodeIndicatorField;
            
            private string pinCodeField;
            
            private string startDateField;
            
            public string startDate
            {
                get
                {
                    return this.startDateField;
                }
                set
                {
                    this.startDateField = value;
                }
            }
            
            public string pinCode
            {
                get
                {
                    return this.pinCodeField;
                }
                set
                {
                    this.pinCodeField = value;
                }
            }
            
            public string barcodeIndicator
            {
                get
                {
                    return this.barcodeIndicatorField;
                }
                set
                {
                    this.barcodeIndicatorField = value;
                }
            }
            
            public string redeemDate
            {
                get
                {
                    return this.redeemDateField;
                }
                set
                {
                    this.redeemDateField = value;
                }
            }
            
            public string redeemIndicator
            {
                get
                {
                    return this.redeemIndicatorField;
                }
                set
                {
                    this.redeemIndicatorField = value;
                }
            }
            
            public string rewardAmount
            {
                get
                {
                    return this.rewardAmountField;
                }
                set
                {
                    this.rewardAmountField = value;
                }
            }
            
            public string expireDate
            {
                get
                {
                    return this.expireDateField;
                }
                set
                {
                    this.expireDateField = value;
                }
            }
            
            public string fulfilDate
            {
                get
                {
                    return this.fulfilDateField;
                }
                set
                {
                    this.fulfilDateField = value;
                }
            }
            
            public string certificateNumber
            {
                get
                {
                    return this.certificateNumberField;
                }
                set
                {
                    this.certificateNumberField = value;
                }
            }
        }

        /// <summary>
        /// Certificates and loyalty level from an account lookup.
        /// </summary>
        public class AccLookupResp_CertificateType
        {
            /// <summary>
            /// Both the level number and the transaction count are strings here, while
            /// CurrentLoyaltyRewardsType.levelNumber is an int. Comparing levels across the two
            /// needs int.Parse on this side.
            /// </summary>
            private string currentLevelNameField;
            
            private string currentLevelNumberField;
            
            private string transactionCountField;
            
            /// <summary>
            /// The array stays null until assigned, which is different from an empty array of
            /// length 0. A loop over certificateBlock must test for null before reading Length.
            /// </summary>
            private AccLookupResp_CertificateBlockType[] certificateBlockField;
            
            public AccLookupResp_CertificateBlockType[] certificateBlock
            {
                get
                {
                    return this.certificateBlockField;
                }
                set
                {
                    this.certificateBlockField = value;
                }
            }
            
            public string transactionCount
            {
                get
                {
                    return this.transactionCountField;
                }
                set
                {
                    this.transactionCountField = value;
                }
            }
            
            public string currentLevelNumber
            {
                get
                {
                    return this.currentLevelNumberField;
                }
                set
                {
                    this.currentLevelNumberField = value;
                }
            }
            
            public string currentLevelName
            {
                get
                {
                    return this.currentLevelNameField;
                }
                set
                {
                    this.currentLevelNameField = value;
                }
            }
        }

        /// <summary>
        /// Additional-buyer entry in AccountSummaryType.authBuyers. The name is held as two plain
        /// strings rather than a Nametype, so it has no middle initial. The account ids and
        /// changedDate are longs that read 0 when unset.
        /// </summary>
        public class AccLookupResp_AuthBuyerType
        {
            
            private string firstNameField;
            
            private string lastNameField;
            
            /// <summary>
            /// A date held as a long number. No format is applied here, and an unset value reads 0,
            /// so a zero changedDate cannot be told apart from a missing one.
            /// </summary>
            private long changedDateField;
            
            private long accountIdField;
            
            private long accountNumberField;
            
            public long accountNumber
            {
                get
                {
                    return this.accountNumberField;
                }
                set
                {
                    this.accountNumberField = value;
                }
            }
            
            public long accountId
            {
                get
                {
                    return this.accountIdField;
                }
                set
                {
                    this.accountIdField = value;
                }
            }
            
            public long changedDate
            {
                get
                {
                    return this.changedDateField;
                }
                set
                {
                    this.changedDateField = value;
                }
            }
            
            public string lastName
            {
                get
                {
                    return this.lastNameField;
                }
                set
                {
                    this.lastNameField = value;
                }
            }
            
            public string firstName
            {
                get
                {
                    return this.firstNameField;
                }
                set
                {
                    this.firstNameField = value;
                }
            }
        }

        /// <summary>
        /// A wrapper around a single AccountSummaryType. In an array of these, as in
        /// AccountLookupResponseType1.accountSummaries, each summary gets its own wrapper. Reading
        /// a summary takes two steps, item.accountSummary, and either the item or the inner summary
        /// may be null.
        /// </summary>
        public class AccLookupResp_AccountSummariesType
        {
            
            private AccountSummaryType accountSummaryField;
            
            public AccountSummaryType accountSummary
            {
                get
                {
                    return this.accountSummaryField;
                }
                set
                {
                    this.accountSummaryField = value;
                }
            }
        }

        /// <summary>
        /// Account summary held by AccountLookupResponseType, AccountLookupResponseType3,
        /// PrescreenResponseType, PrescreenAcceptanceResponsetype and InstantCreditResponseType.
        /// Where AccountSummaryType uses long or float, this class uses int for creditLimit, otb
        /// and the dates. balanceAmount, lastPaymentAmount and minimumPaymentDue are strings,
        /// rewards is a Rewards, and it includes a virtualCard.
        /// </summary>
        public class AccountSummary
        {
            
            private long accountNumberField;
            
            private long accountIdField;
            
            private AddressType addressField;
            
            /// <summary>
            /// Money held as text here, but as a float in AccountSummaryType. Converting between
            /// them needs float.Parse one way and ToString the other. A value like "1234.50"
            /// becomes 1234.5f, so the trailing zero is lost on the way back.
            /// </summary>
            private string balanceAmountField;
            
            private string cardTypeField;
            
            /// <summary>
            /// An int limit caps at 2147483647. Values arriving from the long creditLimit of
            /// QuickCreditRespGroupType or AccountSummaryType need a checked cast to avoid wrapping
            /// to a negative number.
            /// </summary>
            private int creditLimitField;
            
            private int creditTermNumberField;
            
            private string derogatoryIndField;
            
            private int divisionNumberField;
            
            /// <summary>
            /// Dates in this class are plain ints with no format applied. An unset date reads 0, so
            /// a date of 0 should be treated as absent rather than as a real value.
            /// </summary>
            private int firstPurchaseDateField;
            
            private string lastPaymentAmountField;
            
            private int lastPurchaseDateField;
            
            private int logoField;
            
            private string minimumPaymentDueField;
            
            private Nametype nameField;
            
            private int openDateField;
            
            /// <summary>
            /// otb is an int here but a float in AccountSummaryType and RespAccountSummaryGrpType.
            /// Copying from there truncates toward zero: (int)250.75f gives 250.
            /// </summary>
            private int otbField;
            
            private int paymentDueDateField;
            
            /// <summary>
            /// Uses Rewards, which holds CurrentLoyaltyRewards and NextLoyaltyRewards with string
            /// point fields. AccountSummaryType uses RewardsType instead, so the two rewards blocks
            /// cannot be assigned across without a field-by-field copy.
            /// </summary>
            private Rewards rewardsField;
            
            /// <summary>
            /// An int here, a string in AccountSummaryType, a long in RespAccountSummaryGrpType and
            /// a Nullable&lt;long&gt; in the demographics classes. Every numeric form drops leading
            /// zeros: a value written 012345678 is stored as 12345678, so any padding must be
            /// restored when it is turned back into text.
            /// </summary>
            private int ssnField;
            
            /// <summary>
            /// Backs the property named virtualCard, not virtualCardType. It stays null when the
            /// account has no virtual card data.
            /// </summary>
            private VirtualCardType virtualCardTypeField;
            
            public VirtualCardType virtualCard
            {
                get
                {
                    return this.virtualCardTypeField;
                }
                set
                {
                    this.virtualCardTypeField = value;
                }
            }
            
            public long accountNumber
            {
                get
                {
                    return this.accountNumberField;
                }
                set
                {
                    this.accountNumberField = value;
                }
            }
            
            public long accountId
            {
                get
                {
                    return this.accountIdField;
                }
                set
                {
                    this.accountIdField = value;
                }
            }
            
            public AddressType address
            {
                get
                {
                    return this.addressField;
                }
                set
                {
                    this.addressField = value;
                }
            }
            
            public string balanceAmount
            {
                get
                {
                    return this.balanceAmountField;
                }
                set
                {
                    this.balanceAmountField = value;
                }
            }
            
            public string cardType
            {
                get
                {
                    return this.cardTypeField;
                }
                set
                {
                    this.cardTypeField = value;
                }
            }
            
            public int creditLimit
            {
                get
                {
                    return this.creditLimitField;
                }
                set
                {
                    this.creditLimitField = value;
                }
            }
            
            public int creditTermNumber
            {
                get
                {
                    return this.creditTermNumberField;
                }
                set
                {
                    this.creditTermNumberField = value;
                }
            }
            
            public string derogatoryInd
            {
                get
                {
                    return this.derogatoryIndField;
                }
                set
                {
                    this.derogatoryIndField = value;
                }
            }
            
            public int divisionNumber
            {
                get
                {
                    return this.divisionNumberField;
                }
                set
                {
                    this.divisionNumberField = value;
                }
            }
            
            public int firstPurchaseDate
            {
                get
                {
                    return this.firstPurchaseDateField;
                }
                set
                {
                    this.firstPurchaseDateField = value;
                }
            }
            
            public string lastPaymentAmount
            {
                get
                {
                    return this.lastPaymentAmountField;
                }
                set
                {
                    this.lastPaymentAmountField = value;
                }
            }
            
            public int lastPurchaseDate
            {
                get
                {
                    return this.lastPurchaseDateField;
                }
                set
                {
                    this.lastPurchaseDateField = value;
                }
            }
            
            public int logo
            {
                get
                {
                    return this.logoField;
                }
                set
                {
                    this.logoField = value;
                }
            }
            
            public string minimumPaymentDue
            {
                get
                {
                    return this.minimumPaymentDueField;
                }
                set
                {
                    this.minimumPaymentDueField = value;
                }
            }
            
            public Nametype name
            {
                get
                {
                    return this.nameField;
                }
                set
                {
                    this.nameField = value;
                }
            }
            
            public int openDate
            {
                get
                {
                    return this.openDateField;
                }
                set
                {
                    this.openDateField = value;
                }
            }
            
            public int otb
            {
                get
                {
                    return this.otbField;
                }
                set
                {
                    this.otbField = value;
                }
            }
            
            public int paymentDueDate
            {
                get
                {
                    return this.paymentDueDateField;
                }
                set
                {
                    this.paymentDueDateField = value;
                }
            }
            
            public Rewards rewards
            {
                get
                {
                    return this.rewardsField;
                }
                set
                {
                    this.rewardsField = value;
                }
            }
            
            public int ssn
            {
                get
                {
                    return this.ssnField;
                }
                set
                {
                    this.ssnField = value;
                }
            }
        }

        /// <summary>
        /// Account summary carried in AccountSummaryType[] by AccountLookupResponseType2 and inside
        /// AccLookupResp_AccountSummariesType. Compared with AccountSummary, it adds authBuyers,
        /// cellPhoneNumber, certificate and lastPaymentDate, drops virtualCard, and uses
        /// RewardsType. Amounts are floats and most dates are longs, while logo, creditTermNumber,
        /// paymentDueDate and ssn are strings.
        /// </summary>
        public class AccountSummaryType
        {
            
            private AddressType addressField;
            
            private long accountNumberField;
            
            private long accountIdField;
            
            /// <summary>
            /// Null until assigned, which is distinct from an empty array. Each element is an
            /// AccLookupResp_AuthBuyerType with its own name strings and account ids.
            /// </summary>
            private AccLookupResp_AuthBuyerType[] authBuyersField;
            
            /// <summary>
            /// A float keeps about seven significant digits, so 1234567.89 is stored as
            /// 1234567.875. Large balances lose cents, and converting to decimal does not recover
            /// them.
            /// </summary>
            private float balanceAmountField;
            
            private string cardTypeField;
            
            private string cellPhoneNumberField;
            
            /// <summary>
            /// Null when no certificate data was supplied. When present, it carries the loyalty
            /// level as strings along with its own certificate array, which may also be null.
            /// </summary>
            private AccLookupResp_CertificateType certificateField;
            
            private long creditLimitField;
            
            private float otbField;
            
            /// <summary>
            /// creditTermNumber is a string here but an int in AccountSummary. Copying it across
            /// needs int.Parse, which throws on an empty string.
            /// </summary>
            private string creditTermNumberField;
            
            private string derogatoryIndField;
            
            private int divisionNumberField;
            
            private long firstPurchaseDateField;
            
            private float lastPaymentAmountField;
            
            private long lastPaymentDateField;
            
            private long lastPurchaseDateField;
            
            private string logoField;
            
            private float minimumPaymentDueField;
            
            private Nametype nameField;
            
            private long openDateField;
            
            /// <summary>
            /// paymentDueDate stays a string while the other dates in this class are longs. Code
            /// that sorts or compares due dates must parse this one separately.
            /// </summary>
            private string paymentDueDateField;
            
            private RewardsType rewardsField;
            
            /// <summary>
            /// Held as text, so leading zeros survive here. Converting to AccountSummary's int or
            /// RespAccountSummaryGrpType's long drops them.
            /// </summary>
            private string ssnField;
            
            public string ssn
            {
                get
                {
                    return this.ssnField;
                }
                set
                {
                    this.ssnField = value;
                }
            }
            
            public RewardsType rewards
            {
                get
                {
                    return this.rewardsField;
                }
                set
                {
                    this.rewardsField = value;
                }
            }
            
            public string paymentDueDate
            {
                get
                {
                    return this.paymentDueDateField;
                }
                set
                {
                    this.paymentDueDateField = value;
                }
            }
            
            public float otb
            {
                get
                {
                    return this.otbField;
                }
                set
                {
                    this.otbField = value;
                }
            }
            
            public long openDate
            {
                get
                {
                    return this.openDateField;
                }
                set
                {
                    this.openDateField = value;
                }
            }
            
            public Nametype name
            {
                get
                {
                    return this.nameField;
                }
                set
                {
                    this.nameField = value;
                }
            }
            
            public float minimumPaymentDue
            {
                get
                {
                    return this.minimumPaymentDueField;
                }
                set
                {
                    this.minimumPaymentDueField = value;
                }
            }
            
            public string logo
            {
                get
                {
                    return this.logoField;
                }
                set
                {
                    this.logoField = value;
                }
            }
            
            public long lastPurchaseDate
            {
                get
                {
                    return this.lastPurchaseDateField;
                }
                set
                {
                    this.lastPurchaseDateField = value;
                }
            }
            
            public long lastPaymentDate
            {
                get
                {
                    return this.lastPaymentDateField;
                }
                set
                {
                    this.lastPaymentDateField = value;
                }
            }
            
            public float lastPaymentAmount
            {
                get
                {
                    return this.lastPaymentAmountField;
                }
                set
                {
                    this.lastPaymentAmountField = value;
                }
            }
            
            public long firstPurchaseDate
            {
                get
                {
                    return this.firstPurchaseDateField;
                }
                set
                {
                    this.firstPurchaseDateField = value;
                }
            }
            
            public int divisionNumber
            {
                get
                {
                    return this.divisionNumberField;
                }
                set
                {
                    this.divisionNumberField = value;
                }
            }
            
            public string derogatoryInd
            {
                get
                {
                    return this.derogatoryIndField;
                }
                set
                {
                    this.derogatoryIndField = value;
                }
            }
            
            public string creditTermNumber
            {
                get
                {
                    return this.creditTermNumberField;
                }
                set
                {
                    this.creditTermNumberField = value;
                }
            }
            
            public long creditLimit
            {
                get
                {
                    return this.creditLimitField;
                }
                set
                {
                    this.creditLimitField = value;
                }
            }
            
            public AccLookupResp_CertificateType certificate
            {
                get
                {
                    return this.certificateField;
                }
                set
                {
                    this.certificateField = value;
                }
            }
            
            public string cellPhoneNumber
            {
                get
                {
                    return this.cellPhoneNumberField;
                }
                set
                {
                    this.cellPhoneNumberField = value;
                }
            }
            
            public string cardType
            {
                get
                {
                    return this.cardTypeField;
                }
                set
                {
                    this.cardTypeField = value;
                }
            }
            
            public float balanceAmount
            {
                get
                {
                    return this.balanceAmountField;
                }
                set
                {
                    this.balanceAmountField = value;
                }
            }
            
            public AccLookupResp_AuthBuyerType[] authBuyers
            {
                get
                {
                    return this.authBuyersField;
                }
                set
                {
                    this.authBuyersField = value;
                }
            }
            
            public long accountId
            {
                get
                {
                    return this.accountIdField;
                }
                set
                {
                    this.accountIdField = value;
                }
            }
            
            public long accountNumber
            {
                get
                {
                    return this.accountNumberField;
                }
                set
                {
                    this.accountNumberField = value;
                }
            }
            
            public AddressType address
            {
                get
                {
                    return this.addressField;
                }
                set
                {
                    this.addressField = value;
                }
            }
        }

        /// <summary>
        /// Account lookup response whose accountSummary is an AccountSummaryType[] held directly,
        /// with no wrapper. returnCode is an int here, unlike the string used in the credit
        /// responses. returnCount is a separate int that nothing here ties to the array, so loops
        /// should use accountSummary.Length after a null check rather than trust returnCount.
        /// </summary>
        public class AccountLookupResponseType2
        {
            
            private string correlationDataField;
            
            private string customerPersonIdField;
            
            private int errorCodeField;
            
            private string errorMessageField;
            
            /// <summary>
            /// An int return code, which defaults to 0. Compare it numerically, unlike the string
            /// returnCode of the credit and prescreen responses.
            /// </summary>
            private int returnCodeField;
            
            private int returnCountField;
            
            private int storeNumberField;
            
            /// <summary>
            /// The token is opaque text that this class only carries. AccountLookupRequestType also
            /// has a token, and any copying between the two is done by the caller.
            /// </summary>
            private string tokenField;
            
            private AccountSummaryType[] accountSummaryField;
            
            /// <summary>
            /// Wraps one PreQualificationType, not a collection, so a response holds at most one
            /// prequalification. Reading it needs two null checks, prequalifications and then
            /// prequalification.
            /// </summary>
            private PreQualificationsType prequalificationsField;
            
            /// <summary>
            /// Wraps one PrescreenType. As with prequalifications, both the wrapper and its single
            /// item may be null.
            /// </summary>
            private PrescreensType prescreensField;
            
            private string cardTypeField;
            
            public string cardType
            {
                get
                {
                    return this.cardTypeField;
                }
                set
                {
                    this.cardTypeField = value;
                }
            }
            
            public PrescreensType prescreens
            {
                get
                {
                    return this.prescreensField;
                }
                set
                {
                    this.prescreensField = value;
                }
            }
            
            public PreQualificationsType prequalifications
            {
                get
                {
                    return this.prequalificationsField;
                }
                set
                {
                    this.prequalificationsField = value;
                }
            }
            
            public AccountSummaryType[] accountSummary
            {
                get
                {
                    return this.accountSummaryField;
                }
                set
                {
                    this.accountSummaryField = value;
                }
            }
            
            public string token
            {
                get
                {
                    return this.tokenField;
                }
                set
                {
                    this.tokenField = value;
                }
            }
            
            public int storeNumber
            {
                get
                {
                    return this.storeNumberField;
                }
                set
                {
                    this.storeNumberField = value;
                }
            }
            
            public int returnCount
            {
                get
                {
                    return this.returnCountField;
                }
                set
                {
                    this.returnCountField = value;
                }
            }
            
            public int returnCode
            {
                get
                {
                    return this.returnCodeField;
                }
                set
                {
                    this.returnCodeField = value;
                }
            }
            
            public string errorMessage
            {
                get
                {
                    return this.errorMessageField;
                }
                set
                {
                    this.errorMessageField = value;
                }
            }
            
            public int errorCode
            {
                get
                {
                    return this.errorCodeField;
                }
                set
                {
                    this.errorCodeField = value;
                }
            }
            
            public string customerPersonId
            {
                get
                {
                    return this.customerPersonIdField;
                }
                set
                {
                    this.customerPersonIdField = value;
                }
            }
            
            public string correlationData
            {
                get
                {
                    return this.correlationDataField;
                }
                set
                {
                    this.correlationDataField = value;
                }
            }
        }

        /// <summary>
        /// Account lookup response whose summaries arrive as an array of
        /// AccLookupResp_AccountSummariesType wrappers. Each wrapper must be unwrapped to reach its
        /// AccountSummaryType. The status fields match AccountLookupResponseType2.
        /// </summary>
        public class AccountLookupResponseType1
        {
            
            private string correlationDataField;
            
            private string customerPersonIdField;
            
            private int errorCodeField;
            
            private string errorMessageField;
            
            private int returnCodeField;
            
            private int returnCountField;
            
            private int storeNumberField;
            
            private string tokenField;
            
            /// <summary>
            /// Null until assigned. Any element may be null, and so may its inner accountSummary,
            /// so each level needs its own check.
            /// </summary>
            private AccLookupResp_AccountSummariesType[] accountSummariesField;
            
            private PreQualificationsType prequalificationsField;
            
            private PrescreensType prescreensField;
            
            private string cardTypeField;
            
            public string cardType
            {
                get
                {
                    return this.cardTypeField;
                }
                set
                {
                    this.cardTypeField = value;
                }
            }
            
            public PrescreensType prescreens
            {
                get
                {
                    return this.prescreensField;
                }
                set
                {
                    this.prescreensField = value;
                }
            }
            
            public PreQualificationsType prequalifications
            {
                get
                {
                    return this.prequalificationsField;
                }
                set
                {
                    this.prequalificationsField = value;
                }
            }
            
            public AccLookupResp_AccountSummariesType[] accountSummaries
            {
                get
                {
                    return this.accountSummariesField;
                }
                set
                {
                    this.accountSummariesField = value;
                }
            }
            
            public string token
            {
                get
                {
                    return this.tokenField;
                }
                set
                {
                    this.tokenField = value;
                }
            }
            
            public int storeNumber
            {
                get
                {
                    return this.storeNumberField;
                }
                set
                {
                    this.storeNumberField = value;
                }
            }
            
            public int returnCount
            {
                get
                {
                    return this.returnCountField;
                }
                set
                {
                    this.returnCountField = value;
                }
            }
            
            public int returnCode
            {
                get
                {
                    return this.returnCodeField;
                }
                set
                {
                    this.returnCodeField = value;
                }
            }
            
            public string errorMessage
            {
                get
                {
                    return this.errorMessageField;
                }
                set
                {
                    this.errorMessageField = value;
                }
            }
            
            public int errorCode
            {
                get
                {
                    return this.errorCodeField;
                }
                set
                {
                    this.errorCodeField = value;
                }
            }
            
            public string customerPersonId
            {
                get
                {
                    return this.customerPersonIdField;
                }
                set
                {
                    this.customerPersonIdField = value;
                }
            }
            
            public string correlationData
            {
                get
                {
                    return this.correlationDataField;
                }
                set
                {
                    this.correlationDataField = value;
                }
            }
        }

        /// <summary>
        /// Account lookup response whose summaries are an IList&lt;AccountSummary&gt; rather than
        /// an array. Any list implementation fits, including a fixed-size array, whose Add throws
        /// NotSupportedException. Code that appends summaries should assign a
        /// List&lt;AccountSummary&gt; first.
        /// </summary>
        public class AccountLookupResponseType
        {
            private string correlationDataField;
            
            private string customerPersonIdField;
            
            private int errorCodeField;
            
            private string errorMessageField;
            
            private int returnCodeField;
            
            private int returnCountField;
            
            private int storeNumberField;
            
            private string tokenField;
            
            /// <summary>
            /// Fully qualified IList, because the file imports only System. Count replaces Length
            /// when iterating, and a null list must be checked before either.
            /// </summary>
            private System.Collections.Generic.IList<AccountSummary> accountSummaryField;
            
            private PreQualificationsType prequalificationsField;
            
            private PrescreensType prescreensField;
            
            private string cardTypeField;
            
            public System.Collections.Generic.IList<AccountSummary>  accountSummary
            {
                get
                {
                    return this.accountSummaryField;
                }
                set
                {
                    this.accountSummaryField = value;
                }
            }
            
            public string cardType
            {
                get
                {
                    return this.cardTypeField;
                }
                set
                {
                    this.cardTypeField = value;
                }
            }
            
            public PrescreensType prescreens
            {
                get
                {
                    return this.prescreensField;
                }
                set
                {
                    this.prescreensField = value;
                }
            }
            
            public PreQualificationsType prequalifications
            {
                get
                {
                    return this.prequalificationsField;
                }
                set
                {
                    this.prequalificationsField = value;
                }
            }
            
            public string token
            {
                get
                {
                    return this.tokenField;
                }
                set
                {
                    this.tokenField = value;
                }
            }
            
            public int storeNumber
            {
                get
                {
                    return this.storeNumberField;
                }
                set
                {
                    this.storeNumberField = value;
                }
            }
            
            public int returnCount
            {
                get
                {
                    return this.returnCountField;
                }
                set
                {
                    this.returnCountField = value;
                }
            }
            
            public int returnCode
            {
                get
                {
                    return this.returnCodeField;
                }
                set
                {
                    this.returnCodeField = value;
                }
            }
            
            public string errorMessage
            {
                get
                {
                    return this.errorMessageField;
                }
                set
                {
                    this.errorMessageField = value;
                }
            }
            
            public int errorCode
            {
                get
                {
                    return this.errorCodeField;
                }
                set
                {
                    this.errorCodeField = value;
                }
            }
            
            public string customerPersonId
            {
                get
                {
                    return this.customerPersonIdField;
                }
                set
                {
                    this.customerPersonIdField = value;
                }
            }
            
            public string correlationData
            {
                get
                {
                    return this.correlationDataField;
                }
                set
                {
                    this.correlationDataField = value;
                }
            }
        }

        /// <summary>
        /// Account lookup response carrying two independent summary collections. accountSummaries
        /// holds wrapped AccountSummaryType items, and accountSummary holds an AccountSummary[].
        /// Either or both may be null, and filling one does not fill the other.
        /// </summary>
        public class AccountLookupResponseType3
        {
            private string correlationDataField;
            
            private string customerPersonIdField;
            
            private int errorCodeField;
            
            private string errorMessageField;
            
            private int returnCodeField;
            
            private int returnCountField;
            
            private int storeNumberField;
            
            private string tokenField;
            
            private AccLookupResp_AccountSummariesType[] accountSummariesField;
            
            private PreQualificationsType prequalificationsField;
            
            private PrescreensType prescreensField;
            
            private string cardTypeField;
            
            /// <summary>
            /// An array of the int-based AccountSummary, separate from the wrapped
            /// AccountSummaryType entries in accountSummaries. Readers wanting all summaries must
            /// walk both.
            /// </summary>
            private AccountSummary[] accountSummaryField;
            
            public AccountSummary [] accountSummary
            {
                get
                {
                    return this.accountSummaryField;
                }
                set
                {
                    this.accountSummaryField = value;
                }
            }
            
            public string cardType
            {
                get
                {
                    return this.cardTypeField;
                }
                set
                {
                    this.cardTypeField = value;
                }
            }
            
            public PrescreensType prescreens
            {
                get
                {
                    return this.prescreensField;
                }
                set
                {
                    this.prescreensField = value;
                }
            }
            
            public PreQualificationsType prequalifications
            {
                get
                {
                    return this.prequalificationsField;
                }
                set
                {
                    this.prequalificationsField = value;
                }
            }
            
            public AccLookupResp_AccountSummariesType[] accountSummaries
            {
                get
                {
                    return this.accountSummariesField;
                }
                set
                {
                    this.accountSummariesField = value;
                }
            }
            
            public string token
            {
                get
                {
                    return this.tokenField;
                }
                set
                {
                    this.tokenField = value;
                }
            }
            
            public int storeNumber
            {
                get
                {
                    return this.storeNumberField;
                }
                set
                {
                    this.storeNumberField = value;
                }
            }
            
            public int returnCount
            {
                get
                {
                    return this.returnCountField;
                }
                set
                {
                    this.returnCountField = value;
                }
            }
            
            public int returnCode
            {
                get
                {
                    return this.returnCodeField;
                }
                set
                {
                    this.returnCodeField = value;
                }
            }
            
            public string errorMessage
            {
                get
                {
                    return this.errorMessageField;
                }
                set
                {
                    this.errorMessageField = value;
                }
            }
            
            public int errorCode
            {
                get
                {
                    return this.errorCodeField;
                }
                set
                {
                    this.errorCodeField = value;
                }
            }
            
            public string customerPersonId
            {
                get
                {
                    return this.customerPersonIdField;
                }
                set
                {
                    this.customerPersonIdField = value;
                }
            }
            
            public string correlationData
            {
                get
                {
                    return this.correlationDataField;
                }
                set
                {
                    this.correlationDataField = value;
                }
            }
        }

        /// <summary>
        /// Offer response with just three string fields: correlationData, customerPersonId and
        /// returnCode. There are no error code or message fields, so the outcome can be read only
        /// from returnCode.
        /// </summary>
        public class MakeOfferResponseType
        {
            
            private string correlationDataField;
            
            private string customerPersonIdField;
            
            private string returnCodeField;
            
            public string returnCode
            {
                get
                {
                    return this.returnCodeField;
                }
                set
                {
                    this.returnCodeField = value;
                }
            }
            
            public string customerPersonId
            {
                get
                {
                    return this.customerPersonIdField;
                }
                set
                {
                    this.customerPersonIdField = value;
                }
            }
            
            public string correlationData
            {
                get
                {
                    return this.correlationDataField;
                }
                set
                {
                    this.correlationDataField = value;
                }
            }
        }

        /// <summary>
        /// Recycle request: identifies an earlier application by its applicationId string,
        /// alongside store, record type, point-of-sale type and customer id. Unlike the credit
        /// requests, it carries no applicant or amount data.
        /// </summary>
        public class RecycleRequesttype
        {
            /// <summary>
            /// A string id, matching ApplicationStatusType.applicationId and
            /// QuickCreditRespGroupType.applicationId. An id taken from those responses can be
            /// assigned without conversion.
            /// </summary>
            private string applicationIdField;
            
            private string correlationDataField;
            
            private string customerPersonIdField;
            
            private string posTypeField;
            
            private string recordTypeField;
            
            private int storeNumberField;
            
            public int storeNumber
            {
                get
                {
                    return this.storeNumberField;
                }
                set
                {
                    this.storeNumberField = value;
                }
            }
            
            public string recordType
            {
                get
                {
                    return this.recordTypeField;
                }
                set
                {
                    this.recordTypeField = value;
                }
            }
            
            public string posType
            {
                get
                {
                    return this.posTypeField;
                }
                set
                {
                    this.posTypeField = value;
                }
            }
            
            public string customerPersonId
            {
                get
                {
                    return this.customerPersonIdField;
                }
                set
                {
                    this.customerPersonIdField = value;
                }
            }
            
            public string correlationData
            {
                get
                {
                    return this.correlationDataField;
                }
                set
                {
                    this.correlationDataField = value;
                }
            }
            
            public string applicationId
            {
                get
                {
                    return this.applicationIdField;
                }
                set
                {
                    this.applicationIdField = value;
                }
            }
        }

        /// <summary>
        /// Recycle result. It carries an ApplicationStatusType with account and credit figures, a
        /// name and an address. Its returnCode is a long, unlike the string returnCode of the
        /// credit responses and the int of the lookup responses.
        /// </summary>
        public class RecycleResponsetype
        {
            
            private string cardTypeField;
            
            private string correlationDataField;
            
            private string customerPersonIdField;
            
            private int errorCodeField;
            
            private string errorMessageField;
            
            /// <summary>
            /// A long return code that reads 0 when unset. Comparing it with string codes from
            /// other responses needs ToString or long.Parse.
            /// </summary>
            private long returnCodeField;
            
            /// <summary>
            /// Null until assigned. When present, its accountNumber, accountId and creditLimit are
            /// longs that read 0 if they were never filled.
            /// </summary>
            private ApplicationStatusType applicationStatusField;
            
            private Nametype nameField;
            
            private AddressType addressField;
            
            public AddressType address
            {
                get
                {
                    return this.addressField;
                }
                set
                {
                    this.addressField = value;
                }
            }
            
            public Nametype name
            {
                get
                {
                    return this.nameField;
                }
                set
                {
                    this.nameField = value;
                }
            }
            
            public ApplicationStatusType applicationStatus
            {
                get
                {
                    return this.applicationStatusField;
                }
                set
                {
                    this.applicationStatusField = value;
                }
            }
            
            public long returnCode
            {
                get
                {
                    return this.returnCodeField;
                }
                set
                {
                    this.returnCodeField = value;
                }
            }
            
            public string errorMessage
            {
                get
                {
                    return this.errorMessageField;
                }
                set
                {
                    this.errorMessageField = value;
                }
            }
            
            public int errorCode
            {
                get
                {
                    return this.errorCodeField;
                }
                set
                {
                    this.errorCodeField = value;
                }
            }
            
            public string customerPersonId
            {
                get
                {
                    return this.customerPersonIdField;
                }
                set
                {
                    this.customerPersonIdField = value;
                }
            }
            
            public string correlationData
            {
                get
                {
                    return this.correlationDataField;
                }
                set
                {
                    this.correlationDataField = value;
                }
            }
            
            public string cardType
            {
                get
                {
                    return this.cardTypeField;
                }
                set
                {
                    this.cardTypeField = value;
                }
            }
        }

        /// <summary>
        /// Offer request. It carries the prescreen to present through prescreenId, plus
        /// presentationInd and notificationInd flags as free strings. This class restricts those
        /// flags to no fixed set of values.
        /// </summary>
        public class MakeOfferRequestType
        {
            private string correlationDataField;
            
            private string customerPersonIdField;
            
            /// <summary>
            /// Nullable, so null means no prescreen was named. OlpsGrpType.prescreenId is a long
            /// and assigns here implicitly, while the string prescreenId of the acceptance group
            /// must be parsed first.
            /// </summary>
            private Nullable<long> prescreenIdField;
            
            private string presentationIndField;
            
            private string posTypeField;
            
            private string recordTypeField;
            
            private string notificationIndField;
            
            private int storeNumberField;
            
            public int storeNumber
            {
                get
                {
                    return this.storeNumberField;
                }
                set
                {
                    this.storeNumberField = value;
                }
            }
            
            public string notificationInd
            {
                get
                {
                    return this.notificationIndField;
                }
                set
                {
                    this.notificationIndField = value;
                }
            }
            
            public string recordType
            {
                get
                {
                    return this.recordTypeField;
                }
                set
                {
                    this.recordTypeField = value;
                }
            }
            
            public string posType
            {
                get
                {
                    return this.posTypeField;
                }
                set
                {
                    this.posTypeField = value;
                }
            }
            
            public string presentationInd
            {
                get
                {
                    return this.presentationIndField;
                }
                set
                {
                    this.presentationIndField = value;
                }
            }
            
            public Nullable<long> prescreenId
            {
                get
                {
                    return this.prescreenIdField;
                }
                set
                {
                    this.prescreenIdField = value;
                }
            }
            
            public string customerPersonId
            {
                get
                {
                    return this.customerPersonIdField;
                }
                set
                {
                    this.customerPersonIdField = value;
                }
            }
            
            public string correlationData
            {
                get
                {
                    return this.correlationDataField;
                }
                set
                {
                    this.correlationDataField = value;
                }
            }
        }

        /// <summary>
        /// Holds a blob string and a deviceId. It is referenced from AccountLookupRequestType,
        /// InstantCreditRequestType and InstantCreditResponseType, and the same instance can be
        /// passed from a request into a response by reference.
        /// </summary>
        public class DriverLicenseType
        {
            
            /// <summary>
            /// Kept as one string. This class neither encodes nor decodes it, so any format is
            /// whatever the caller stores.
            /// </summary>
            private string blobField;
            
            private string deviceIdField;
            
            public string deviceId
            {
                get
                {
                    return this.deviceIdField;
                }
                set
                {
                    this.deviceIdField = value;
                }
            }
            
            public string blob
            {
                get
                {
                    return this.blobField;
                }
                set
                {
                    this.blobField = value;
                }
            }
        }

        /// <summary>
        /// Account lookup request with many optional keys. birthdayDate, cellPhoneNumber,
        /// homePhoneNumber, zipCode, ssn and accountNumber are Nullable&lt;long&gt; and start as
        /// null, so a request can carry only the keys one search needs. The class does not check
        /// which combination is set.
        /// </summary>
        public class AccountLookupRequestType
        {
            
            /// <summary>
            /// A birth date held as a nullable long, so null means not supplied.
            /// RespprescreenAcceptanceGrpType.birthdayDate is a plain long, and copying it here is
            /// implicit, but a 0 there would arrive as a real value rather than null.
            /// </summary>
            private Nullable<long> birthdayDateField;
            
            /// <summary>
            /// The four card fields, cardDataInputCapability, cardDataInputMode,
            /// cardHolderPresentInd and cardPresentInd, are free strings with no allowed set
            /// enforced here.
            /// </summary>
            private string cardDataInputCapabilityField;
            
            private string cardDataInputModeField;
            
            private string cardHolderPresentIndField;
            
            private string cardPresentIndField;
            
            /// <summary>
            /// A phone number stored as a long. Digits only fit, so separators must be removed
            /// first, and a ten-digit value exceeds int.MaxValue (2147483647) but fits in a long.
            /// Leading zeros are not kept.
            /// </summary>
            private Nullable<long> cellPhoneNumberField;
            
            private string clerkIdField;
            
            private string correlationDataField;
            
            private string countryField;
            
            private string customerPersonIdField;
            
            private string firstNameField;
            
            private Nullable<long> homePhoneNumberField;
            
            private string lastNameField;
            
            private string posTypeField;
            
            private string recordTypeField;
            
            private string requestTypeField;
            
            private int storeNumberField;
            
            /// <summary>
            /// subType and requestType are independent strings. This class does not check that a
            /// given subType suits the chosen requestType.
            /// </summary>
            private string subTypeField;
            
            private string tokenField;
            
            /// <summary>
            /// A nullable long here, while AddressType.zipCode is a Nullable&lt;int&gt;. A code
            /// written with a leading zero, such as 01234, is stored as 1234, so padding must be
            /// restored when it is shown as text.
            /// </summary>
            private Nullable<long> zipCodeField;
            
            private DriverLicenseType driverLicenseField;
            
            public int storeNumber
            {
                get
                {
                    return this.storeNumberField;
                }
                set
                {
                    this.storeNumberField = value;
                }
            }
            
            public DriverLicenseType driverLicense
            {
                get
                {
                    return this.driverLicenseField;
                }
                set
                {
                    this.driverLicenseField = value;
                }
            }
            
            /// <summary>
            /// Both this field and ssnField below are declared among the properties. C# allows
            /// fields anywhere in a class, and both start as null via
            /// default(Nullable&lt;long&gt;).
            /// </summary>
            private Nullable<long> accountNumberField = default(Nullable<long>);
            
            private Nullable<long> ssnField = default(Nullable<long>);
            
            public Nullable<long> ssn
            {
                get
                {
                    return this.ssnField;
                }
                set
                {
                    this.ssnField = value;
                }
            }
            
            public string subType
            {
                get
                {
                    return this.subTypeField;
                }
                set
                {
                    this.subTypeField = value;
                }
            }
            
            public string token
            {
                get
                {
                    return this.tokenField;
                }
                set
                {
                    this.tokenField = value;
                }
            }
            
            public Nullable<long> zipCode
            {
                get
                {
                    return this.zipCodeField;
                }
                set
                {
                    this.zipCodeField = value;
                }
            }
            
            public string requestType
            {
                get
                {
                    return this.requestTypeField;
                }
                set
                {
                    this.requestTypeField = value;
                }
            }
            
            public string recordType
            {
                get
                {
                    return this.recordTypeField;
                }
                set
                {
                    this.recordTypeField = value;
                }
            }
            
            public string posType
            {
                get
                {
                    return this.posTypeField;
                }
                set
                {
                    this.posTypeField = value;
                }
            }
            
            public string lastName
            {
                get
                {
                    return this.lastNameField;
                }
                set
                {
                    this.lastNameField = value;
                }
            }
            
            public Nullable<long> homePhoneNumber
            {
                get
                {
                    return this.homePhoneNumberField;
                }
                set
                {
                    this.homePhoneNumberField = value;
                }
            }
            
            public string firstName
            {
                get
                {
                    return this.firstNameField;
                }
                set
                {
                    this.firstNameField = value;
                }
            }
            
            public string customerPersonId
            {
                get
                {
                    return this.customerPersonIdField;
                }
                set
                {
                    this.customerPersonIdField = value;
                }
            }
            
            public string country
            {
                get
                {
                    return this.countryField;
                }
                set
                {
                    this.countryField = value;
                }
            }
            
            public string correlationData
            {
                get
                {
                    return this.correlationDataField;
                }
                set
                {
                    this.correlationDataField = value;
                }
            }
            
            public string clerkId
            {
                get
                {
                    return this.clerkIdField;
                }
                set
                {
                    this.clerkIdField = value;
                }
            }
            
            public Nullable<long> cellPhoneNumber
            {
                get
                {
                    return this.cellPhoneNumberField;
                }
                set
                {
                    this.cellPhoneNumberField = value;
                }
            }
            
            public string cardPresentInd
            {
                get
                {
                    return this.cardPresentIndField;
                }
                set
                {
                    this.cardPresentIndField = value;
                }
            }
            
            public string cardHolderPresentInd
            {
                get
                {
                    return this.cardHolderPresentIndField;
                }
                set
                {
                    this.cardHolderPresentIndField = value;
                }
            }
            
            public string cardDataInputMode
            {
                get
                {
                    return this.cardDataInputModeField;
                }
                set
                {
                    this.cardDataInputModeField = value;
                }
            }
            
            public string cardDataInputCapability
            {
                get
                {
                    return this.cardDataInputCapabilityField;
                }
                set
                {
                    this.cardDataInputCapabilityField = value;
                }
            }
            
            public Nullable<long> birthdayDate
            {
                get
                {
                    return this.birthdayDateField;
                }
                set
                {
                    this.birthdayDateField = value;
                }
            }
            
            public Nullable<long> accountNumber
            {
                get
                {
                    return this.accountNumberField;
                }
                set
                {
                    this.accountNumberField = value;
                }
            }
        }

        /// <summary>
        /// Account summary shape using float for otb, balanceAmount, lastPaymentAmount and
        /// minimumPaymentDue. It uses long for creditLimit, the dates and ssn, and int for logo and
        /// creditTermNumber. It has no rewards, certificate or virtual card members.
        /// </summary>
        public class RespAccountSummaryGrpType
        {
            
            private long accountNumberField;
            
            private long accountIdField;
            
            /// <summary>
            /// A float here; copying into AccountSummary's int otb truncates, for example
            /// (int)99.9f gives 99.
            /// </summary>
            private float otbField;
            
            private long creditLimitField;
            
            private int creditTermNumberField;
            
            private float balanceAmountField;
            
            private float lastPaymentAmountField;
            
            private int logoField;
            
            private float minimumPaymentDueField;
            
            private long paymentDueDateField;
            
            private long openDateField;
            
            private long firstPurchaseDateField;
            
            /// <summary>
            /// A long, so an unset value reads 0 rather than null, unlike the Nullable&lt;long&gt;
            /// ssn in the request classes.
            /// </summary>
            private long ssnField;
            
            private long lastPurchaseDateField;
            
            private Nametype nameField;
            
            private AddressType addressField;
            
            public Nametype name
            {
                get
                {
                    return this.nameField;
                }
                set
                {
                    this.nameField = value;
                }
            }
            
            public AddressType address
            {
                get
                {
                    return this.addressField;
                }
                set
                {
                    this.addressField = value;
                }
            }
            
            public long accountNumber
            {
                get
                {
                    return this.accountNumberField;
                }
                set
                {
                    this.accountNumberField = value;
                }
            }
            
            public long accountId
            {
                get
                {
                    return this.accountIdField;
                }
                set
                {
                    this.accountIdField = value;
                }
            }
            
            public float otb
            {
                get
                {
                    return this.otbField;
                }
                set
                {
                    this.otbField = value;
                }
            }
            
            public long creditLimit
            {
                get
                {
                    return this.creditLimitField;
                }
                set
                {
                    this.creditLimitField = value;
                }
            }
            
            public int creditTermNumber
            {
                get
                {
                    return this.creditTermNumberField;
                }
                set
                {
                    this.creditTermNumberField = value;
                }
            }
            
            public float balanceAmount
            {
                get
                {
                    return this.balanceAmountField;
                }
                set
                {
                    this.balanceAmountField = value;
                }
            }
            
            public float lastPaymentAmount
            {
                get
                {
                    return this.lastPaymentAmountField;
                }
                set
                {
                    this.lastPaymentAmountField = value;
                }
            }
            
            public int logo
            {
                get
                {
                    return this.logoField;
                }
                set
                {
                    this.logoField = value;
                }
            }
            
            public float minimumPaymentDue
            {
                get
                {
                    return this.minimumPaymentDueField;
                }
                set
                {
                    this.minimumPaymentDueField = value;
                }
            }
            
            public long paymentDueDate
            {
                get
                {
                    return this.paymentDueDateField;
                }
                set
                {
                    this.paymentDueDateField = value;
                }
            }
            
            public long openDate
            {
                get
                {
                    return this.openDateField;
                }
                set
                {
                    this.openDateField = value;
                }
            }
            
            public long firstPurchaseDate
            {
                get
                {
                    return this.firstPurchaseDateField;
                }
                set
                {
                    this.firstPurchaseDateField = value;
                }
            }
            
            public long ssn
            {
                get
                {
                    return this.ssnField;
                }
                set
                {
                    this.ssnField = value;
                }
            }
            
            public long lastPurchaseDate
            {
                get
                {
                    return this.lastPurchaseDateField;
                }
                set
                {
                    this.lastPurchaseDateField = value;
                }
            }
        }

        /// <summary>
        /// Simple address with two free-form lines, city, state and a nullable int zipCode.
        /// PrimaryApplicantAddressType breaks the street into parts and keeps zipCode as a
        /// Nullable&lt;long&gt;, so copying a zip between them needs no cast toward the long side,
        /// only toward this one.
        /// </summary>
        public class AddressType
        {
            
            private string address1Field;
            
            private string address2Field;
            
            private string cityField;
            
            private string stateField;
            
            /// <summary>
            /// A Nullable&lt;int&gt; holds up to 2147483647, which is enough for five- or
            /// nine-digit numbers. Copying a Nullable&lt;long&gt; zip in requires an explicit cast,
            /// which wraps rather than fails in an unchecked context.
            /// </summary>
            private Nullable<int> zipCodeField;
            
            public string address1
            {
                get
                {
                    return this.address1Field;
                }
                set
                {
                    this.address1Field = value;
                }
            }
            
            public string address2
            {
                get
                {
                    return this.address2Field;
                }
                set
                {
                    this.address2Field = value;
                }
            }
            
            public string city
            {
                get
                {
                    return this.cityField;
                }
                set
                {
                    this.cityField = value;
                }
            }
            
            public string state
            {
                get
                {
                    return this.stateField;
                }
                set
                {
                    this.stateField = value;
                }
            }
            
            public Nullable<int> zipCode
            {
                get
                {
                    return this.zipCodeField;
                }
                set
                {
                    this.zipCodeField = value;
                }
            }
        }

        /// <summary>
        /// Instant credit result. It holds status fields, an AccountSummary, an acceptance group,
        /// an instant credit group and a DriverLicenseType. Each nested object is null until
        /// assigned, so a response may carry any subset of them.
        /// </summary>
        public class InstantCreditResponseType
        {
            
            private string cardTypeField;
            
            private string correlationDataField;
            
            private string customerMemberIdField;
            
            private string customerPersonIdField;
            
            private int divisionNumberField;
            
            private int errorCodeField;
            
            private string errorMessageField;
            
            private string returnCodeField;
            
            private AccountSummary accountSummaryField;
            
            private RespprescreenAcceptanceGrpType prescreenAcceptanceField;
            
            /// <summary>
            /// Named InstantCreditGrpField with a capital I, and backs the property instantCredit.
            /// A rename based on the property name will not match this field.
            /// </summary>
            private RespInstantCreditGrpType InstantCreditGrpField;
            
            private DriverLicenseType driverLicenseField;
            
            public DriverLicenseType driverLicense
            {
                get
                {
                    return this.driverLicenseField;
                }
                set
                {
                    this.driverLicenseField = value;
                }
            }
            
            public RespInstantCreditGrpType instantCredit
            {
                get
                {
                    return this.InstantCreditGrpField;
                }
                set
                {
                    this.InstantCreditGrpField = value;
                }
            }
            
            public RespprescreenAcceptanceGrpType prescreenAcceptance
            {
                get
                {
                    return this.prescreenAcceptanceField;
                }
                set
                {
                    this.prescreenAcceptanceField = value;
                }
            }
            
            public string cardType
            {
                get
                {
                    return this.cardTypeField;
                }
                set
                {
                    this.cardTypeField = value;
                }
            }
            
            public string correlationData
            {
                get
                {
                    return this.correlationDataField;
                }
                set
                {
                    this.correlationDataField = value;
                }
            }
            
            public string customerMemberId
            {
                get
                {
                    return this.customerMemberIdField;
                }
                set
                {
                    this.customerMemberIdField = value;
                }
            }
            
            public string customerPersonId
            {
                get
                {
                    return this.customerPersonIdField;
                }
                set
                {
                    this.customerPersonIdField = value;
                }
            }
            
            public int divisionNumber
            {
                get
                {
                    return this.divisionNumberField;
                }
                set
                {
                    this.divisionNumberField = value;
                }
            }
            
            public int errorCode
            {
                get
                {
                    return this.errorCodeField;
                }
                set
                {
                    this.errorCodeField = value;
                }
            }
            
            public string errorMessage
            {
                get
                {
                    return this.errorMessageField;
                }
                set
                {
                    this.errorMessageField = value;
                }
            }
            
            public string returnCode
            {
                get
                {
                    return this.returnCodeField;
                }
                set
                {
                    this.returnCodeField = value;
                }
            }
            
            public AccountSummary accountSummary
            {
                get
                {
                    return this.accountSummaryField;
                }
                set
                {
                    this.accountSummaryField = value;
                }
            }
        }

        /// <summary>
        /// Instant credit request. Beyond the common request fields, it adds a jointApplicant, a
        /// referenceNumber and a driverLicense. It keeps storeNumber as a long, logo as an int and
        /// purchaseAmount as an int?.
        /// </summary>
        public class InstantCreditRequestType
        {
            
            private string applicationSubTypeField;
            
            private AuthBuyerType authBuyerField;
            
            private string cardTypeField;
            
            private string clerkIdField;
            
            private string correlationDataField;
            
            private string customerMemberIdField;
            
            private string customerPersonIdField;
            
            private string departmentIdField;
            
            private string emailField;
            
            private IndicatorsType indicatorsField;
            
            /// <summary>
            /// JointApplicantType uses the simple AddressType rather than
            /// PrimaryApplicantAddressType. A joint applicant's address therefore cannot be copied
            /// from the primary applicant without mapping field by field.
            /// </summary>
            private JointApplicantType jointApplicantField;
            
            private int logoField;
            
            private string posTypeField;
            
            private PrimaryApplicantType primaryApplicantField;
            
            private string recordTypeField;
            
            /// <summary>
            /// referenceNumber and referralCode are separate strings. Setting one leaves the other
            /// null.
            /// </summary>
            private string referenceNumberField;
            
            private string referralCodeField;
            
            private long storeNumberField;
            
            private DriverLicenseType driverLicenseField;
            
            public DriverLicenseType driverLicense
            {
                get
                {
                    return this.driverLicenseField;
                }
                set
                {
                    this.driverLicenseField = value;
                }
            }
            
            public string clerkId
            {
                get
                {
                    return this.clerkIdField;
                }
                set
                {
                    this.clerkIdField = value;
                }
            }
            
            public string email
            {
                get
                {
                    return this.emailField;
                }
                set
                {
                    this.emailField = value;
                }
            }
            
            public string posType
            {
                get
                {
                    return this.posTypeField;
                }
                set
                {
                    this.posTypeField = value;
                }
            }
            
            public string recordType
            {
                get
                {
                    return this.recordTypeField;
                }
                set
                {
                    this.recordTypeField = value;
                }
            }
            
            public long storeNumber
            {
                get
                {
                    return this.storeNumberField;
                }
                set
                {
                    this.storeNumberField = value;
                }
            }
            
            public string correlationData
            {
                get
                {
                    return this.correlationDataField;
                }
                set
                {
                    this.correlationDataField = value;
                }
            }
            
            public IndicatorsType indicators
            {
                get
                {
                    return this.indicatorsField;
                }
                set
                {
                    this.indicatorsField = value;
                }
            }
            
            public string referralCode
            {
                get
                {
                    return this.referralCodeField;
                }
                set
                {
                    this.referralCodeField = value;
                }
            }
            
            public string referenceNumber
            {
                get
                {
                    return this.referenceNumberField;
                }
                set
                {
                    this.referenceNumberField = value;
                }
            }
            
            /// <summary>
            /// Declared among the properties and null by default, so an instant credit request can
            /// omit the purchase amount. Only whole units fit in the int.
            /// </summary>
            private Nullable<int> purchaseAmountField = default(Nullable<int>);
            
            public Nullable<int> purchaseAmount
            {
                get
                {
                    return this.purchaseAmountField;
                }
                set
                {
                    this.purchaseAmountField = value;
                }
            }
            
            public PrimaryApplicantType primaryApplicant
            {
                get
                {
                    return this.primaryApplicantField;
                }
                set
                {
                    this.primaryApplicantField = value;
                }
            }
            
            public int logo
            {
                get
                {
                    return this.logoField;
                }
                set
                {
                    this.logoField = value;
                }
            }
            
            public JointApplicantType jointApplicant
            {
                get
                {
                    return this.jointApplicantField;
                }
                set
                {
                    this.jointApplicantField = value;
                }
            }
            
            public string departmentId
            {
                get
                {
                    return this.departmentIdField;
                }
                set
                {
                    this.departmentIdField = value;
                }
            }
            
            public string customerPersonId
            {
                get
                {
                    return this.customerPersonIdField;
                }
                set
                {
                    this.customerPersonIdField = value;
                }
            }
            
            public string customerMemberId
            {
                get
                {
                    return this.customerMemberIdField;
                }
                set
                {
                    this.customerMemberIdField = value;
                }
            }
            
            public string cardType
            {
                get
                {
                    return this.cardTypeField;
                }
                set
                {
                    this.cardTypeField = value;
                }
            }
            
            public AuthBuyerType authBuyer
            {
                get
                {
                    return this.authBuyerField;
                }
                set
                {
                    this.authBuyerField = value;
                }
            }
            
            public string applicationSubType
            {
                get
                {
                    return this.applicationSubTypeField;
                }
                set
                {
                    this.applicationSubTypeField = value;
                }
            }
        }

        /// <summary>
        /// Loyalty level the account currently holds, in RewardsType.
        /// </summary>
        public class CurrentLoyaltyRewardsType
        {
            /// <summary>
            /// levelNumber is an int here but a string (currentLevelNumber) in
            /// AccLookupResp_CertificateType. Comparing the two needs int.Parse on the certificate
            /// side.
            /// </summary>
            private int levelNumberField;
            
            /// <summary>
            /// Points and pending amounts are longs here, while CurrentLoyaltyRewards keeps them as
            /// strings. Copying needs long.Parse one way and ToString the other.
            /// </summary>
            private long totalPointsAvailableField;
            
            /// <summary>
            /// A date held as a long; CurrentLoyaltyRewards.postDate is an int. Moving a value from
            /// here down to that int needs a checked cast.
            /// </summary>
            private long postDateField;
            
            private string descriptionField;
            
            private long pendingRewardAmountField;
            
            public int levelNumber
            {
                get
                {
                    return this.levelNumberField;
                }
                set
                {
                    this.levelNumberField = value;
                }
            }
            
            public long totalPointsAvailable
            {
                get
                {
                    return this.totalPointsAvailableField;
                }
                set
                {
                    this.totalPointsAvailableField = value;
                }
            }
            
            public long postDate
            {
                get
                {
                    return this.postDateField;
                }
                set
                {
                    this.postDateField = value;
                }
            }
            
            public string description
            {
                get
                {
                    return this.descriptionField;
                }
                set
                {
                    this.descriptionField = value;
                }
            }
            
            public long pendingRewardAmount
            {
                get
                {
                    return this.pendingRewardAmountField;
                }
                set
                {
                    this.pendingRewardAmountField = value;
                }
            }
        }

        /// <summary>
        /// Next loyalty level with its thresholds, in RewardsType.
        /// </summary>
        public class NextLoyaltyRewardsType
        {
            private int levelNumberField;
            
            private long totalPointsAvailableField;
            
            private string descriptionField;
            
            /// <summary>
            /// Thresholds are longs here but strings in NextLoyaltyRewards, so conversion is needed
            /// between the two. An unset threshold reads 0.
            /// </summary>
            private long spendRequiredNextLevelField;
            
            private long pointsRequiredNextRewardsField;
            
            public int levelNumber
            {
                get
                {
                    return this.levelNumberField;
                }
                set
                {
                    this.levelNumberField = value;
                }
            }
            
            public long totalPointsAvailable
            {
                get
                {
                    return this.totalPointsAvailableField;
                }
                set
                {
                    this.totalPointsAvailableField = value;
                }
            }
            
            public string description
            {
                get
                {
                    return this.descriptionField;
                }
                set
                {
                    this.descriptionField = value;
                }
            }
            
            public long spendRequiredNextLevel
            {
                get
                {
                    return this.spendRequiredNextLevelField;
                }
                set
                {
                    this.spendRequiredNextLevelField = value;
                }
            }
            
            public long pointsRequiredNextRewards
            {
                get
                {
                    return this.pointsRequiredNextRewardsField;
                }
                set
                {
                    this.pointsRequiredNextRewardsField = value;
                }
            }
        }

        /// <summary>
        /// Status of an application, used by RecycleResponsetype. Account ids and creditLimit are
        /// longs that read 0 when unset, while applicationId and apr are strings that read null.
        /// </summary>
        public class ApplicationStatusType
        {
            
            private long accountNumberField;
            
            private long accountIdField;
            
            private string applicationIdField;
            
            private string aprField;
            
            private long creditLimitField;
            
            public long creditLimit
            {
                get
                {
                    return this.creditLimitField;
                }
                set
                {
                    this.creditLimitField = value;
                }
            }
            
            public string apr
            {
                get
                {
                    return this.aprField;
                }
                set
                {
                    this.aprField = value;
                }
            }
            
            public string applicationId
            {
                get
                {
                    return this.applicationIdField;
                }
                set
                {
                    this.applicationIdField = value;
                }
            }
            
            public long accountNumber
            {
                get
                {
                    return this.accountNumberField;
                }
                set
                {
                    this.accountNumberField = value;
                }
            }
            
            public long accountId
            {
                get
                {
                    return this.accountIdField;
                }
                set
                {
                    this.accountIdField = value;
                }
            }
        }

        /// <summary>
        /// The group behind both olps and prescreen in PrescreenResponseType. Every field except
        /// the prescreenInd string is a long, including the start, expiration and purge dates, so
        /// an unset date reads 0 rather than null.
        /// </summary>
        public class OlpsGrpType
        {
            
            private long creditLimitField;
            
            private long creditTermNumberField;
            
            private long expirationDateField;
            
            /// <summary>
            /// A plain long, so 0 marks an unset id. It converts implicitly into the
            /// Nullable&lt;long&gt; prescreenId of the acceptance and offer requests, where 0 would
            /// then arrive as a real value rather than null.
            /// </summary>
            private long prescreenIdField;
            
            private string prescreenIndField;
            
            private long purgeDateField;
            
            private long startDateField;
            
            public long startDate
            {
                get
                {
                    return this.startDateField;
                }
                set
                {
                    this.startDateField = value;
                }
            }
            
            public long purgeDate
            {
                get
                {
                    return this.purgeDateField;
                }
                set
                {
                    this.purgeDateField = value;
                }
            }
            
            public string prescreenInd
            {
                get
                {
                    return this.prescreenIndField;
                }
                set
                {
                    this.prescreenIndField = value;
                }
            }
            
            public long prescreenId
            {
                get
                {
                    return this.prescreenIdField;
                }
                set
                {
                    this.prescreenIdField = value;
                }
            }
            
            public long expirationDate
            {
                get
                {
                    return this.expirationDateField;
                }
                set
                {
                    this.expirationDateField = value;
                }
            }
            
            public long creditTermNumber
            {
                get
                {
                    return this.creditTermNumberField;
                }
                set
                {
                    this.creditTermNumberField = value;
                }
            }
            
            public long creditLimit
            {
                get
                {
                    return this.creditLimitField;
                }
                set
                {
                    this.creditLimitField = value;
                }
            }
        }

        /// <summary>
        /// Acceptance group with the new account's ids, terms, address, name, birthdayDate and
        /// optional virtual card. Unlike OlpsGrpType, its prescreenId and prescreenInd are both
        /// strings.
        /// </summary>
        public class RespprescreenAcceptanceGrpType
        {
            
            private long accountNumberField;
            
            private long accountIdField;
            
            private AddressType addressField;
            
            private string applicationIdField;
            
            private string aprField;
            
            private long birthdayDateField;
            
            private long creditLimitField;
            
            private long creditTermNumberField;
            
            private string creditTermTypeField;
            
            /// <summary>
            /// A long logo here and in RespInstantCreditGrpType. Assigning it to an int logo
            /// elsewhere needs a cast that wraps in an unchecked context if the value exceeds
            /// 2147483647.
            /// </summary>
            private long logoField;
            
            private Nametype nameField;
            
            private VirtualCardType virtualCardField;
            
            /// <summary>
            /// A string here, while OlpsGrpType keeps prescreenId as a long, so matching the two
            /// needs long.Parse, which throws on an empty string.
            /// </summary>
            private string prescreenIdField;
            
            private string prescreenIndField;
            
            public VirtualCardType virtualCard
            {
                get
                {
                    return this.virtualCardField;
                }
                set
                {
                    this.virtualCardField = value;
                }
            }
            
            public Nametype name
            {
                get
                {
                    return this.nameField;
                }
                set
                {
                    this.nameField = value;
                }
            }
            
            public long logo
            {
                get
                {
                    return this.logoField;
                }
                set
                {
                    this.logoField = value;
                }
            }
            
            public string creditTermType
            {
                get
                {
                    return this.creditTermTypeField;
                }
                set
                {
                    this.creditTermTypeField = value;
                }
            }
            
            public long creditTermNumber
            {
                get
                {
                    return this.creditTermNumberField;
                }
                set
                {
                    this.creditTermNumberField = value;
                }
            }
            
            public long creditLimit
            {
                get
                {
                    return this.creditLimitField;
                }
                set
                {
                    this.creditLimitField = value;
                }
            }
            
            public long birthdayDate
            {
                get
                {
                    return this.birthdayDateField;
                }
                set
                {
                    this.birthdayDateField = value;
                }
            }
            
            public string apr
            {
                get
                {
                    return this.aprField;
                }
                set
                {
                    this.aprField = value;
                }
            }
            
            public string applicationId
            {
                get
                {
                    return this.applicationIdField;
                }
                set
                {
                    this.applicationIdField = value;
                }
            }
            
            public long accountNumber
            {
                get
                {
                    return this.accountNumberField;
                }
                set
                {
                    this.accountNumberField = value;
                }
            }
            
            public long accountId
            {
                get
                {
                    return this.accountIdField;
                }
                set
                {
                    this.accountIdField = value;
                }
            }
            
            public AddressType address
            {
                get
                {
                    return this.addressField;
                }
                set
                {
                    this.addressField = value;
                }
            }
            
            public string prescreenInd
            {
                get
                {
                    return this.prescreenIndField;
                }
                set
                {
                    this.prescreenIndField = value;
                }
            }
            
            public string prescreenId
            {
                get
                {
                    return this.prescreenIdField;
                }
                set
                {
                    this.prescreenIdField = value;
                }
            }
        }

        /// <summary>
        /// Instant credit group. It holds ids, address, name, birthdayDate, terms, apr, a
        /// balanceTransferEligibility string, an optional virtual card and an optional
        /// SecondSourceType. Each nested object is null until assigned.
        /// </summary>
        public class RespInstantCreditGrpType
        {
            
            private long accountNumberField;
            
            private long accountIdField;
            
            private AddressType addressField;
            
            private string applicationIdField;
            
            private string aprField;
            
            private string balanceTransferEligibilityField;
            
            private long birthdayDateField;
            
            private long creditLimitField;
            
            private long creditTermNumberField;
            
            private string creditTermTypeField;
            
            private long logoField;
            
            private Nametype nameField;
            
            /// <summary>
            /// Null unless a second source was supplied. When present, its creditLimit is a
            /// separate long from this group's own creditLimit, and neither one updates the other.
            /// </summary>
            private SecondSourceType secondSourceField;
            
            /// <summary>
            /// Backs the property named virtualCard. It reads null when no virtual card is
            /// attached.
            /// </summary>
            private VirtualCardType virtualCardTypeField;
            
            public VirtualCardType virtualCard
            {
                get
                {
                    return this.virtualCardTypeField;
                }
                set
                {
                    this.virtualCardTypeField = value;
                }
            }
            
            public long logo
            {
                get
                {
                    return this.logoField;
                }
                set
                {
                    this.logoField = value;
                }
            }
            
            public string creditTermType
            {
                get
                {
                    return this.creditTermTypeField;
                }
                set
                {
                    this.creditTermTypeField = value;
                }
            }
            
            public long creditTermNumber
            {
                get
                {
                    return this.creditTermNumberField;
                }
                set
                {
                    this.creditTermNumberField = value;
                }
            }
            
            public long creditLimit
            {
                get
                {
                    return this.creditLimitField;
                }
                set
                {
                    this.creditLimitField = value;
                }
            }
            
            public string balanceTransferEligibility
            {
                get
                {
                    return this.balanceTransferEligibilityField;
                }
                set
                {
                    this.balanceTransferEligibilityField = value;
                }
            }
            
            public string apr
            {
                get
                {
                    return this.aprField;
                }
                set
                {
                    this.aprField = value;
                }
            }
            
            public string applicationId
            {
                get
                {
                    return this.applicationIdField;
                }
                set
                {
                    this.applicationIdField = value;
                }
            }
            
            public AddressType address
            {
                get
                {
                    return this.addressField;
                }
                set
                {
                    this.addressField = value;
                }
            }
            
            public long accountNumber
            {
                get
                {
                    return this.accountNumberField;
                }
                set
                {
                    this.accountNumberField = value;
                }
            }
            
            public long accountId
            {
                get
                {
                    return this.accountIdField;
                }
                set
                {
                    this.accountIdField = value;
                }
            }
            
            public SecondSourceType secondSource
            {
                get
                {
                    return this.secondSourceField;
                }
                set
                {
                    this.secondSourceField = value;
                }
            }
            
            public Nametype name
            {
                get
                {
                    return this.nameField;
                }
                set
                {
                    this.nameField = value;
                }
            }
            
            public long birthdayDate
            {
                get
                {
                    return this.birthdayDateField;
                }
                set
                {
                    this.birthdayDateField = value;
                }
            }
        }

        /// <summary>
        /// Settable loyalty rewards used by Rewards. Point totals are strings and postDate is an
        /// int, unlike CurrentLoyaltyRewardsType.
        /// </summary>
        public class CurrentLoyaltyRewards
        {
            /// <summary>
            /// levelNumber is an int here, as in CurrentLoyaltyRewardsType, so only the point,
            /// amount and date fields need conversion when copying between the two.
            /// </summary>
            private int levelNumberField;
            
            private string totalPointsAvailableField;
            
            /// <summary>
            /// postDate is an int here; assigning from CurrentLoyaltyRewardsType.postDate, a long,
            /// needs an explicit cast.
            /// </summary>
            private int postDateField;
            
            private string descriptionField;
            
            private string pendingRewardAmountField;
            
            public int levelNumber
            {
                get
                {
                    return this.levelNumberField;
                }
                set
                {
                    this.levelNumberField = value;
                }
            }
            
            public string totalPointsAvailable
            {
                get
                {
                    return this.totalPointsAvailableField;
                }
                set
                {
                    this.totalPointsAvailableField = value;
                }
            }
            
            public int postDate
            {
                get
                {
                    return this.postDateField;
                }
                set
                {
                    this.postDateField = value;
                }
            }
            
            public string description
            {
                get
                {
                    return this.descriptionField;
                }
                set
                {
                    this.descriptionField = value;
                }
            }
            
            public string pendingRewardAmount
            {
                get
                {
                    return this.pendingRewardAmountField;
                }
                set
                {
                    this.pendingRewardAmountField = value;
                }
            }
        }

        /// <summary>
        /// String-based counterpart of NextLoyaltyRewardsType, held by Rewards. levelNumber is an
        /// int, while totals and thresholds are strings, so arithmetic on them needs long.Parse
        /// first.
        /// </summary>
        public class NextLoyaltyRewards
        {
            private int levelNumberField;
            
            private string totalPointsAvailableField;
            
            private string descriptionField;
            
            private string spendRequiredNextLevelField;
            
            private string pointsRequiredNextRewardsField;
            
            public int levelNumber
            {
                get
                {
                    return this.levelNumberField;
                }
                set
                {
                    this.levelNumberField = value;
                }
            }
            
            public string totalPointsAvailable
            {
                get
                {
                    return this.totalPointsAvailableField;
                }
                set
                {
                    this.totalPointsAvailableField = value;
                }
            }
            
            public string description
            {
                get
                {
                    return this.descriptionField;
                }
                set
                {
                    this.descriptionField = value;
                }
            }
            
            public string spendRequiredNextLevel
            {
                get
                {
                    return this.spendRequiredNextLevelField;
                }
                set
                {
                    this.spendRequiredNextLevelField = value;
                }
            }
            
            public string pointsRequiredNextRewards
            {
                get
                {
                    return this.pointsRequiredNextRewardsField;
                }
                set
                {
                    this.pointsRequiredNextRewardsField = value;
                }
            }
        }

        /// <summary>
        /// Settable rewards block used by AccountSummary. RewardsType, used by AccountSummaryType,
        /// has the same shape.
        /// </summary>
        public class Rewards
        {
            
            /// <summary>
            /// certificateCount is an int that reads 0 when unset. It is independent of any
            /// certificate array, so it need not match the length of
            /// AccLookupResp_CertificateType.certificateBlock.
            /// </summary>
            private int certificateCountField;
            
            private CurrentLoyaltyRewards currentLoyaltyRewardsField;
            
            private NextLoyaltyRewards nextLoyaltyRewardsField;
            
            public int certificateCount
            {
                get
                {
                    return this.certificateCountField;
                }
                set
                {
                    this.certificateCountField = value;
                }
            }
            
            public CurrentLoyaltyRewards currentLoyaltyRewards
            {
                get
                {
                    return this.currentLoyaltyRewardsField;
                }
                set
                {
                    this.currentLoyaltyRewardsField = value;
                }
            }
            
            public NextLoyaltyRewards nextLoyaltyRewards
            {
                get
                {
                    return this.nextLoyaltyRewardsField;
                }
                set
                {
                    this.nextLoyaltyRewardsField = value;
                }
            }
        }

        /// <summary>
        /// Rewards block of AccountSummaryType.
        /// </summary>
        public class RewardsType
        {
            
            private int certificateCountField;
            
            /// <summary>
            /// Holds CurrentLoyaltyRewardsType, whose point and amount fields are longs. Rewards,
            /// by contrast, holds CurrentLoyaltyRewards with strings, so the two rewards blocks
            /// cannot share nested objects.
            /// </summary>
            private CurrentLoyaltyRewardsType currentLoyaltyRewardsField;
            
            private NextLoyaltyRewardsType nextLoyaltyRewardsField;
            
            public int certificateCount
            {
                get
                {
                    return this.certificateCountField;
                }
                set
                {
                    this.certificateCountField = value;
                }
            }
            
            public NextLoyaltyRewardsType nextLoyaltyRewards
            {
                get
                {
                    return this.nextLoyaltyRewardsField;
                }
                set
                {
                    this.nextLoyaltyRewardsField = value;
                }
            }
            
            public CurrentLoyaltyRewardsType currentLoyaltyRewards
            {
                get
                {
                    return this.currentLoyaltyRewardsField;
                }
                set
                {
                    this.currentLoyaltyRewardsField = value;
                }
            }
        }

        /// <summary>
        /// Prescreen entry held by PrescreensType. Its three properties expose getters only, so
        /// code outside the class cannot assign name, demographics or address through them.
        /// </summary>
        public class PrescreenType
        {
            
            private AddressType addressField;
            
            /// <summary>
            /// AuthBuyerDemographicsType carries just a birth date and a relationship string. It
            /// has no income or ssn fields, unlike ApplicantDemographicsType.
            /// </summary>
            private AuthBuyerDemographicsType demographicsField;
            
            private Nametype nameField;
            
            public Nametype name
            {
                get
                {
                    return this.nameField;
                }
            }
            
            public AuthBuyerDemographicsType demographics
            {
                get
                {
                    return this.demographicsField;
                }
            }
            
            public AddressType address
            {
                get
                {
                    return this.addressField;
                }
            }
        }

        /// <summary>
        /// Despite the plural name, it holds a single PrescreenType, not a collection. Code should
        /// read one item rather than iterate.
        /// </summary>
        public class PrescreensType
        {
            
            private PrescreenType prescreensField;
            
            public PrescreenType prescreens
            {
                get
                {
                    return this.prescreensField;
                }
                set
                {
                    this.prescreensField = value;
                }
            }
        }

        /// <summary>
        /// Holds one PreQualificationType, not a collection. As with PrescreensType, the wrapper
        /// and its item may each be null.
        /// </summary>
        public class PreQualificationsType
        {
            
            private PreQualificationType prequalificationField;
            
            public PreQualificationType prequalification
            {
                get
                {
                    return this.prequalificationField;
                }
                set
                {
                    this.prequalificationField = value;
                }
            }
        }

        /// <summary>
        /// Prequalification entry with getter-only properties. As in PrescreenType, callers outside
        /// the class can read name, demographics and address but cannot set them through these
        /// properties.
        /// </summary>
        public class PreQualificationType
        {
            
            private Nametype addressField;
            
            private AuthBuyerDemographicsType demographicsField;
            
            private Nametype nameField;
            
            public Nametype name
            {
                get
                {
                    return this.nameField;
                }
            }
            
            public AuthBuyerDemographicsType demographics
            {
                get
                {
                    return this.demographicsField;
                }
            }
            
            public Nametype address
            {
                get
                {
                    return this.addressField;
                }
            }
        }

        /// <summary>
        /// Virtual card details. The account number and the amount fields creditLimit, authAllowed
        /// and transactionAmount are longs that read 0 when unset. cvc2, expirationDate and
        /// expirationType are strings, and expirationValue is a long that pairs with
        /// expirationType.
        /// </summary>
        public class VirtualCardType
        {
            
            private long accountNumberField;
            
            /// <summary>
            /// Kept as a string, so leading zeros in the value are preserved, unlike the numeric id
            /// fields elsewhere in the file.
            /// </summary>
            private string cvc2Field;
            
            /// <summary>
            /// expirationDate is text, while expirationValue is a long next to a separate
            /// expirationType string. This class does not keep these three consistent with one
            /// another.
            /// </summary>
            private string expirationDateField;
            
            private string expirationTypeField;
            
            private long expirationValueField;
            
            private long authAllowedField;
            
            private long creditLimitField;
            
            private long transactionAmountField;
            
            public long transactionAmount
            {
                get
                {
                    return this.transactionAmountField;
                }
                set
                {
                    this.transactionAmountField = value;
                }
            }
            
            public long creditLimit
            {
                get
                {
                    return this.creditLimitField;
                }
                set
                {
                    this.creditLimitField = value;
                }
            }
            
            public long authAllowed
            {
                get
                {
                    return this.authAllowedField;
                }
                set
                {
                    this.authAllowedField = value;
                }
            }
            
            public long expirationValue
            {
                get
                {
                    return this.expirationValueField;
                }
                set
                {
                    this.expirationValueField = value;
                }
            }
            
            public string expirationType
            {
                get
                {
                    return this.expirationTypeField;
                }
                set
                {
                    this.expirationTypeField = value;
                }
            }
            
            public string expirationDate
            {
                get
                {
                    return this.expirationDateField;
                }
                set
                {
                    this.expirationDateField = value;
                }
            }
            
            public string cvc2
            {
                get
                {
                    return this.cvc2Field;
                }
                set
                {
                    this.cvc2Field = value;
                }
            }
            
            public long accountNumber
            {
                get
                {
                    return this.accountNumberField;
                }
                set
                {
                    this.accountNumberField = value;
                }
            }
        }

        /// <summary>
        /// Second-source offer data. source, type and url are plain strings with no format checks
        /// here, and creditLimit is a long that reads 0 when unset.
        /// </summary>
        public class SecondSourceType
        {
            
            private string sourceField;
            
            private string typeField;
            
            private string urlField;
            
            private long creditLimitField;
            
            public long creditLimit
            {
                get
                {
                    return this.creditLimitField;
                }
                set
                {
                    this.creditLimitField = value;
                }
            }
            
            public string url
            {
                get
                {
                    return this.urlField;
                }
                set
                {
                    this.urlField = value;
                }
            }
            
            public string type
            {
                get
                {
                    return this.typeField;
                }
                set
                {
                    this.typeField = value;
                }
            }
            
            public string source
            {
                get
                {
                    return this.sourceField;
                }
                set
                {
                    this.sourceField = value;
                }
            }
        }

        /// <summary>
        /// Reject details with three read-only string properties: bureauCode, bureauScore and
        /// rejectReasons. Outside code cannot assign them through these properties, and bureauScore
        /// stays text, so numeric use needs a parse.
        /// </summary>
        public class RejectReasonType
        {
            
            private string bureauCodeField;
            
            private string bureauScoreField;
            
            private string rejectReasonsField;
            
            public string bureauCode
            {
                get
                {
                    return this.bureauCodeField;
                }
            }
            
            public string bureauScore
            {
                get
                {
                    return this.bureauScoreField;
                }
            }
            
            public string rejectReasons
            {
                get
                {
                    return this.rejectReasonsField;
                }
            }
        }

        /// <summary>
        /// Additional buyer inside the QuickCredit, PrescreenAcceptance and InstantCredit requests.
        /// It pairs a Nametype with AuthBuyerDemographicsType, and both stay null until set.
        /// </summary>
        public class AuthBuyerType
        {
            
            private Nametype nameField;
            
            private AuthBuyerDemographicsType demographicsField;

            public AuthBuyerDemographicsType demographics
            {
                get
                {
                    return this.demographicsField;
                }
                set
                {
                    this.demographicsField = value;
                }
            }
            
            public Nametype name
            {
                get
                {
                    return this.nameField;
                }
                set
                {
                    this.nameField = value;
                }
            }
        }

        /// <summary>
        /// Joint applicant inside InstantCreditRequestType. It uses AddressType,
        /// ApplicantDemographicsType, Nametype and JoinApplicantPhoneNumberType, whose single home
        /// number is a non-nullable long.
        /// </summary>
        public class JointApplicantType
        {
            
            private AddressType addressField;
            
            private ApplicantDemographicsType demographicsField;
            
            private Nametype nameField;
            
            /// <summary>
            /// JoinApplicantPhoneNumberType has one home number only; cell and business numbers
            /// exist only on PrimaryApplicantPhoneNumberType.
            /// </summary>
            private JoinApplicantPhoneNumberType phoneNumberField;
            
            public AddressType address
            {
                get
                {
                    return this.addressField;
                }
                set
                {
                    this.addressField = value;
                }
            }
            
            public ApplicantDemographicsType demographics
            {
                get
                {
                    return this.demographicsField;
                }
                set
                {
                    this.demographicsField = value;
                }
            }
            
            public Nametype name
            {
                get
                {
                    return this.nameField;
                }
                set
                {
                    this.nameField = value;
                }
            }
            
            public JoinApplicantPhoneNumberType phoneNumber
            {
                get
                {
                    return this.phoneNumberField;
                }
                set
                {
                    this.phoneNumberField = value;
                }
            }
        }

        /// <summary>
        /// Quick credit applicant. It shares Nametype, ApplicantDemographicsType and
        /// PrimaryApplicantPhoneNumberType with PrimaryApplicantType but swaps in
        /// QuickCreditAddressType, which carries only houseNumber and zipCode.
        /// </summary>
        public class QuickCreditPrimaryApplicantType
        {
            private Nametype nameField;
            
            private QuickCreditAddressType addressField;
            
            private ApplicantDemographicsType demographicsField;
            
            private PrimaryApplicantPhoneNumberType phoneNumberField;
            
            public Nametype name
            {
                get
                {
                    return this.nameField;
                }
                set
                {
                    this.nameField = value;
                }
            }
            
            public QuickCreditAddressType address
            {
                get
                {
                    return this.addressField;
                }
                set
                {
                    this.addressField = value;
                }
            }
            
            public ApplicantDemographicsType demographics
            {
                get
                {
                    return this.demographicsField;
                }
                set
                {
                    this.demographicsField = value;
                }
            }
            
            public PrimaryApplicantPhoneNumberType phoneNumber
            {
                get
                {
                    return this.phoneNumberField;
                }
                set
                {
                    this.phoneNumberField = value;
                }
            }
        }

        /// <summary>
        /// Full applicant used by the prescreen, prescreen acceptance and instant credit requests.
        /// The field names carry a PrimaryApplicant prefix with mixed casing, while the properties
        /// use the plain names name, address, demographics and phoneNumber.
        /// </summary>
        public class PrimaryApplicantType
        {
            /// <summary>
            /// Backs the name property. The prefixed field names differ in casing from one another
            /// (PrimaryApplicantName, PrimaryApplicantaddress, primaryApplicantphoneNumber), so a
            /// search must match each exact spelling.
            /// </summary>
            private Nametype PrimaryApplicantNameField;
            
            private PrimaryApplicantAddressType PrimaryApplicantaddressField;
            
            private ApplicantDemographicsType PrimaryApplicantdemographicsField;
            
            private PrimaryApplicantPhoneNumberType primaryApplicantphoneNumberField;
            
            public Nametype name
            {
                get
                {
                    return this.PrimaryApplicantNameField;
                }
                set
                {
                    this.PrimaryApplicantNameField = value;
                }
            }
            
            public PrimaryApplicantAddressType address
            {
                get
                {
                    return this.PrimaryApplicantaddressField;
                }
                set
                {
                    this.PrimaryApplicantaddressField = value;
                }
            }
            
            public ApplicantDemographicsType demographics
            {
                get
                {
                    return this.PrimaryApplicantdemographicsField;
                }
                set
                {
                    this.PrimaryApplicantdemographicsField = value;
                }
            }
            
            public PrimaryApplicantPhoneNumberType phoneNumber
            {
                get
                {
                    return this.primaryApplicantphoneNumberField;
                }
                set
                {
                    this.primaryApplicantphoneNumberField = value;
                }
            }
        }

        /// <summary>
        /// Address with both free-form lines (address1, address2) and parsed parts (prefix,
        /// houseNumber, streetName, streettype, suffix, apartmentNumber, poBoxNumber, ruralRoute).
        /// It also has city, state, a nullable long zipCode, a postalCode string and country. The
        /// class does not keep the free-form and parsed forms in agreement.
        /// </summary>
        public class PrimaryApplicantAddressType
        {
            
            private string address1Field;
            
            private string address2Field;
            
            private string prefixField;
            
            /// <summary>
            /// Null by default, so an address given only as free-form lines or a PO box can leave
            /// houseNumber unset. A number stored here drops any letters or leading zeros.
            /// </summary>
            private Nullable<long> houseNumberField = default(Nullable<long>);
            
            private string streetNameField;
            
            private string streettypeField;
            
            private string suffixField;
            
            private string apartmentNumberField;
            
            private string poBoxNumberField;
            
            private string ruralRouteField;
            
            private string cityField;
            
            private string stateField;
            
            /// <summary>
            /// Numeric zip beside a separate postalCode string. A code containing letters fits only
            /// in postalCode, and a numeric code loses its leading zeros here.
            /// </summary>
            private Nullable<long> zipCodeField;
            
            /// <summary>
            /// Text form of the postal code, independent of zipCode. Setting one does not fill the
            /// other.
            /// </summary>
            private string postalCodeField;
            
            private string countryField;
            
            public string address1
            {
                get
                {
                    return this.address1Field;
                }
                set
                {
                    this.address1Field = value;
                }
            }
            
            public string address2
            {
                get
                {
                    return this.address2Field;
                }
                set
                {
                    this.address2Field = value;
                }
            }
            
            public string prefix
            {
                get
                {
                    return this.prefixField;
                }
                set
                {
                    this.prefixField = value;
                }
            }
            
            public Nullable<long> houseNumber
            {
                get
                {
                    return this.houseNumberField;
                }
                set
                {
                    this.houseNumberField = value;
                }
            }
            
            public string streetName
            {
                get
                {
                    return this.streetNameField;
                }
                set
                {
                    this.streetNameField = value;
                }
            }
            
            public string streettype
            {
                get
                {
                    return this.streettypeField;
                }
                set
                {
                    this.streettypeField = value;
                }
            }
            
            public string suffix
            {
                get
                {
                    return this.suffixField;
                }
                set
                {
                    this.suffixField = value;
                }
            }
            
            public string apartmentNumber
            {
                get
                {
                    return this.apartmentNumberField;
                }
                set
                {
                    this.apartmentNumberField = value;
                }
            }
            
            public string poBoxNumber
            {
                get
                {
                    return this.poBoxNumberField;
                }
                set
                {
                    this.poBoxNumberField = value;
                }
            }
            
            public string ruralRoute
            {
                get
                {
                    return this.ruralRouteField;
                }
                set
                {
                    this.ruralRouteField = value;
                }
            }
            
            public string city
            {
                get
                {
                    return this.cityField;
                }
                set
                {
                    this.cityField = value;
                }
            }
            
            public string state
            {
                get
                {
                    return this.stateField;
                }
                set
                {
                    this.stateField = value;
                }
            }
            
            public Nullable<long> zipCode
            {
                get
                {
                    return this.zipCodeField;
                }
                set
                {
                    this.zipCodeField = value;
                }
            }
            
            public string postalCode
            {
                get
                {
                    return this.postalCodeField;
                }
                set
                {
                    this.postalCodeField = value;
                }
            }
            
            public string country
            {
                get
                {
                    return this.countryField;
                }
                set
                {
                    this.countryField = value;
                }
            }
        }

        /// <summary>
        /// Reduced address for QuickCreditPrimaryApplicantType, holding just a nullable houseNumber
        /// and zipCode. Both start as null, so a quick credit applicant may send neither.
        /// </summary>
        public class QuickCreditAddressType
        {
            
            private Nullable<long> houseNumberField = default(Nullable<long>);
            
            private Nullable<long> zipCodeField;
            
            public Nullable<long> houseNumber
            {
                get
                {
                    return this.houseNumberField;
                }
                set
                {
                    this.houseNumberField = value;
                }
            }
            
            public Nullable<long> zipCode
            {
                get
                {
                    return this.zipCodeField;
                }
                set
                {
                    this.zipCodeField = value;
                }
            }
        }

        /// <summary>
        /// Wraps one customerFacingInd string. The reference on the request can be null, or the
        /// object can exist with a null string; these are two distinct states.
        /// </summary>
        public class IndicatorsType
        {
            
            private string customerFacingIndField;
            
            public string customerFacingInd
            {
                get
                {
                    return this.customerFacingIndField;
                }
                set
                {
                    this.customerFacingIndField = value;
                }
            }
        }

        /// <summary>
        /// Name parts used across requests and responses. firstName and lastName start as null like
        /// middleInitial, and no length is enforced, so a middle "initial" can hold more than one
        /// character.
        /// </summary>
        public class Nametype
        {
            /// <summary>
            /// The explicit null matches the default for a string field. It changes nothing in
            /// behaviour.
            /// </summary>
            private string middleInitialField = null;

            private string firstNameField;
            
            private string lastNameField;
            
            public string firstName
            {
                get
                {
                    return this.firstNameField;
                }
                set
                {
                    this.firstNameField = value;
                }
            }

            public string middleInitial
            {
                get
                {
                    return this.middleInitialField;
                }
                set
                {
                    this.middleInitialField = value;
                }
            }

            public string lastName
            {
                get
                {
                    return this.lastNameField;
                }
                set
                {
                    this.lastNameField = value;
                }
            }
        }

        /// <summary>
        /// Home, cell and business phone numbers as Nullable&lt;long&gt;, each null until set. The
        /// business field is declared before the properties and the home and cell fields after
        /// them, which C# allows since field order within a class does not affect access.
        /// </summary>
        public class PrimaryApplicantPhoneNumberType
        {
            
            private Nullable<long> businessPhoneField = default(Nullable<long>);
            
            /// <summary>
            /// Reads homePhoneField, which is declared at the end of the class. A ten-digit number
            /// exceeds int.MaxValue (2147483647) but fits in a long, and separators and leading
            /// zeros are not kept.
            /// </summary>
            public Nullable<long> home
            {
                get
                {
                    return this.homePhoneField;
                }
                set
                {
                    this.homePhoneField = value;
                }
            }
            
            public Nullable<long> cell
            {
                get
                {
                    return this.cellPhoneField;
                }
                set
                {
                    this.cellPhoneField = value;
                }
            }

            public Nullable<long> business
            {
                get
                {
                    return this.businessPhoneField;
                }
                set
                {
                    this.businessPhoneField = value;
                }
            }
            /// <summary>
            /// Declared after the properties that read it; it starts as null via
            /// default(Nullable&lt;long&gt;), as does cellPhoneField below.
            /// </summary>
            private Nullable<long> homePhoneField = default(Nullable<long>);

            private Nullable<long> cellPhoneField = default(Nullable<long>);
        }

        /// <summary>
        /// Joint applicant phone holder with one non-nullable home number. An unset value reads 0,
        /// so "no number" and 0 look the same here, unlike the nullable numbers of
        /// PrimaryApplicantPhoneNumberType.
        /// </summary>
        public class JoinApplicantPhoneNumberType
        {
            
            private long homephoneField;
            
            public long home
            {
                get
                {
                    return this.homephoneField;
                }
                set
                {
                    this.homephoneField = value;
                }
            }
        }

        /// <summary>
        /// Applicant demographics used by the primary, quick credit and joint applicants.
        /// incomeAmount, birthDate and ssn are Nullable&lt;long&gt; that start as null, and
        /// incomeInd is a free string.
        /// </summary>
        public class ApplicantDemographicsType
        {
            
            /// <summary>
            /// Whole units only. An income of 52000.50 must be converted before assignment, and
            /// (long)52000.50m truncates to 52000.
            /// </summary>
            private Nullable<long> incomeAmountField = default(Nullable<long>);
            
            private Nullable<long> birthDateField;
            
            private string incomeIndField;
            
            /// <summary>
            /// A nullable long, so null means not supplied. Leading zeros are dropped: 012345678 is
            /// stored as 12345678 and must be padded back if shown as text.
            /// </summary>
            private Nullable<long> ssnField;
            
            public Nullable<long> ssn
            {
                get
                {
                    return this.ssnField;
                }
                set
                {
                    this.ssnField = value;
                }
            }
            
            public Nullable<long> birthDate
            {
                get
                {
                    return this.birthDateField;
                }
                set
                {
                    this.birthDateField = value;
                }
            }

            public Nullable<long> incomeAmount
            {
                get
                {
                    return this.incomeAmountField;
                }
                set
                {
                    this.incomeAmountField = value;
                }
            }
            
            public string incomeInd
            {
                get
                {
                    return this.incomeIndField;
                }
                set
                {
                    this.incomeIndField = value;
                }
            }
        }

        /// <summary>
        /// Demographics for additional buyers. It holds a nullable birth date and a free-form
        /// relationship string, with none of the income or ssn fields that
        /// ApplicantDemographicsType has.
        /// </summary>
        public class AuthBuyerDemographicsType
        {
            
            /// <summary>
            /// Null until assigned, so a buyer record can be sent without a birth date. No date
            /// format is applied to the long value.
            /// </summary>
            private Nullable<long> birthDateField;
            
            private string relationshipField;
            
            public string relationship
            {
                get
                {
                    return this.relationshipField;
                }
                set
                {
                    this.relationshipField = value;
                }
            }
            
            public Nullable<long> birthDate
            {
                get
                {
                    return this.birthDateField;
                }
                set
                {
                    this.birthDateField = value;
                }
            }
        }
    }
}
