/*
 * Defines the XML message classes for requests whose root elements are AESDKRegistrationRequest,
 * TransRequest, CancelLastTransRequest and CloseTransactionRequest, along with every nested
 * section they carry. BillingAddress and ShippingAddress also have JSON keys. Every value is a
 * string or a nested object, so none of these classes parse, format or validate anything: the
 * serializer writes exactly what a caller assigns. XmlSerializer uses the XmlRoot and XmlElement
 * names to map classes to elements. A null property is left out of the output, while an empty
 * string still produces an empty element. TransRequest is the only type with behaviour, a
 * constructor that builds several nested sections in advance so callers can fill deep fields
 * without null checks. List properties marked XmlElement are written as repeated sibling elements
 * with no extra wrapper.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;



namespace TransactionManager.MessageBuilder
{
    /// <summary>
    /// APITransDetails holds no data or methods of its own and only groups the message classes, so
    /// outside code refers to them as APITransDetails.TransRequest, APITransDetails.BillingAddress
    /// and so on. Each nested class names its own XML element through XmlRoot or XmlElement, so the
    /// outer class name never appears in the serialized output.
    /// </summary>
    public class APITransDetails
    {
        #region Registration Request

        /// <summary>
        /// Serialized on its own, this class produces a root element named AESDKRegistrationRequest
        /// rather than the class name, because XmlRoot overrides it. All six members are plain
        /// strings. Nothing here checks that PrimaryUrl or SecondaryUrl are well-formed URLs or
        /// that ConfigFilePath names an existing file.
        /// </summary>
        [XmlRoot(ElementName = "AESDKRegistrationRequest")]
        public class RegistrationRequest
        {
            //5.0.2.24
            [XmlElement(ElementName = "POSID")]
            public string POSID { get; set; }

            /// <summary>
            /// CorpID also appears on TransRequest as a separate property, so setting it here does
            /// not fill the one on a transaction request.
            /// </summary>
            [XmlElement(ElementName = "CorpID")]
            public string CorpID { get; set; }
            //  5.0.2.24 ends

            [XmlElement(ElementName = "PrimaryUrl")]
            public string PrimaryUrl { get; set; }

            /// <summary>
            /// SecondaryUrl is independent of PrimaryUrl; nothing in this class chooses between
            /// them or falls back from one to the other.
            /// </summary>
            [XmlElement(ElementName = "SecondaryUrl")]
            public string SecondaryUrl { get; set; }

            [XmlElement(ElementName = "CommunicationType")]
            public string CommunicationType { get; set; }

            /// <summary>
            /// ConfigFilePath is carried as text only; this class never opens or reads the path.
            /// </summary>
            [XmlElement(ElementName = "ConfigFilePath")]
            public string ConfigFilePath { get; set; }
        }


        #endregion

        #region TransAmountDetails


        /// <summary>
        /// Every amount is held as a string, so no rounding, scaling or sign check happens here:
        /// "12.50" is serialized as "12.50" and "12.5" as "12.5". Amounts left null are omitted, so
        /// the output carries only the amounts that were set. TransRequest does not create this
        /// object in its constructor, so the whole element is absent until a caller assigns one.
        /// </summary>
        [XmlRoot(ElementName = "TransAmountDetails")]
        public class TransAmountDetails
        {
            [XmlElement(ElementName = "ServicesTotalAmount")]
            public string ServicesTotalAmount { get; set; }

            [XmlElement(ElementName = "ProductTotalAmount")]
            public string ProductTotalAmount { get; set; }

            [XmlElement(ElementName = "TaxAmount")]
            public string TaxAmount { get; set; }

            [XmlElement(ElementName = "Discount")]
            public string Discount { get; set; }

            [XmlElement(ElementName = "EBTAmount")]
            public string EBTAmount { get; set; }

            [XmlElement(ElementName = "FSAAmount")]
            public string FSAAmount { get; set; }

            [XmlElement(ElementName = "DutyTotalAmount")]
            public string DutyTotalAmount { get; set; }

            [XmlElement(ElementName = "DonationAmount")]
            public string DonationAmount { get; set; }

            [XmlElement(ElementName = "FreightTotalAmount")]
            public string FreightTotalAmount { get; set; }

            [XmlElement(ElementName = "AlternateTaxAmount")]
            public string AlternateTaxAmount { get; set; }

            [XmlElement(ElementName = "TipAmount")]
            public string TipAmount { get; set; }

            [XmlElement(ElementName = "CashBackAmount")]
            public string CashBackAmount { get; set; }

            [XmlElement(ElementName = "CashBackFees")]
            public string CashBackFees { get; set; }

            [XmlElement(ElementName = "TenderAmount")]
            public string TenderAmount { get; set; }

            /// <summary>
            /// TransactionTotal is not derived from the other amounts. For example, setting
            /// ProductTotalAmount to "10.00" and TaxAmount to "0.80" leaves TransactionTotal null
            /// unless it is set to "10.80" separately, and nothing here detects a total that
            /// disagrees with its parts.
            /// </summary>
            [XmlElement(ElementName = "TransactionTotal")]
            public string TransactionTotal { get; set; }

            [XmlElement(ElementName = "ConvenienceFees")]
            public string ConvenienceFees { get; set; }

            [XmlElement(ElementName = "OTCAmount")]
            public string OTCAmount { get; set; }

            [XmlElement(ElementName = "FoodAmount")]
            public string FoodAmount { get; set; }

            [XmlElement(ElementName = "OtherAmount")]
            public string OtherAmount { get; set; }

            [XmlElement(ElementName = "TotalTicketTaxAmount")]
            public string TotalTicketTaxAmount { get; set; }

            [XmlElement(ElementName = "CoPaymentAmount")]
            public string CoPaymentAmount { get; set; }

            [XmlElement(ElementName = "DentalAmount")]
            public string DentalAmount { get; set; }

            [XmlElement(ElementName = "HealthCareAmount")]
            public string HealthCareAmount { get; set; }

            [XmlElement(ElementName = "PrescriptionAmount")]
            public string PrescriptionAmount { get; set; }

            [XmlElement(ElementName = "VisionOpticalAmount")]
            public string VisionOpticalAmount { get; set; }
        }

        #endregion

        #region GiftCardList
        /// <summary>
        /// GiftCard carries one card's number, track data, amount and dates, all as strings written
        /// exactly as assigned. No date format is enforced, so the text must already be in the form
        /// the receiver expects.
        /// </summary>
        [XmlRoot(ElementName = "GiftCard")]
        public class GiftCard
        {
            [XmlElement(ElementName = "GiftCardNumber")]
            public string GiftCardNumber { get; set; }

            /// <summary>
            /// GiftTrack2Data is separate from TrackDataDetails on TransRequest; filling one does
            /// not fill the other.
            /// </summary>
            [XmlElement(ElementName = "GiftTrack2Data")]
            public string GiftTrack2Data { get; set; }

            [XmlElement(ElementName = "Amount")]
            public string Amount { get; set; }
            //5.0.2.24
            [XmlElement(ElementName = "CardActivationDate")]
            public string CardActivationDate { get; set; }
            /// <summary>
            /// Activation and expiration dates are separate strings, and nothing checks their
            /// order: an expiration earlier than the activation date serializes without complaint.
            /// </summary>
            [XmlElement(ElementName = "CardExpirationDate")]
            public string CardExpirationDate { get; set; }
            //5.0.2.24 ends
        }

        /// <summary>
        /// GiftCardList holds a single GiftCard property, not a List, so it serializes at most one
        /// GiftCard child element. TransRequest's constructor creates both the GiftCardList and its
        /// GiftCard, so an untouched request still carries an empty GiftCardList element containing
        /// an empty GiftCard.
        /// </summary>
        [XmlRoot(ElementName = "GiftCardList")]
        public class GiftCardList
        {
            [XmlElement(ElementName = "GiftCard")]
            public GiftCard GiftCard { get; set; }
        }

        #endregion

        #region BillingandShipping Address

        /// <summary>
        /// BillingAddress maps to XML through its XmlElement names and to JSON through the
        /// numeric-style JsonProperty keys; each serializer ignores the other's attributes.
        /// Properties without a JsonProperty, such as BillingAddressLine3, BillingProvince,
        /// BillingOtherNumber and BillingAddressNote, use their C# names as JSON keys.
        /// BillingFirstName is marked IsNullable, so when it is null XmlSerializer writes an
        /// element with xsi:nil="true" instead of omitting it. It is the only member in this class
        /// with that flag. TransRequest creates this object in its constructor.
        /// </summary>
        [XmlRoot(ElementName = "BillingAddress")]
        public class BillingAddress
        {
            //5.0.2.01  Billing First Name deprecated.
            [XmlElement(ElementName = "BillingFirstName", IsNullable = true)]
            [JsonProperty("6.1")]
            public string BillingFirstName { get; set; }
            //5.0.2.01  ends

            [XmlElement(ElementName = "BillingMiddleName")]
            [JsonProperty("6.2")]
            public string BillingMiddleName { get; set; }

            /// <summary>
            /// Middle and last names lack the IsNullable flag, so when null they are dropped from
            /// the XML, while a null first name still leaves a nil element behind.
            /// </summary>
            [XmlElement(ElementName = "BillingLastName")]
            [JsonProperty("6.3")]
            public string BillingLastName { get; set; }


            [XmlElement(ElementName = "BillingAddressLine1")]
            [JsonProperty("6.4")]
            public string BillingAddressLine1 { get; set; }

            [XmlElement(ElementName = "BillingAddressLine2")]
            [JsonProperty("6.5")]
            public string BillingAddressLine2 { get; set; }

            [XmlElement(ElementName = "BillingAddressLine3")]
            public string BillingAddressLine3 { get; set; }

            /// <summary>
            /// BillingZip is declared before BillingCity, so with Newtonsoft's default
            /// declaration-order output the key "6.9" comes before "6.6" through "6.8". Reordering
            /// these properties changes the key order in the JSON and the element order in the XML.
            /// </summary>
            [XmlElement(ElementName = "BillingZip")]
            [JsonProperty("6.9")]
            public string BillingZip { get; set; }

            [XmlElement(ElementName = "BillingCity")]
            [JsonProperty("6.6")]
            public string BillingCity { get; set; }

            [XmlElement(ElementName = "BillingState")]
            [JsonProperty("6.7")]
            public string BillingState { get; set; }

            /// <summary>
            /// BillingProvince is an element of its own beside BillingState; nothing here picks one
            /// over the other. It has no numeric JSON key, so JSON uses its property name.
            /// </summary>
            [XmlElement(ElementName = "BillingProvince")]
            public string BillingProvince { get; set; }

            [XmlElement(ElementName = "BillingCountry")]
            [JsonProperty("6.8")]
            public string BillingCountry { get; set; }

            /// <summary>
            /// The mobile number has a numeric JSON key, while BillingOtherNumber below does not.
            /// </summary>
            [XmlElement(ElementName = "BillingMobileNumber")]
            [JsonProperty("6.10")]
            public string BillingMobileNumber { get; set; }

            [XmlElement(ElementName = "BillingOtherNumber")]
            public string BillingOtherNumber { get; set; }


            /// <summary>
            /// The email is not validated; any text, including an empty string, is written as
            /// given.
            /// </summary>
            [XmlElement(ElementName = "BillingEmailId")]
            [JsonProperty("6.11")]
            public string BillingEmailId { get; set; }

            [XmlElement(ElementName = "BillingAddressNote")]
            public string BillingAddressNote { get; set; }
        }

        /// <summary>
        /// ShippingAddress has the same fields as BillingAddress except the note, with its own
        /// range of JSON keys. ShippingFirstName has no IsNullable flag, so a null shipping first
        /// name is omitted from the XML rather than written as nil. TransRequest creates this
        /// object in its constructor. It is separate from the list of addresses held under
        /// ShippingInfo.
        /// </summary>
        [XmlRoot(ElementName = "ShippingAddress")]
        public class ShippingAddress
        {
            //5.0.2.01  BShipping first name deprecated
            [XmlElement(ElementName = "ShippingFirstName")]
            [JsonProperty("6.17")]
            public string ShippingFirstName { get; set; }
            //5.0.2.01 ends-ype

            [XmlElement(ElementName = "ShippingMiddleName")]
            [JsonProperty("6.18")]
            public string ShippingMiddleName { get; set; }

            [XmlElement(ElementName = "ShippingLastName")]
            [JsonProperty("6.19")]
            public string ShippingLastName { get; set; }

            [XmlElement(ElementName = "ShippingAddressLine1")]
            [JsonProperty("6.20")]
            public string ShippingAddressLine1 { get; set; }

            [XmlElement(ElementName = "ShippingAddressLine2")]
            [JsonProperty("6.21")]
            public string ShippingAddressLine2 { get; set; }

            [XmlElement(ElementName = "ShippingAddressLine3")]
            public string ShippingAddressLine3 { get; set; }

            /// <summary>
            /// As with billing, the zip is declared before the city, so its JSON key is written
            /// ahead of the city, state and country keys.
            /// </summary>
            [XmlElement(ElementName = "ShippingZip")]
            [JsonProperty("6.25")]
            public string ShippingZip { get; set; }

            [XmlElement(ElementName = "ShippingCity")]
            [JsonProperty("6.22")]
            public string ShippingCity { get; set; }

            [XmlElement(ElementName = "ShippingState")]
            [JsonProperty("6.23")]
            public string ShippingState { get; set; }

            [XmlElement(ElementName = "ShippingProvince")]
            public string ShippingProvince { get; set; }

            [XmlElement(ElementName = "ShippingCountry")]
            [JsonProperty("6.24")]
            public string ShippingCountry { get; set; }

            [XmlElement(ElementName = "ShippingMobileNumber")]
            [JsonProperty("6.26")]
            public string ShippingMobileNumber { get; set; }

            [XmlElement(ElementName = "ShippingOtherNumber")]
            public string ShippingOtherNumber { get; set; }


            [XmlElement(ElementName = "ShippingEmailId")]
            [JsonProperty("6.27")]
            public string ShippingEmailId { get; set; }
        }


        /// <summary>
        /// ShippingAddressInfo has the same XmlRoot name, ShippingAddress, as the class above, and
        /// ShippingAddresses writes each list item as a ShippingAddress element too. Only position
        /// tells the two shapes apart: a direct child of TransRequest uses the ShippingAddress
        /// class, while children of ShippingInfo and ShippingAddresses use this one. This class
        /// uses unprefixed names such as City and Zip and adds AddressId, Method and Company. It
        /// has no JsonProperty keys, so JSON uses the property names.
        /// </summary>
        [XmlRoot(ElementName = "ShippingAddress")]
        public class ShippingAddressInfo
        {
            /// <summary>
            /// AddressId is the only field that identifies an entry in the list; nothing here keeps
            /// ids unique or checks them against ShippingInfo.ShippingIdCount.
            /// </summary>
            [XmlElement(ElementName = "AddressId")]
            public string AddressId { get; set; }

            [XmlElement(ElementName = "FirstName")]
            public string FirstName { get; set; }

            [XmlElement(ElementName = "MiddleName")]
            public string MiddleName { get; set; }

            [XmlElement(ElementName = "LastName")]
            public string LastName { get; set; }

            [XmlElement(ElementName = "AddressLine1")]
            public string AddressLine1 { get; set; }

            [XmlElement(ElementName = "AddressLine2")]
            public string AddressLine2 { get; set; }

            [XmlElement(ElementName = "AddressLine3")]
            public string AddressLine3 { get; set; }

            [XmlElement(ElementName = "Zip")]
            public string Zip { get; set; }

            /// <summary>
            /// Method and Company are per-address strings. FraudScoreInfo has its own
            /// ShippingMethod and ShippingCompany, and nothing copies values between the two.
            /// </summary>
            [XmlElement(ElementName = "Method")]
            public string Method { get; set; }

            [XmlElement(ElementName = "Company")]
            public string Company { get; set; }

            [XmlElement(ElementName = "City")]
            public string City { get; set; }

            [XmlElement(ElementName = "State")]
            public string State { get; set; }

            [XmlElement(ElementName = "Province")]
            public string Province { get; set; }

            [XmlElement(ElementName = "Country")]
            public string Country { get; set; }

            [XmlElement(ElementName = "MobileNumber")]
            public string MobileNumber { get; set; }

            [XmlElement(ElementName = "OtherNumber")]
            public string OtherNumber { get; set; }

            [XmlElement(ElementName = "EmailId")]
            public string EmailId { get; set; }

            [XmlElement(ElementName = "AddressNote")]
            public string AddressNote { get; set; }
        }



        #endregion

        #region CheckInfo


        /// <summary>
        /// CheckInfo groups driver-licence, check and other-ID fields as strings. TransRequest
        /// creates one in its constructor, so a serialized request contains a CheckInfo element,
        /// empty if untouched, unless the caller sets the property to null.
        /// </summary>
        [XmlRoot(ElementName = "CheckInfo")]
        public class CheckInfo
        {
            //DL
            [XmlElement(ElementName = "DriverLicenseEntryMode")]
            public string DriverLicenseEntryMode { get; set; }

            [XmlElement(ElementName = "DriverLicenseData")]
            public string DriverLicenseData { get; set; }

            [XmlElement(ElementName = "DriverLicenseState")]
            public string DriverLicenseState { get; set; }
            //DL ends

            [XmlElement(ElementName = "CheckEntryMode")]
            public string CheckEntryMode { get; set; }

            /// <summary>
            /// FullMICR and the split RoutingNumber, AccountNumber and CheckNumber fields are
            /// independent; nothing here derives the parts from FullMICR or checks that they agree.
            /// </summary>
            [XmlElement(ElementName = "FullMICR")]
            public string FullMICR { get; set; }

            [XmlElement(ElementName = "RoutingNumber")]
            public string RoutingNumber { get; set; }

            [XmlElement(ElementName = "AccountNumber")]
            public string AccountNumber { get; set; }

            [XmlElement(ElementName = "CheckNumber")]
            public string CheckNumber { get; set; }

            [XmlElement(ElementName = "CheckType")]
            public string CheckType { get; set; }

            /// <summary>
            /// ConsumerDOB is free text; no date format or range is enforced.
            /// </summary>
            [XmlElement(ElementName = "ConsumerDOB")]
            public string ConsumerDOB { get; set; }

            /// <summary>
            /// The OtherID fields are a second identity set with their own entry mode, type, data
            /// and state, set independently of the driver-licence fields.
            /// </summary>
            [XmlElement(ElementName = "OtherIDEntryMode")]
            public string OtherIDEntryMode { get; set; }

            [XmlElement(ElementName = "OtherIDType")]
            public string OtherIDType { get; set; }

            [XmlElement(ElementName = "OtherIDData")]
            public string OtherIDData { get; set; }

            [XmlElement(ElementName = "OtherIDState")]
            public string OtherIDState { get; set; }
            //5.0.2.24
            [XmlElement(ElementName = "StateName")]
            public string StateName { get; set; }
            //5.0.2.24

        }

        #endregion

        #region FraudScoreInfo


        /// <summary>
        /// FraudScoreInfo is not created by TransRequest's constructor, so the whole element is
        /// omitted until a caller assigns one. Every member is a string, so nothing here restricts
        /// the values sent.
        /// </summary>
        [XmlRoot(ElementName = "FraudScoreInfo")]
        public class FraudScoreInfo
        {
            [XmlElement(ElementName = "ShippingMethod")]
            public string ShippingMethod { get; set; }

            [XmlElement(ElementName = "ShippingCompany")]
            public string ShippingCompany { get; set; }

            [XmlElement(ElementName = "EGCMessage")]
            public string EGCMessage { get; set; }

            [XmlElement(ElementName = "EGCEmail")]
            public string EGCEmail { get; set; }

            /// <summary>
            /// DeviceFingerPrintId is a single string here, separate from the ECOMMFingerPrintInfo
            /// object on TransRequest, which is a different element.
            /// </summary>
            [XmlElement(ElementName = "DeviceFingerPrintId")]
            public string DeviceFingerPrintId { get; set; }

            [XmlElement(ElementName = "LoggedInState")]
            public string LoggedInState { get; set; }

            [XmlElement(ElementName = "PickupStore")]
            public string PickupStore { get; set; } //5.0.2.19

            [XmlElement(ElementName = "PickupState")]
            public string PickupState { get; set; } //5.0.2.19

            [XmlElement(ElementName = "RequestId")]
            public string RequestId { get; set; } 
            
            [XmlElement(ElementName = "LoginStatus")]
            public string LoginStatus { get; set; } 

            [XmlElement(ElementName = "DepartmentCategory")]
            public string DepartmentCategory { get; set; } 

            [XmlElement(ElementName = "RNFInquiry")]
            public string RNFInquiry { get; set; } 
        }

        #endregion

        #region ECOMMAdditionalParameters

        /// <summary>
        /// ECOMMAdditionalParameters holds two strings in its own element under TransRequest; if
        /// that property is left null, the element is omitted.
        /// </summary>
        [XmlRoot(ElementName = "ECOMMAdditionalParameters")]
        public class ECOMMAdditionalParameters //5.0.2.12
        {
            [XmlElement(ElementName = "AccountRetrievalType")]
            public string AccountRetrievalType { get; set; } 

            [XmlElement(ElementName = "DeliveryTimeFrame")]
            public string DeliveryTimeFrame { get; set; }
        }


        #endregion

        #region RentalFor Future Use

        /// <summary>
        /// RentalInfo is not created by TransRequest's constructor, so it appears only when
        /// assigned. Dates, times and durations are separate strings with no format, and nothing
        /// checks that the return date follows the rental date.
        /// </summary>
        [XmlRoot(ElementName = "RentalInfo")]
        public class RentalInfo
        {

            [XmlElement(ElementName = "RenterName")]
            public string RenterName { get; set; } 

            [XmlElement(ElementName = "RentalAgreementNo")]
            public string RentalAgreementNo { get; set; } 
            [XmlElement(ElementName = "RentalDate")]
            public string RentalDate { get; set; } 
            [XmlElement(ElementName = "RentalTime")]
            public string RentalTime { get; set; } 
            [XmlElement(ElementName = "RentalDuration")]
            public string RentalDuration { get; set; } 
            [XmlElement(ElementName = "RentalCity")]
            public string RentalCity { get; set; } 
            [XmlElement(ElementName = "RentalState")]
            public string RentalState { get; set; } 
            [XmlElement(ElementName = "RentalCountry")]
            public string RentalCountry { get; set; } 
            /// <summary>
            /// RentalExtraCharge and AmountExtraCharge are separate elements; nothing in this class
            /// relates them.
            /// </summary>
            [XmlElement(ElementName = "RentalExtraCharge")]
            public string RentalExtraCharge { get; set; } 
            [XmlElement(ElementName = "RentalClassID")]
            public string RentalClassID { get; set; } 
            [XmlElement(ElementName = "RentalTaxIndicator")]
            public string RentalTaxIndicator { get; set; } 
            [XmlElement(ElementName = "ReturnDate")]
            public string ReturnDate { get; set; } 
            [XmlElement(ElementName = "ReturnTime")]
            public string ReturnTime { get; set; } 
            [XmlElement(ElementName = "ReturnCity")]
            public string ReturnCity { get; set; } 
            [XmlElement(ElementName = "ReturnState")]
            public string ReturnState { get; set; } 
            [XmlElement(ElementName = "ReturnCountry")]
            public string ReturnCountry { get; set; } 
            [XmlElement(ElementName = "AmountExtraCharge")]
            public string AmountExtraCharge { get; set; } 
            [XmlElement(ElementName = "DelayChargeIndicator")]
            public string DelayChargeIndicator { get; set; }
        }

        #endregion



        #region CardDataInfo


        /// <summary>
        /// Product is one line item in a Ticket's Products list. All values are strings, so
        /// quantities, prices, rates and flags are sent exactly as assigned. Because each
        /// ElementName is given explicitly, renaming a property leaves its XML name unchanged; only
        /// changing the ElementName alters the wire format.
        /// </summary>
        [XmlRoot(ElementName = "Product")]
        public class Product
        {
            [XmlElement(ElementName = "ProductID")]
            public string ProductID { get; set; }

            [XmlElement(ElementName = "ProductName")]
            public string ProductName { get; set; }

            //20.2
            [XmlElement(ElementName = "ProductDataType")]
            public string ProductDataType { get; set; } //Added for 5.1.2

            [XmlElement(ElementName = "ServiceLevel")]
            public string ServiceLevel { get; set; } //Added for 5.1.2

            [XmlElement(ElementName = "ProductCode")]
            public string ProductCode { get; set; } //Added for 5.1.2

            [XmlElement(ElementName = "ProductShortDescription")]
            public string ProductShortDescription { get; set; } //Added for 5.1.2

            [XmlElement(ElementName = "ProductStatementDescriptor")]
            public string ProductStatementDescriptor { get; set; } //Added for 5.1.2

            [XmlElement(ElementName = "UnitOfMeasure")]
            public string UnitOfMeasure { get; set; } //Added for 5.1.2

            /// <summary>
            /// ProductUnitPrice, Price, Tax and ProductTaxRate are not computed from one another.
            /// With a Quantity of "2" and a ProductUnitPrice of "5.00", Price stays whatever the
            /// caller sets rather than becoming "10.00".
            /// </summary>
            [XmlElement(ElementName = "ProductUnitPrice")]
            public string ProductUnitPrice { get; set; } //Added for 5.1.2

            [XmlElement(ElementName = "DiscountPercentage")]
            public string DiscountPercentage { get; set; } //Added for 5.1.2

            [XmlElement(ElementName = "ProductDiscount")]
            public string ProductDiscount { get; set; } //Added for 5.1.2

            [XmlElement(ElementName = "DepartmentID")]
            public string DepartmentID { get; set; } //Added for 5.1.2

            [XmlElement(ElementName = "DepartmentName")]
            public string DepartmentName { get; set; } //Added for 5.1.2

            /// <summary>
            /// Quantity is text, so fractional or non-numeric values are not rejected here.
            /// </summary>
            [XmlElement(ElementName = "Quantity")]
            public string Quantity { get; set; }

            [XmlElement(ElementName = "Price")]
            public string Price { get; set; }

            [XmlElement(ElementName = "Tax")]
            public string Tax { get; set; }

            [XmlElement(ElementName = "ProductTaxRate")]
            public string ProductTaxRate { get; set; } //Added for 5.1.2

            [XmlElement(ElementName = "ProductTypeFlag")]
            public string ProductTypeFlag { get; set; } //Added for 5.1.2

            [XmlElement(ElementName = "ItemDiscountFlag")]
            public string ItemDiscountFlag { get; set; } //Added for 5.1.2

            [XmlElement(ElementName = "ItemDiscountAmount")]
            public string ItemDiscountAmount { get; set; } //Added for 5.1.2

            [XmlElement(ElementName = "ItemCreditDebitIndicator")]
            public string ItemCreditDebitIndicator { get; set; } //Added for 5.1.2

            [XmlElement(ElementName = "ItemUnitOfMeasurement")]
            public string ItemUnitOfMeasurement { get; set; } //Added for 5.1.2

            [XmlElement(ElementName = "ItemNetGrossIndicator")]
            public string ItemNetGrossIndicator { get; set; } //Added for 5.1.2

            [XmlElement(ElementName = "ItemLocalTaxAmount")]
            public string ItemLocalTaxAmount { get; set; } //Added for 5.1.2

            [XmlElement(ElementName = "ItemCommodityCode")]
            public string ItemCommodityCode { get; set; } //Added for 5.1.2

            /// <summary>
            /// ProductSequenceNumber is never assigned automatically. The order of items in
            /// Products.Product, not this value, decides the order of Product elements in the XML.
            /// </summary>
            [XmlElement(ElementName = "ProductSequenceNumber")]
            public string ProductSequenceNumber { get; set; } //Added for 5.1.2

            [XmlElement(ElementName = "PurchaseOrderNumber")]
            public string PurchaseOrderNumber { get; set; } //Added for 5.1.2

            //20.2

            [XmlElement(ElementName = "ReserveField1")]
            public string ReserveField1 { get; set; }

            /// <summary>
            /// The ReserveField elements are plain strings with no meaning assigned in this class.
            /// </summary>
            [XmlElement(ElementName = "ReserveField2")]
            public string ReserveField2 { get; set; }

            [XmlElement(ElementName = "ReserveField3")]
            public string ReserveField3 { get; set; }
        }

        /// <summary>
        /// Products.Product is a List marked XmlElement, so each item is written as a Product
        /// element directly under Products. Two items produce
        /// &lt;Products&gt;&lt;Product&gt;…&lt;/Product&gt;&lt;Product&gt;…&lt;/Product&gt;&lt;/Products&gt;.
        /// An empty or null list leaves just an empty Products element, as long as the Products
        /// object itself is not null.
        /// </summary>
        [XmlRoot(ElementName = "Products")]
        public class Products
        {
            [XmlElement(ElementName = "Product")]
            public List<Product> Product { get; set; }
        }

        /// <summary>
        /// Ticket pairs a ticket number and product count with its Products wrapper; the three are
        /// set independently.
        /// </summary>
        [XmlRoot(ElementName = "Ticket")]
        public class Ticket
        {
            //FSA grading
            [XmlElement(ElementName = "TicketNumber")]
            public string TicketNumber { get; set; }

            /// <summary>
            /// ProductCount is a string set independently of Products.Product and is not updated
            /// when items are added. A caller who adds three products must also set it to "3" if
            /// the two are meant to agree.
            /// </summary>
            [XmlElement(ElementName = "ProductCount")]
            public string ProductCount { get; set; }
            //FSA grading ends

            [XmlElement(ElementName = "Products")]
            public Products Products { get; set; }
        }

        /// <summary>
        /// Tickets holds one Ticket property, not a list, so only a single Ticket element can be
        /// written under Tickets.
        /// </summary>
        [XmlRoot(ElementName = "Tickets")]
        public class Tickets
        {
            [XmlElement(ElementName = "Ticket")]
            public Ticket Ticket { get; set; }

        }

        /// <summary>
        /// TransRequest's constructor builds TicketProductData down to an empty product list, so an
        /// untouched request still writes TicketProductData, Tickets, Ticket and Products as empty
        /// nested elements. TicketCount is free text and is not derived from anything.
        /// </summary>
        [XmlRoot(ElementName = "TicketProductData")]
        public class TicketProductData
        {
            [XmlElement(ElementName = "TicketCount")]
            public string TicketCount { get; set; }

            [XmlElement(ElementName = "Tickets")]
            public Tickets Tickets { get; set; }
        }


        /// <summary>
        /// UPCItem holds one entry's indicator, PLU data, price, quantity and unit of measure, all
        /// as strings with no cross-check between price and quantity.
        /// </summary>
        [XmlRoot(ElementName = "UPCItem")]
        public class UPCItem
        {
            [XmlElement(ElementName = "UPCIndicator")]
            public string UPCIndicator { get; set; }

            [XmlElement(ElementName = "UPCPLUData")]
            public string UPCPLUData { get; set; }

            [XmlElement(ElementName = "UPCItemPrice")]
            public string UPCItemPrice { get; set; }

            [XmlElement(ElementName = "UPCQuantity")]
            public string UPCQuantity { get; set; }
            //FSA Grading
            [XmlElement(ElementName = "UnitofMeasure")]
            public string UnitofMeasure { get; set; }

        }
        /// <summary>
        /// UPCItems writes its list as repeated sibling UPCItem elements. The XmlRoot attribute
        /// still applies to the class despite the blank line after it, and it matters only when
        /// UPCItems is serialized on its own.
        /// </summary>
        [XmlRoot(ElementName = "UPCItems")]

        public class UPCItems
        {
            [XmlElement(ElementName = "UPCItem")]
            public List<UPCItem> UPCItem { get; set; }

        }
        /// <summary>
        /// UPCDetails is not created by TransRequest's constructor. UPCCount is a separate string
        /// that nothing here keeps equal to the number of UPCItem entries.
        /// </summary>
        [XmlRoot(ElementName = "UPCDetails")]
        public class UPCDetails
        {
            [XmlElement(ElementName = "UPCCount")]
            public string UPCCount { get; set; }

            [XmlElement(ElementName = "UPCItems")]
            public UPCItems UPCItems { get; set; }
            // FSA Grading ends
        }

        //fleet
        [XmlRoot(ElementName = "FleetProduct")]
        public class FleetProduct
        {
            /// <summary>
            /// FleetProduct is one entry in a FleetProducts list. Every field, including quantity,
            /// unit price and total, is a string that nothing here computes, so
            /// FleetProductTotalAmount is never checked against quantity times unit price.
            /// </summary>
            [XmlElement(ElementName = "FleetProductSeqNo")]
            public string FleetProductSeqNo { get; set; }

            [XmlElement(ElementName = "FleetProductDataType")]
            public string FleetProductDataType { get; set; }

            [XmlElement(ElementName = "FleetServiceLevel")]
            public string FleetServiceLevel { get; set; }

            [XmlElement(ElementName = "FleetNACSCode")]
            public string FleetNACSCode { get; set; }

            [XmlElement(ElementName = "FleetProductName")]
            public string FleetProductName { get; set; }

            [XmlElement(ElementName = "FleetUnitOfMeasure")]
            public string FleetUnitOfMeasure { get; set; }

            [XmlElement(ElementName = "FleetProductQuantity")]
            public string FleetProductQuantity { get; set; }

            [XmlElement(ElementName = "FleetProductUnitPrice")]
            public string FleetProductUnitPrice { get; set; }

            [XmlElement(ElementName = "FleetProductTotalAmount")]
            public string FleetProductTotalAmount { get; set; }
        }

        /// <summary>
        /// FleetProducts writes FleetProductCount first and then one FleetProduct element per list
        /// item, all as siblings. Two items give
        /// &lt;FleetProducts&gt;&lt;FleetProductCount&gt;2&lt;/FleetProductCount&gt;&lt;FleetProduct&gt;…&lt;/FleetProduct&gt;&lt;FleetProduct&gt;…&lt;/FleetProduct&gt;&lt;/FleetProducts&gt;,
        /// but the count is written only if the caller sets it and is not derived from the list.
        /// </summary>
        [XmlRoot(ElementName = "FleetProducts")]
        public class FleetProducts
        {
            [XmlElement(ElementName = "FleetProductCount")]
            public string FleetProductCount { get; set; }
            [XmlElement(ElementName = "FleetProduct")]
            public List<FleetProduct> FleetProduct { get; set; }

        }
        
       
        /// <summary>
        /// FleetData has its own FleetProductCount next to a FleetProducts object that carries one
        /// as well, so a filled FleetData can hold two counts that nothing keeps in step.
        /// TransRequest also has a direct FleetProducts property, and the two locations are
        /// serialized independently.
        /// </summary>
        [XmlRoot(ElementName = "FleetData")]
        public class FleetData
        {
            [XmlElement(ElementName = "FleetProductCount")]
            public string FleetProductCount { get; set; }
            [XmlElement(ElementName = "FleetProducts")]
            public FleetProducts FleetProducts { get; set; }
        }

        // fleet ends
        [XmlRoot(ElementName = "Tag")]
        public class Tag
        {
            /// <summary>
            /// Tag is a free-form key/value pair. Neither part is checked, and duplicate keys in a
            /// Tags list are written exactly as they stand.
            /// </summary>
            [XmlElement(ElementName = "Key")]
            public string Key { get; set; }

            [XmlElement(ElementName = "Value")]
            public string Value { get; set; }
        }

        /// <summary>
        /// Tags writes its List as repeated Tag elements with no extra wrapper element.
        /// </summary>
        [XmlRoot(ElementName = "Tags")]
        public class Tags
        {
            [XmlElement(ElementName = "Tag")]
            public List<Tag> Tag { get; set; }
        }
        /// <summary>
        /// AdditionalTags adds one more wrapper level. Two pairs with keys A and B and values 1 and
        /// 2 serialize as
        /// &lt;AdditionalTags&gt;&lt;Tags&gt;&lt;Tag&gt;&lt;Key&gt;A&lt;/Key&gt;&lt;Value&gt;1&lt;/Value&gt;&lt;/Tag&gt;&lt;Tag&gt;&lt;Key&gt;B&lt;/Key&gt;&lt;Value&gt;2&lt;/Value&gt;&lt;/Tag&gt;&lt;/Tags&gt;&lt;/AdditionalTags&gt;.
        /// TransRequest does not create it in the constructor, so it is absent unless assigned.
        /// </summary>
        [XmlRoot(ElementName = "AdditionalTags")]
        public class AdditionalTags
        {
            [XmlElement(ElementName = "Tags")]
            public Tags Tags { get; set; }
        }

        #endregion

        #region Trans Request

        /// <summary>
        /// TransRequest is the largest message here, written under a TransRequest root element.
        /// Most members are flat strings, plus nested objects for addresses, amounts, products and
        /// optional sections. The nested objects built by the constructor always appear in the XML,
        /// at least as empty elements; every other nested object appears only when a caller assigns
        /// it. XmlSerializer needs the public parameterless constructor and runs it when
        /// deserializing as well.
        /// </summary>
        [XmlRoot(ElementName = "TransRequest")]
        public class TransRequest
        {
            /// <summary>
            /// The constructor builds a fixed set of nested objects so that code can set
            /// request.GiftCardList.GiftCard.Amount, or add to
            /// request.TicketProductData.Tickets.Ticket.Products.Product, without null checks. In
            /// exchange, these sections are serialized as empty elements when left untouched;
            /// setting one to null drops it. During deserialization this constructor runs first, so
            /// these sections exist afterwards even when the incoming XML lacks them.
            /// </summary>
            public TransRequest()
            {
                // Billing and shipping addresses start as empty objects rather than null, so an
                // untouched request still contains empty BillingAddress and ShippingAddress
                // elements.
                this.BillingAddress = new BillingAddress();
                this.ShippingAddress = new ShippingAddress();
                //Manual
                this.CheckInfo = new CheckInfo();

                //Gift

                this.GiftCardList = new GiftCardList();
                // GiftCard is assigned through GiftCardList, so GiftCardList must be created
                // first; swapping the two statements would throw a NullReferenceException.
                this.GiftCardList.GiftCard = new GiftCard();

                // Each level of the ticket chain is reached through the object created just before
                // it, so the order TicketProductData, Tickets, Ticket, Products, list is required.
                // Any level built out of order would be dereferenced while still null.
                this.TicketProductData = new TicketProductData();
                this.TicketProductData.Tickets = new Tickets();
                this.TicketProductData.Tickets.Ticket = new Ticket();

                this.TicketProductData.Tickets.Ticket.Products = new Products();
                // The product list starts empty, so a new request serializes an empty Products
                // element with no Product children until items are added.
                this.TicketProductData.Tickets.Ticket.Products.Product = new List<Product>();

                // ShippingInfo and its ShippingAddresses wrapper are built in the same
                // parent-first order, because the second is assigned through the first.
                this.ShippingInfo = new ShippingInfo();

                this.ShippingInfo.ShippingAddresses = new ShippingAddresses();
                // The address list starts empty. ShippingIdCount is not set here and stays null
                // until a caller sets it.
                this.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();

            }

            /// <summary>
            /// The constructor sets no string property, so POSID and every other string member
            /// start null and are omitted from the XML until assigned.
            /// </summary>
            [XmlElement(ElementName = "POSID")]
            public string POSID { get; set; }

            [XmlElement(ElementName = "APPID")]
            public string APPID { get; set; }

            [XmlElement(ElementName = "CCTID")]
            public string CCTID { get; set; }

            [XmlElement(ElementName = "LaneNo")]
            public string LaneNo { get; set; }

            [XmlElement(ElementName = "POSType")]
            public string POSType{ get; set; }

            [XmlElement(ElementName = "KI")]
            public string KI { get; set; }

            [XmlElement(ElementName = "KIType")]
            public string KIType { get; set; }

            //Manual
            [XmlElement(ElementName = "DeviceId")]
            public string DeviceId { get; set; }

            [XmlElement(ElementName = "HeaderMessage")]
            public string HeaderMessage { get; set; }

            [XmlElement(ElementName = "MessageLine1")]
            public string MessageLine1 { get; set; }

            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }

            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }

            /// <summary>
            /// CardToken, ProcessorToken and TokenId are three separate elements; nothing here
            /// derives one from another.
            /// </summary>
            [XmlElement(ElementName = "CardToken")]
            public string CardToken { get; set; }
            //Token

            [XmlElement(ElementName = "ProcessorToken")]
            public string ProcessorToken { get; set; }



            /// <summary>
            /// CardExpiryDate and ExpiryDate are separate elements. Setting one does not fill the
            /// other, and neither has a format enforced.
            /// </summary>
            [XmlElement(ElementName = "CardExpiryDate")]
            public string CardExpiryDate { get; set; }

            /// <summary>
            /// The DCC values, including the exchange rate and foreign amount, are strings, so no
            /// conversion happens here. A rate of "1.25" and a foreign amount of "12.50" are sent
            /// as given, with no check that they agree with any local amount.
            /// </summary>
            [XmlElement(ElementName = "DCCCurrencyCode")]
            public string DCCCurrencyCode { get; set; }

            [XmlElement(ElementName = "DCCExchangeRate")]
            public string DCCExchangeRate { get; set; }

            [XmlElement(ElementName = "DCCFgnAmount")]
            public string DCCFgnAmount { get; set; }

            [XmlElement(ElementName = "DCCOffered")]
            public string DCCOffered { get; set; }

            [XmlElement(ElementName = "CustomerIdentifier")]
            public string CustomerIdentifier { get; set; }

            /// <summary>
            /// Flags such as CardPresent and PurchaserPresent are strings rather than bools, so any
            /// text is serialized. A null flag leaves the element out entirely rather than sending
            /// a false value.
            /// </summary>
            [XmlElement(ElementName = "CardPresent")]
            public string CardPresent{ get; set; }

            [XmlElement(ElementName = "PurchaserPresent")]
            public string PurchaserPresent { get; set; }

            [XmlElement(ElementName = "EntrySource")]
            public string EntrySource { get; set; }

            [XmlElement(ElementName = "KeyedEntryAVSFlag")]
            public string KeyedEntryAVSFlag { get; set; }

            [XmlElement(ElementName = "KeyedEntryReasonCode")]
            public string KeyedEntryReasonCode { get; set; }

            [XmlElement(ElementName = "GiftPurchaseAuthIndicator")] //PARTIAL GIFT CRAD ACTIVATION
            public string GiftPurchaseAuthIndicator { get; set; }

            [XmlElement(ElementName = "EcommerceIndicator")]
            public string EcommerceIndicator { get; set; }

            [XmlElement(ElementName = "EnableNFCReader")]
            public string EnableNFCReader { get; set; } //SR410

            [XmlElement(ElementName = "CashBackFlag")]
            public string CashBackFlag { get; set; }

            [XmlElement(ElementName = "CVBFlag")]
            public string CVBFlag { get; set; }

            [XmlElement(ElementName = "ProcessingMode")]
            public string ProcessingMode { get; set; }

            [XmlElement(ElementName = "ProcessCardFlag")]
            public string ProcessCardFlag { get; set; }

            [XmlElement(ElementName = "CardType")]
            public string CardType { get; set; }

            [XmlElement(ElementName = "SubCardType")]
            public string SubCardType { get; set; }

            [XmlElement(ElementName = "FeedbackFlag")]
            public string FeedbackFlag { get; set; }

            [XmlElement(ElementName = "CVVFlag")]
            public string CVVFlag { get; set; }


            /// <summary>
            /// CardDataInfo is not created by the constructor, so its element is absent unless a
            /// caller assigns one.
            /// </summary>
            [XmlElement(ElementName = "CardDataInfo")]
            public CardDataInfo CardDataInfo { get; set; }

            /// <summary>
            /// TransAmountDetails also starts null, so a request without amounts carries no
            /// TransAmountDetails element at all.
            /// </summary>
            [XmlElement(ElementName = "TransAmountDetails")]
            public TransAmountDetails TransAmountDetails { get; set; }

            /// <summary>
            /// GiftCardList is created by the constructor, so it appears, possibly empty, in every
            /// serialized request unless set to null.
            /// </summary>
            [XmlElement(ElementName = "GiftCardList")]
            public GiftCardList GiftCardList { get; set; }

            /// <summary>
            /// ECOMMInfo starts null and is omitted until assigned.
            /// </summary>
            [XmlElement(ElementName = "ECOMMInfo")]
            public ECOMMInfo ECOMMInfo { get; set; }
            //manual

            [XmlElement(ElementName = "CardNumber")]
            public string CardNumber { get; set; }

            /// <summary>
            /// TransactionType is free text. Nothing in this class restricts it to a set of values
            /// or makes other fields depend on it.
            /// </summary>
            [XmlElement(ElementName = "TransactionType")]
            public string TransactionType { get; set; }

            [XmlElement(ElementName = "InvoiceNumber")]
            public string InvoiceNumber { get; set; }

            [XmlElement(ElementName = "ReceiptNumber")]
            public string ReceiptNumber { get; set; }

            [XmlElement(ElementName = "ReferenceNumber")]
            public string ReferenceNumber { get; set; }

            [XmlElement(ElementName = "PONumber")]
            public string PONumber { get; set; }

            [XmlElement(ElementName = "PODate")]
            public string PODate { get; set; }

            [XmlElement(ElementName = "CRMToken")]
            public string CRMToken { get; set; }
            //manual

            [XmlElement(ElementName = "TaxExemptFlag")]
            public string TaxExemptFlag { get; set; }

            [XmlElement(ElementName = "POSIP")]
            public string POSIP { get; set; }

            [XmlElement(ElementName = "POSClientName")]
            public string POSClientName { get; set; }

            [XmlElement(ElementName = "POSVersion")]
            public string POSVersion { get; set; }

            [XmlElement(ElementName = "CustomerCode")]
            public string CustomerCode { get; set; }

            [XmlElement(ElementName = "CustomerId")]
            public string CustomerId { get; set; }

            [XmlElement(ElementName = "CustomerFirstName")]
            public string CustomerFirstName { get; set; }

            [XmlElement(ElementName = "CustomerLastName")]
            public string CustomerLastName { get; set; }

            [XmlElement(ElementName = "CustomerType")]
            public string CustomerType { get; set; }

            [XmlElement(ElementName = "CustomerEmail")]
            public string CustomerEmail { get; set; }

            [XmlElement(ElementName = "CustomerPhoneNumber")]
            public string CustomerPhoneNumber { get; set; }

            [XmlElement(ElementName = "WalletIdentifier")]
            public string WalletIdentifier { get; set; }

            [XmlElement(ElementName = "AlternatePaymentData")]
            public string AlternatePaymentData { get; set; }

            [XmlElement(ElementName = "DLIntellicheckFlag")]
            public string DLIntellicheckFlag { get; set; }

            [XmlElement(ElementName = "LanguageIndicator")]
            public string LanguageIndicator { get; set; }

            [XmlElement(ElementName = "ProgramId")]
            public string ProgramId { get; set; }

            [XmlElement(ElementName = "StoreCardFlag")]
            public string StoreCardFlag { get; set; }


            /// <summary>
            /// PostAuthSequenceNo and PostAuthCount are separate strings; nothing checks one
            /// against the other.
            /// </summary>
            [XmlElement(ElementName = "PostAuthSequenceNo")]
            public string PostAuthSequenceNo { get; set; }

            [XmlElement(ElementName = "PostAuthCount")]
            public string PostAuthCount { get; set; }

            [XmlElement(ElementName = "MerchantCategoryCode")]
            public string MerchantCategoryCode { get; set; }

            [XmlElement(ElementName = "SSNFlag")]
            public string SSNFlag { get; set; }

            /// <summary>
            /// SSNFlag and SSN are independent: setting the flag does not require an SSN. Both are
            /// written exactly as assigned, and this class does no masking.
            /// </summary>
            [XmlElement(ElementName = "SSN")]
            public string SSN { get; set; }

            /// <summary>
            /// BillingAddress is created by the constructor. Inside this element, a null
            /// BillingFirstName appears as a nil element rather than being left out.
            /// </summary>
            [XmlElement(ElementName = "BillingAddress")]
            public BillingAddress BillingAddress { get; set; }


            /// <summary>
            /// This single ShippingAddress uses the ShippingAddress class, while entries under
            /// ShippingInfo use ShippingAddressInfo with the same element name; both can appear in
            /// one request.
            /// </summary>
            [XmlElement(ElementName = "ShippingAddress")]
            public ShippingAddress ShippingAddress { get; set; }


            /// <summary>
            /// ShippingInfo is created by the constructor with an empty address list.
            /// </summary>
            [XmlElement(ElementName = "ShippingInfo")]
            public ShippingInfo ShippingInfo { get; set; }

            /// <summary>
            /// CheckInfo is created by the constructor, so even a request with no check data
            /// carries an empty CheckInfo element unless the property is set to null.
            /// </summary>
            [XmlElement(ElementName = "CheckInfo")]
            public CheckInfo CheckInfo { get; set; }

            /// <summary>
            /// FraudScoreInfo and RentalInfo start null and appear only when assigned.
            /// </summary>
            [XmlElement(ElementName = "FraudScoreInfo")]
            public FraudScoreInfo FraudScoreInfo { get; set; }

            [XmlElement(ElementName = "RentalInfo")]
            public RentalInfo RentalInfo { get; set; }

            //27.3
            [XmlElement(ElementName = "PreSaleDate")]
            public string PreSaleDate { get; set; }

            [XmlElement(ElementName = "PreApprovalRefNumber")]
            public string PreApprovalRefNumber { get; set; }

            //Added for impay
            [XmlElement(ElementName = "GiftCardType")]
            public string GiftCardType { get; set; }

            [XmlElement(ElementName = "GiftCardTypePassCode")]
            public string GiftCardTypePassCode { get; set; }

            /// <summary>
            /// GaldeNoTicketNum and OrigGaldeNoTicketNum are separate elements.
            /// CancelLastTransRequest and CloseTransactionRequest carry their own copies of similar
            /// fields, and nothing copies values between the messages.
            /// </summary>
            [XmlElement(ElementName = "GaldeNoTicketNum")]
            public string GaldeNoTicketNum { get; set; }

            [XmlElement(ElementName = "OrigGaldeNoTicketNum")]
            public string OrigGaldeNoTicketNum { get; set; }

            /// <summary>
            /// OrigTransactionIdentifier, SourceTransactionId and DCCTransParentId are separate
            /// elements, each set on its own.
            /// </summary>
            [XmlElement(ElementName = "OrigTransactionIdentifier")]
            public string OrigTransactionIdentifier { get; set; }

            [XmlElement(ElementName = "DCCTransParentId")]
            public string DCCTransParentId { get; set; }

            [XmlElement(ElementName = "ApprovalCode")]
            public string ApprovalCode { get; set; }

            [XmlElement(ElementName = "VoucherNumber")]
            public string VoucherNumber { get; set; }

            [XmlElement(ElementName = "IVRAuthNumber")]
            public string IVRAuthNumber { get; set; }

            [XmlElement(ElementName = "SubTransType")]
            public string SubTransType { get; set; }//27.4

            [XmlElement(ElementName = "ShowResponse")]
            public string ShowResponse { get; set; }
            //Phase-II changes
            [XmlElement(ElementName = "ReferralNum")]
            public string ReferralNum { get; set; }

            [XmlElement(ElementName = "EqualPayPlanNum")]
            public string EqualPayPlanNum { get; set; }
            //Phase-II changes ends

            [XmlElement(ElementName = "CurrencyCode")]
            public string CurrencyCode { get; set; }

            [XmlElement(ElementName = "ClerkID")]
            public string ClerkID { get; set; }

            /// <summary>
            /// TransactionDate and TransactionTime are separate strings with no format and no
            /// default, so they stay null and are omitted unless the caller sets them.
            /// </summary>
            [XmlElement(ElementName = "TransactionDate")]
            public string TransactionDate { get; set; }

            [XmlElement(ElementName = "TransactionTime")]
            public string TransactionTime { get; set; }

            [XmlElement(ElementName = "TipEligible")] //V2APICertAUG
            public string TipEligible { get; set; }

            [XmlElement(ElementName = "AmountNoBar")] //V2APICertAUG
            public string AmountNoBar { get; set; }

            [XmlElement(ElementName = "BatchNumber")] //V2APICertAUG
            public string BatchNumber { get; set; }

            /// <summary>
            /// AllowknukleBuster is an ordinary string element whose ElementName matches the
            /// property name character for character. Because the name is given explicitly, a
            /// property rename would leave the XML name unchanged.
            /// </summary>
            [XmlElement(ElementName = "AllowknukleBuster")] //V2APICertAUG
            public string AllowknukleBuster { get; set; }
            /// <summary>
            /// TicketProductData is created by the constructor down to an empty product list.
            /// </summary>
            [XmlElement(ElementName = "TicketProductData")]
            public TicketProductData TicketProductData { get; set; }

            //FSA Grading       
            [XmlElement(ElementName = "UPCDetails")]
            public UPCDetails UPCDetails { get; set; }//FSA Grading

            /// <summary>
            /// FleetData starts null. It and the FleetProducts property further down are
            /// independent, optional elements, and each can carry fleet product lists.
            /// </summary>
            [XmlElement(ElementName = "FleetData")]
            public FleetData FleetData { get; set; }//Fleet

            /// <summary>
            /// Level3ProductsData starts null and is omitted until assigned.
            /// </summary>
            [XmlElement(ElementName = "Level3ProductsData")]
            public Level3ProductsData Level3ProductsData { get; set; }

            //EPP

            [XmlElement(ElementName = "EPPDetailsInfo")]
            public EPPDetailsInfo EPPDetailsInfo { get; set; }
            //EPP

            [XmlElement(ElementName = "TenderTypeRestrictions")]
            public string TenderTypeRestrictions { get; set; }

            /// <summary>
            /// SignatureFlag, IsTokenizedTransaction and the prompt-related flags are strings, so
            /// this class places no limit on their values.
            /// </summary>
            [XmlElement(ElementName = "SignatureFlag")]
            public string SignatureFlag { get; set; }

            [XmlElement(ElementName = "IsTokenizedTransaction")]
            public string IsTokenizedTransaction { get; set; }

            //FleetPromptsData added for 2.4
            [XmlElement(ElementName = "FleetPromptCode")]
            public string FleetPromptCode { get; set; }

            [XmlElement(ElementName = "AllowZipPrompt")]
            public string AllowZipPrompt { get; set; }

            [XmlElement(ElementName = "PartialAllowed")]
            public string PartialAllowed { get; set; }

            [XmlElement(ElementName = "PrintOnlyMode")]
            public string PrintOnlyMode { get; set; }
            //FleetPromptsData added for 2.4
            [XmlElement(ElementName = "POSEnvironmentIndicator")]
            public string POSEnvironmentIndicator  { get; set; }

            [XmlElement(ElementName = "ThirdPartyID")]
            public string ThirdPartyID { get; set; }

            [XmlElement(ElementName = "ThirdPartyURL")]
            public string ThirdPartyURL { get; set; }

            [XmlElement(ElementName = "RegionCode")]
            public string RegionCode { get; set; }

            [XmlElement(ElementName = "ProcessorFailoverIndicator")]
            public string ProcessorFailoverIndicator { get; set; }

            [XmlElement(ElementName = "ThirdPartyTransactionID")]
            public string ThirdPartyTransactionID { get; set; }

            [XmlElement(ElementName = "PinPromptIndicator")]
            public string PinPromptIndicator { get; set; }

            [XmlElement(ElementName = "OptIndicator")]
            public string OptIndicator { get; set; }

            [XmlElement(ElementName = "TokenId")]
            public string TokenId { get; set; }

            /// <summary>
            /// SettlementInfo starts null, and its fields are strings with no cross-checks.
            /// </summary>
            [XmlElement(ElementName = "SettlementInfo")]
            public SettlementInfo SettlementInfo { get; set; }//PLCC

            #region Added for GaldeNo
            [XmlElement(ElementName = "PLCCPaymentMethod")]
            public string PLCCPaymentMethod { get; set; }

            /// <summary>
            /// AdditionalTags starts null; when set, it adds free-form key/value pairs.
            /// </summary>
            [XmlElement(ElementName = "AdditionalTags")]
            public AdditionalTags AdditionalTags { get; set; }
            //FOR Future Use
            [XmlElement(ElementName = "Reserved1")]
            public string Reserved1 { get; set; }

            /// <summary>
            /// Reserved1 and Reserved2 have no meaning assigned in this class and are written only
            /// when set.
            /// </summary>
            [XmlElement(ElementName = "Reserved2")]
            public string Reserved2 { get; set; }
            //FOR Future Use 
            #endregion
            [XmlElement(ElementName = "TrackDataDetails")]
            public TrackDataDetails  TrackDataDetails { get; set; }

            [XmlElement(ElementName = "FleetPromptsData")]
            public FleetPromptsData FleetPromptsData { get; set; }

            /// <summary>
            /// This FleetProducts directly under TransRequest is separate from
            /// FleetData.FleetProducts, and nothing keeps the two in step.
            /// </summary>
            [XmlElement(ElementName = "FleetProducts")]
            public FleetProducts FleetProducts { get; set; }

            /// <summary>
            /// CVVData, PINBlock and KSNBlock are held and serialized as plain strings exactly as
            /// assigned, with no encoding or masking in this class and no requirement that one be
            /// set when another is.
            /// </summary>
            [XmlElement(ElementName = "CVVData")]
            public string CVVData { get; set; }

            [XmlElement(ElementName = "ExpiryDate")]
            public string ExpiryDate  { get; set; }

            [XmlElement(ElementName = "PINBlock")]
            public string PINBlock  { get; set; }

            [XmlElement(ElementName = "KSNBlock")]
            public string KSNBlock  { get; set; }

            /// <summary>
            /// ECOMMFingerPrintInfo starts null and is omitted until assigned.
            /// </summary>
            [XmlElement(ElementName = "ECOMMFingerPrintInfo")]
            public ECOMMFingerPrintInfo ECOMMFingerPrintInfo  { get; set; }

            [XmlElement(ElementName = "InputIdentifier")]
            public string InputIdentifier { get; set; }

            [XmlElement(ElementName = "InputIdData")]
            public string InputIdData { get; set; }

            [XmlElement(ElementName = "OutputDataMatrix")]
            public string OutputDataMatrix { get; set; }

            [XmlElement(ElementName = "LoyaltyLookupFlag")]
            public string LoyaltyLookupFlag { get; set; }

            /// <summary>
            /// CorpID here is independent of RegistrationRequest.CorpID; each message carries its
            /// own value.
            /// </summary>
            [XmlElement(ElementName = "CorpID")]
            public string CorpID { get; set; }

            [XmlElement(ElementName = "SubWalletIdentifier")]
            public string SubWalletIdentifier { get; set; }

            [XmlElement(ElementName = "CardTypeSupport")]
            public string CardTypeSupport { get; set; }

            [XmlElement(ElementName = "CustomerStatus")]
            public string CustomerStatus { get; set; }

            [XmlElement(ElementName = "ClerkName")]
            public string ClerkName { get; set; }

            /// <summary>
            /// ProcessorResponseCode and ProcessorResponseText are ordinary request strings that
            /// nothing in this class fills.
            /// </summary>
            [XmlElement(ElementName = "ProcessorResponseCode")]
            public string ProcessorResponseCode { get; set; }

            [XmlElement(ElementName = "ProcessorResponseText")]
            public string ProcessorResponseText { get; set; }

            [XmlElement(ElementName = "POSAccountType")]
            public string POSAccountType { get; set; }

            [XmlElement(ElementName = "ParentInvoiceNumber")]
            public string ParentInvoiceNumber { get; set; }

            /// <summary>
            /// ECOMMAdditionalParameters starts null, so its element appears only when assigned.
            /// </summary>
            [XmlElement(ElementName = "ECOMMAdditionalParameters")]//5.0.2.12
            public ECOMMAdditionalParameters ECOMMAdditionalParameters { get; set; } 

            [XmlElement(ElementName = "SourceTransactionId")]
            public string SourceTransactionId { get; set; }

            /// <summary>
            /// DCCForeignCurrencyCode is a separate element from DCCCurrencyCode, and each must be
            /// set on its own.
            /// </summary>
            [XmlElement(ElementName = "DCCForeignCurrencyCode")]
            public string DCCForeignCurrencyCode { get; set;}
        }

        /// <summary>
        /// ShippingInfo pairs a count with the ShippingAddresses wrapper that holds the per-address
        /// list.
        /// </summary>
        [XmlRoot(ElementName = "ShippingInfo")]
        public class ShippingInfo
        {
            /// <summary>
            /// ShippingIdCount is free text that nothing here keeps equal to the number of
            /// addresses. With two entries in the list it stays null unless a caller sets it to
            /// "2".
            /// </summary>
            [XmlElement(ElementName = "ShippingIdCount")]
            public string ShippingIdCount { get; set; }

            [XmlElement(ElementName = "ShippingAddresses")]
            public ShippingAddresses ShippingAddresses { get; set; }
        }

        /// <summary>
        /// Each ShippingAddressInfo item is written as a ShippingAddress element. Two items give
        /// &lt;ShippingAddresses&gt;&lt;ShippingAddress&gt;…&lt;/ShippingAddress&gt;&lt;ShippingAddress&gt;…&lt;/ShippingAddress&gt;&lt;/ShippingAddresses&gt;,
        /// and an empty list leaves just an empty ShippingAddresses element.
        /// </summary>
        [XmlRoot(ElementName = "ShippingAddresses")]
        public class ShippingAddresses
        {
            [XmlElement(ElementName = "ShippingAddress")]
            public List<ShippingAddressInfo> ShippingAddressInfo { get; set; }
        }
        /// <summary>
        /// SettlementInfo holds its values as strings. PromotionCodeExpiryDate has no enforced
        /// format, and InCircleAmount is not checked against any other amount.
        /// </summary>
        [XmlRoot(ElementName = "SettlementInfo")]
        public class SettlementInfo
        {
            [XmlElement(ElementName = "PromotionCode")]
            public string PromotionCode { get; set; }

            [XmlElement(ElementName = "CreditPlan")]
            public string CreditPlan { get; set; }
            [XmlElement(ElementName = "MerchantTransactionCode")]
            public string MerchantTransactionCode { get; set; }
            [XmlElement(ElementName = "TransactionDescription")]
            public string TransactionDescription { get; set; }
            [XmlElement(ElementName = "ClassId")]
            public string ClassId { get; set; }
            [XmlElement(ElementName = "DepartmentID")]
            public string DepartmentID { get; set; }
            [XmlElement(ElementName = "InCircleAmount")]
            public string InCircleAmount { get; set; }
            [XmlElement(ElementName = "SalesCheckNumber")]
            public string SalesCheckNumber { get; set; }
            [XmlElement(ElementName = "PromotionCodeExpiryDate")]
            public string PromotionCodeExpiryDate { get; set; }
        }
       

        #region EPP


        /// <summary>
        /// EPPDetailsInfo holds header strings plus the EPPDetails list. ProductCount is not
        /// derived from the list length, and TransRequest does not create this object in its
        /// constructor.
        /// </summary>
        [XmlRoot(ElementName = "EPPDetailsInfo")]
        public class EPPDetailsInfo
        {
            [XmlElement(ElementName = "STAN")]
            public string STAN { get; set; }

            [XmlElement(ElementName = "LifecycleID")]
            public string LifecycleID { get; set; }

            [XmlElement(ElementName = "POSCapability")]
            public string POSCapability { get; set; }

            [XmlElement(ElementName = "ConditionCode")]
            public string ConditionCode { get; set; }

            [XmlElement(ElementName = "AmountDue")]
            public string AmountDue { get; set; } //FrictionlessEPP

            [XmlElement(ElementName = "TermsVersion")]
            public string TermsVersion { get; set; }

            [XmlElement(ElementName = "ProductIdentificationData")]
            public string ProductIdentificationData { get; set; }

            [XmlElement(ElementName = "ProductCount")]
            public string ProductCount { get; set; }

            [XmlElement(ElementName = "EPPDetails")]
            public EPPDetails EPPDetails { get; set; }
        }

        /// <summary>
        /// EPPDetails writes its List as repeated EPPProductData elements directly under
        /// EPPDetails.
        /// </summary>
        [XmlRoot(ElementName = "EPPDetails")]
        public class EPPDetails
        {
            [XmlElement(ElementName = "EPPProductData")]
            public List<EPPProductData> EPPProductData { get; set; }
        }

        /// <summary>
        /// Every EPPProductData value is a string. Price and SignIndicator are separate, so nothing
        /// here applies or checks a sign, and no arithmetic links quantity, price, discounts and
        /// adjustment price.
        /// </summary>
        [XmlRoot(ElementName = "EPPProductData")]
        public class EPPProductData
        {
            [XmlElement(ElementName = "DatasetVersion")]
            public string DatasetVersion { get; set; }

            [XmlElement(ElementName = "ItemCode")]
            public string ItemCode { get; set; }

            [XmlElement(ElementName = "Quantity")]
            public string Quantity { get; set; }

            [XmlElement(ElementName = "SignIndicator")]
            public string SignIndicator { get; set; }

            [XmlElement(ElementName = "Price")]
            public string Price { get; set; }

            [XmlElement(ElementName = "MBASDiscountQuantity")]
            public string MBASDiscountQuantity { get; set; }

            [XmlElement(ElementName = "MBASDiscountAmount")]
            public string MBASDiscountAmount { get; set; }

            [XmlElement(ElementName = "MBASQuantityAmount")]
            public string MBASQuantityAmount { get; set; }

            [XmlElement(ElementName = "MBASQuantityDiscount")]
            public string MBASQuantityDiscount { get; set; }

            [XmlElement(ElementName = "EligibilityFlag")]
            public string EligibilityFlag { get; set; }

            [XmlElement(ElementName = "RedemptionReqAmount")]
            public string RedemptionReqAmount { get; set; }//FrictionlessEPP

            /// <summary>
            /// Manufacturer and store discount amounts and types are independent fields, and none
            /// of them reduces Price in this class.
            /// </summary>
            [XmlElement(ElementName = "ManufacturerDiscountAmount")]
            public string ManufacturerDiscountAmount { get; set; }

            [XmlElement(ElementName = "ManufacturerDiscountType")]
            public string ManufacturerDiscountType { get; set; }

            [XmlElement(ElementName = "AdjustmentPrice")]
            public string AdjustmentPrice { get; set; }

            [XmlElement(ElementName = "ItemReferenceNumber")]
            public string ItemReferenceNumber { get; set; }

            [XmlElement(ElementName = "PurseID")]
            public string PurseID { get; set; }

            [XmlElement(ElementName = "MBASStoreDiscountQuantity")]
            public string MBASStoreDiscountQuantity { get; set; }

            [XmlElement(ElementName = "MBASStoreDiscountAmount")]
            public string MBASStoreDiscountAmount { get; set; }

            [XmlElement(ElementName = "StoreDiscountAmount")]
            public string StoreDiscountAmount { get; set; }

            [XmlElement(ElementName = "StoreDiscountType")]
            public string StoreDiscountType { get; set; }

            [XmlElement(ElementName = "MBASEligibilityFlags")]
            public string MBASEligibilityFlags { get; set; }
        }


        #endregion

        #region Level3Products


        /// <summary>
        /// Level3Product holds one line item's values as strings. L3ProductTotalAmount is not
        /// computed from quantity, unit price, discount or tax: a quantity of "3" at "2.00" leaves
        /// the total null unless a caller sets it.
        /// </summary>
        [XmlRoot(ElementName = "Level3Product")]
        public class Level3Product
        {
            [XmlElement(ElementName = "L3ProductSeqNo")]
            public string L3ProductSeqNo { get; set; }

            [XmlElement(ElementName = "L3ProductCode")]
            public string L3ProductCode { get; set; }

            [XmlElement(ElementName = "L3ProductName")]
            public string L3ProductName { get; set; }

            [XmlElement(ElementName = "L3ProductDescription")]
            public string L3ProductDescription { get; set; }

            [XmlElement(ElementName = "L3ProductQuantity")]
            public string L3ProductQuantity { get; set; }

            [XmlElement(ElementName = "L3UnitOfMeasure")]
            public string L3UnitOfMeasure { get; set; }

            [XmlElement(ElementName = "L3ProductUnitPrice")]
            public string L3ProductUnitPrice { get; set; }

            [XmlElement(ElementName = "L3ProductDiscount")]
            public string L3ProductDiscount { get; set; }

            [XmlElement(ElementName = "L3ProductTax")]
            public string L3ProductTax { get; set; }

            [XmlElement(ElementName = "L3ProductTaxRate")]
            public string L3ProductTaxRate { get; set; }

            [XmlElement(ElementName = "L3FreightAmount")]
            public string L3FreightAmount { get; set; }

            [XmlElement(ElementName = "L3MonogramAmount")]
            public string L3MonogramAmount { get; set; }

            [XmlElement(ElementName = "L3TarriffAmount")]
            public string L3TarriffAmount { get; set; }

            [XmlElement(ElementName = "L3OtherAmount")]
            public string L3OtherAmount { get; set; }

            [XmlElement(ElementName = "L3GiftWrapAmount")]
            public string L3GiftWrapAmount { get; set; }

            [XmlElement(ElementName = "L3DepartmentID")]
            public string L3DepartmentID { get; set; }

            [XmlElement(ElementName = "L3ClassID")]
            public string L3ClassID { get; set; }

            [XmlElement(ElementName = "L3OrderRefNumber")]
            public string L3OrderRefNumber { get; set; }

            [XmlElement(ElementName = "L3ProductUPC")]
            public string L3ProductUPC { get; set; }

            [XmlElement(ElementName = "L3ProductSKU")]
            public string L3ProductSKU { get; set; }

            [XmlElement(ElementName = "L3PromoCode")]
            public string L3PromoCode { get; set; }

            [XmlElement(ElementName = "L3ProductTotalAmount")]
            public string L3ProductTotalAmount { get; set; }

            [XmlElement(ElementName = "L3ShippingComment")]
            public string L3ShippingComment { get; set; }

            [XmlElement(ElementName = "L3ProductCategory")]
            public string L3ProductCategory { get; set; }

            [XmlElement(ElementName = "L3Note")]
            public string L3Note { get; set; }

            /// <summary>
            /// The L3 flag fields are strings, so any text is accepted and a null flag is omitted
            /// rather than sent as false.
            /// </summary>
            [XmlElement(ElementName = "L3ProductTaxFlag")]
            public string L3ProductTaxFlag { get; set; }

            [XmlElement(ElementName = "L3ProductWeightedFlag")]
            public string L3ProductWeightedFlag { get; set; }

            [XmlElement(ElementName = "L3ProductSNAPFlag")]
            public string L3ProductSNAPFlag { get; set; }

            [XmlElement(ElementName = "L3ProductBottleDepositAmount")]
            public string L3ProductBottleDepositAmount { get; set; } //27.1

            [XmlElement(ElementName = "L3ProductDiscountFlag")]
            public string L3ProductDiscountFlag { get; set; } //27.1

            [XmlElement(ElementName = "L3ProductColor")]
            public string L3ProductColor { get; set; } //27.2

            [XmlElement(ElementName = "L3ProductBackOrderQuantity")]
            public string L3ProductBackOrderQuantity { get; set; } //27.2

            [XmlElement(ElementName = "L3ProductSize")]
            public string L3ProductSize { get; set; } //27.2

            [XmlElement(ElementName = "L3ReturnReasonCode")]
            public string L3ReturnReasonCode { get; set; } //27.2

            [XmlElement(ElementName = "L3GiftFromName")]
            public string L3GiftFromName { get; set; } //27.2

            [XmlElement(ElementName = "L3GiftFromEmail")]
            public string L3GiftFromEmail { get; set; } //27.2

            [XmlElement(ElementName = "L3GiftToName")]
            public string L3GiftToName { get; set; } //27.2

            [XmlElement(ElementName = "L3GiftToEmail")]
            public string L3GiftToEmail { get; set; } //27.2

            [XmlElement(ElementName = "L3ProductCategoryCode")]
            public string L3ProductCategoryCode { get; set; } //27.2

            [XmlElement(ElementName = "L3ProductBrandName")]
            public string L3ProductBrandName { get; set; } //27.2

            [XmlElement(ElementName = "L3IsGiftItem")]
            public string L3IsGiftItem { get; set; } //27.2


        }

        /// <summary>
        /// TrackDataDetails holds three track strings, independent of GiftCard.GiftTrack2Data.
        /// TransRequest does not create it in its constructor, so it appears only when assigned.
        /// </summary>
        [XmlRoot(ElementName = "TrackDataDetails")]
        public class TrackDataDetails
        {
            [XmlElement(ElementName = "Track1Data")]
            public string Track1Data { get; set; }

            [XmlElement(ElementName = "Track2Data")]
            public string Track2Data { get; set; }

            [XmlElement(ElementName = "Track3Data")]
            public string Track3Data { get; set; }
        }

        /// <summary>
        /// Level3Products writes its List as repeated Level3Product elements with no extra wrapper.
        /// </summary>
        [XmlRoot(ElementName = "Level3Products")]
        public class Level3Products
        {
            [XmlElement(ElementName = "Level3Product")]
            public List<Level3Product> Level3Product { get; set; }
        }

        /// <summary>
        /// Level3ProductsData pairs a count with the Level3Products wrapper; the count is not
        /// derived from the list.
        /// </summary>
        [XmlRoot(ElementName = "Level3ProductsData")]
        public class Level3ProductsData
        {
            [XmlElement(ElementName = "Level3ProductCount")]
            public string Level3ProductCount { get; set; }

            [XmlElement(ElementName = "Level3Products")]
            public Level3Products Level3Products { get; set; }

        }

        #endregion

        #endregion

        #region For Void Transaction

        /// <summary>
        /// CancelLastTransRequest derives from APIBaseClass, so XmlSerializer writes the inherited
        /// public members along with those declared here, under a CancelLastTransRequest root. It
        /// has no constructor, so each member declared here starts null and is omitted until
        /// assigned.
        /// </summary>
        [XmlRoot(ElementName = "CancelLastTransRequest")]
        public class CancelLastTransRequest : APIBaseClass
        {
            [XmlElement(ElementName = "TransactionType")]
            public string TransactionType { get; set; } //P2_C2A_rest API_changes

            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }

            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }

            [XmlElement(ElementName = "GaldeNoTicketNum")]
            public string GaldeNoTicketNum { get; set; }
            /// <summary>
            /// TransactionIdentifier and GaldeNoTicketNum are set directly on this message; nothing
            /// here copies them from a TransRequest.
            /// </summary>
            [XmlElement(ElementName = "TransactionIdentifier")]
            public string TransactionIdentifier { get; set; }
            //P2_C2A_rest API_changes ends
            [XmlElement(ElementName = "Date")]
            public string Date { get; set; }

            /// <summary>
            /// Date and Time are separate strings with no enforced format and no default value.
            /// </summary>
            [XmlElement(ElementName = "Time")]
            public string Time { get; set; }

            //Added for impay
            [XmlElement(ElementName = "MidVoidReason")]
            public string MidVoidReason { get; set; }
            /// <summary>
            /// MatchTimestampWithPreviousTransTimestamp is a string rather than a bool, so any text
            /// is sent as given and a null leaves the element out.
            /// </summary>
            [XmlElement(ElementName = "MatchTimestampWithPreviousTransTimestamp")]
            public string MatchTimestampWithPreviousTransTimestamp { get; set; }
        }

        #endregion

        #region For Close

        /// <summary>
        /// CloseTransactionRequest also derives from APIBaseClass, so inherited public members are
        /// serialized alongside these under a CloseTransactionRequest root. It has no constructor,
        /// so ECOMMInfo and every string declared here start null and are omitted until set.
        /// </summary>
        [XmlRoot(ElementName = "CloseTransactionRequest")]
        public class CloseTransactionRequest : APIBaseClass
        {
            [XmlElement(ElementName = "CloseReasonCode")]
            public string CloseReasonCode { get; set; }

            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }

            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }

            /// <summary>
            /// These Orig identifiers use the same element names as on TransRequest, but nothing
            /// links the two messages, so the values must be copied across by the caller.
            /// </summary>
            [XmlElement(ElementName = "OrigGaldeNoTicketNum")]
            public string OrigGaldeNoTicketNum { get; set; }

            [XmlElement(ElementName = "OrigTransactionIdentifier")]
            public string OrigTransactionIdentifier { get; set; }

            [XmlElement(ElementName = "InvoiceNumber")]
            public string InvoiceNumber { get; set; }

            [XmlElement(ElementName = "TransactionDate")]
            public string TransactionDate { get; set; }

            [XmlElement(ElementName = "TransactionTime")]
            public string TransactionTime { get; set; }

            [XmlElement(ElementName = "ECOMMInfo")]
            public ECOMMInfo ECOMMInfo { get; set; }

            //For FSA Grading
            [XmlElement(ElementName = "ClerkID")]
            public string ClerkID { get; set; }

            /// <summary>
            /// EndWIC is an ordinary string element with no meaning assigned in this class.
            /// </summary>
            [XmlElement(ElementName = "EndWIC")]
            public string EndWIC { get; set; }


            //V2APICertAUG
            [XmlElement(ElementName = "ProcessingMode")]
            public string ProcessingMode { get; set; }
            //V2APICertAUG

            //passing this for Multlingual 
            [XmlElement(ElementName = "LanguageIndicator")]
            public string LanguageIndicator { get; set; }
            //passing this for Multlingual 
            [XmlElement(ElementName = "ReferenceNumber")]
            public string ReferenceNumber { get; set; }

            /// <summary>
            /// BackgroundImage is text only; this class does not load or check any image.
            /// </summary>
            [XmlElement(ElementName = "BackgroundImage")]
            public string BackgroundImage  { get; set; }
        }

        #endregion
    }
}
