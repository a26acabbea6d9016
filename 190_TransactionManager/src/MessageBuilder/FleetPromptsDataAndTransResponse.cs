/*
 * Defines serializable data shapes for fleet prompt values and for a transaction response, and
 * builds an approved sample response from fixed values. FleetPromptsData carries each prompt as a
 * flag element plus a value element. FleetPromptsDataFlags carries only the values, named one way
 * for XML and with numbered keys for JSON; it is the type the response's detail entry actually
 * holds. TransResponse is the XML root. XmlSerializer uses its parameterless constructor when
 * reading, while the bool constructor fills one TransDetailData, adds it to the TransDetailsData
 * list and then keeps editing it through the same reference. Most members are set to string.Empty
 * rather than left null, because XmlSerializer drops null members and the sample is meant to show
 * every element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    /// <summary>
    /// The XML root name differs from the class name, and each prompt has a "...Flag" element
    /// paired with a value element. Renaming either ElementName changes the wire format that
    /// readers expect.
    /// </summary>
    [XmlRoot(ElementName = "FleetPromptsFlag")]
    public class FleetPromptsData
    {
        /// <summary>
        /// Every member is a plain string with a public getter and setter, which XmlSerializer
        /// needs in order to read and write it. Nothing in this class links a flag to its value, so
        /// each member of a pair is written and read on its own.
        /// </summary>
        [XmlElement(ElementName = "OdometerFlag")]
        public string OdometerFlag { get; set; }
        /// <summary>
        /// In this class each element name is the same as its property name, so XML written from an
        /// instance reads back into the same properties. A null value produces no element on
        /// output.
        /// </summary>
        [XmlElement(ElementName = "Odometer")]
        public string Odometer { get; set; }
        [XmlElement(ElementName = "VehicleNumberFlag")]
        public string VehicleNumberFlag { get; set; }
        [XmlElement(ElementName = "VehicleNumber")]
        public string VehicleNumber { get; set; }
        [XmlElement(ElementName = "JobNumberFlag")]
        public string JobNumberFlag { get; set; }
        [XmlElement(ElementName = "JobNumber")]
        public string JobNumber { get; set; }
        [XmlElement(ElementName = "DriverIDNumberFlag")]
        public string DriverIDNumberFlag { get; set; }
        /// <summary>
        /// DriverIDNumber and ExtendedDriverID, further down, are separate pairs, each with its own
        /// flag element and value element.
        /// </summary>
        [XmlElement(ElementName = "DriverIDNumber")]
        public string DriverIDNumber { get; set; }
        [XmlElement(ElementName = "EmployeeIDNumberFlag")]
        public string EmployeeIDNumberFlag { get; set; }
        [XmlElement(ElementName = "EmployeeIDNumber")]
        public string EmployeeIDNumber { get; set; }
        [XmlElement(ElementName = "LicenseNumberFlag")]
        public string LicenseNumberFlag { get; set; }
        [XmlElement(ElementName = "LicenseNumber")]
        public string LicenseNumber { get; set; }
        /// <summary>
        /// JobIDFlag and JobID form a pair separate from JobNumberFlag and JobNumber, and both
        /// pairs are serialized.
        /// </summary>
        [XmlElement(ElementName = "JobIDFlag")]
        public string JobIDFlag { get; set; }
        [XmlElement(ElementName = "JobID")]
        public string JobID { get; set; }
        [XmlElement(ElementName = "DeptNumberFlag")]
        public string DeptNumberFlag { get; set; }
        [XmlElement(ElementName = "DeptNumber")]
        public string DeptNumber { get; set; }
        /// <summary>
        /// CustomerData is stored as free text. This class checks neither length nor format on
        /// write or read.
        /// </summary>
        [XmlElement(ElementName = "CustomerDataFlag")]
        public string CustomerDataFlag { get; set; }
        [XmlElement(ElementName = "CustomerData")]
        public string CustomerData { get; set; }
        [XmlElement(ElementName = "UserIDFlag")]
        public string UserIDFlag { get; set; }
        [XmlElement(ElementName = "UserID")]
        public string UserID { get; set; }
        [XmlElement(ElementName = "VehicleIDNumberFlag")]
        public string VehicleIDNumberFlag { get; set; }
        [XmlElement(ElementName = "VehicleIDNumber")]
        public string VehicleIDNumber { get; set; }
        [XmlElement(ElementName = "PurchaseRestrictionsCodeFlag")]
        public string PurchaseRestrictionsCodeFlag { get; set; }
        [XmlElement(ElementName = "PurchaseRestrictionsCode")]
        public string PurchaseRestrictionsCode { get; set; }
        /// <summary>
        /// TrailerNumber, TrailerLicense and TrailerLicenseState are three separate pairs, each
        /// with its own flag.
        /// </summary>
        [XmlElement(ElementName = "TrailerNumberFlag")]
        public string TrailerNumberFlag { get; set; }
        [XmlElement(ElementName = "TrailerNumber")]
        public string TrailerNumber { get; set; }
        [XmlElement(ElementName = "ReeferHoursFlag")]
        public string ReeferHoursFlag { get; set; }
        [XmlElement(ElementName = "ReeferHours")]
        public string ReeferHours { get; set; }
        [XmlElement(ElementName = "ExtendedDriverIDFlag")]
        public string ExtendedDriverIDFlag { get; set; }
        [XmlElement(ElementName = "ExtendedDriverID")]
        public string ExtendedDriverID { get; set; }
        [XmlElement(ElementName = "UnitNumberFlag")]
        public string UnitNumberFlag { get; set; }
        [XmlElement(ElementName = "UnitNumber")]
        public string UnitNumber { get; set; }
        [XmlElement(ElementName = "VehicleLicenseStateFlag")]
        public string VehicleLicenseStateFlag { get; set; }
        [XmlElement(ElementName = "VehicleLicenseState")]
        public string VehicleLicenseState { get; set; }
        [XmlElement(ElementName = "TrailerLicenseFlag")]
        public string TrailerLicenseFlag { get; set; }
        [XmlElement(ElementName = "TrailerLicense")]
        public string TrailerLicense { get; set; }
        [XmlElement(ElementName = "TrailerLicenseStateFlag")]
        public string TrailerLicenseStateFlag { get; set; }
        [XmlElement(ElementName = "TrailerLicenseState")]
        public string TrailerLicenseState { get; set; }
        [XmlElement(ElementName = "FleetIDFlag")]
        public string FleetIDFlag { get; set; }
        [XmlElement(ElementName = "FleetID")]
        public string FleetID { get; set; }
        /// <summary>
        /// XmlSerializer matches element names exactly and case-sensitively, so "MaintainanceID"
        /// must be spelled this way by whatever produces or consumes this XML.
        /// </summary>
        [XmlElement(ElementName = "MaintainanceIDFlag")]
        public string MaintainanceIDFlag { get; set; }
        [XmlElement(ElementName = "MaintainanceID")]
        public string MaintainanceID { get; set; }
        /// <summary>
        /// Hubometer and Odometer readings are strings, so a reading keeps whatever format the
        /// sender used, including leading zeros, and no numeric range is enforced.
        /// </summary>
        [XmlElement(ElementName = "HubometerFlag")]
        public string HubometerFlag { get; set; }
        [XmlElement(ElementName = "Hubometer")]
        public string Hubometer { get; set; }
        [XmlElement(ElementName = "TripNumberFlag")]
        public string TripNumberFlag { get; set; }
        [XmlElement(ElementName = "TripNumber")]
        public string TripNumber { get; set; }
        /// <summary>
        /// VoyagerData here corresponds to the "14.28" key in FleetPromptsDataFlags.
        /// </summary>
        [XmlElement(ElementName = "VoyagerDataFlag")]
        public string VoyagerDataFlag { get; set; }
        [XmlElement(ElementName = "VoyagerData")]
        public string VoyagerData { get; set; }
        [XmlElement(ElementName = "VehicleLicenseNumberFlag")]
        public string VehicleLicenseNumberFlag { get; set; }
        [XmlElement(ElementName = "VehicleLicenseNumber")]
        public string VehicleLicenseNumber { get; set; }
        /// <summary>
        /// PONumber is the one prompt whose JSON key in FleetPromptsDataFlags lies outside the 14.x
        /// range; it uses "18.24".
        /// </summary>
        [XmlElement(ElementName = "PONumberFlag")]
        public string PONumberFlag { get; set; }
        [XmlElement(ElementName = "PONumber")]
        public string PONumber { get; set; }
        /// <summary>
        /// In FleetPromptsDataFlags this prompt uses key "14.20", between UnitNumber ("14.19") and
        /// VehicleLicenseState ("14.21"). Its place here, last, therefore does not follow the key
        /// order.
        /// </summary>
        [XmlElement(ElementName = "FleetDriverLicenseStateFlag")]
        public string FleetDriverLicenseStateFlag { get; set; }
        [XmlElement(ElementName = "FleetDriverLicenseState")]
        public string FleetDriverLicenseState { get; set; }
    }

    /// <summary>
    /// Serves both XmlSerializer and Newtonsoft.Json. The XML uses the element names, while the
    /// JSON keys are the numbered strings given in JsonProperty: "14.x", and "18.24" for PONumber.
    /// </summary>
    [XmlRoot(ElementName = "FleetPromptsData")]
    public class FleetPromptsDataFlags
    {
        /// <summary>
        /// JSON keys are strings, not numbers, so "14.1" and "14.10" are distinct keys.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("14.1")]
        [XmlElement(ElementName = "Odometer")]
        public string Odometer { get; set; }
        /// <summary>
        /// Newtonsoft.Json reads only the JsonProperty name and XmlSerializer reads only the
        /// XmlElement name, so changing one attribute changes one format and leaves the other
        /// alone. With default settings, a null value is written to JSON as null, while
        /// XmlSerializer omits the element altogether.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("14.2")]
        [XmlElement(ElementName = "VehicleNumber")]
        public string VehicleNumber { get; set; }
        /// <summary>
        /// This class's XmlRoot name, "FleetPromptsData", is the C# name of the other class, whose
        /// own root is "FleetPromptsFlag". XmlRoot only takes effect when an instance is the
        /// document root. When nested inside a transaction detail, the element name comes from the
        /// containing property instead.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("14.3")]
        [XmlElement(ElementName = "JobNumber")]
        public string JobNumber { get; set; }
        [Newtonsoft.Json.JsonProperty("14.4")]
        [XmlElement(ElementName = "DriverIDNumber")]
        public string DriverIDNumber { get; set; }
        [Newtonsoft.Json.JsonProperty("14.5")]
        [XmlElement(ElementName = "EmployeeIDNumber")]
        public string EmployeeIDNumber { get; set; }
        [Newtonsoft.Json.JsonProperty("14.6")]
        [XmlElement(ElementName = "LicenseNumber")]
        public string LicenseNumber { get; set; }
        [Newtonsoft.Json.JsonProperty("14.7")]
        [XmlElement(ElementName = "JobID")]
        public string JobID { get; set; }
        [Newtonsoft.Json.JsonProperty("14.8")]
        [XmlElement(ElementName = "DeptNumber")]
        public string DeptNumber { get; set; }
        [Newtonsoft.Json.JsonProperty("14.9")]
        [XmlElement(ElementName = "CustomerData")]
        public string CustomerData { get; set; }
        /// <summary>
        /// When reading, Newtonsoft falls back to a case-insensitive name match, but these keys
        /// hold only digits and dots, so that fallback changes nothing here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("14.10")]
        [XmlElement(ElementName = "UserID")]
        public string UserID { get; set; }

        [Newtonsoft.Json.JsonProperty("14.11")]
        [XmlElement(ElementName = "VehicleIDNumber")]
        public string VehicleIDNumber { get; set; }
        [Newtonsoft.Json.JsonProperty("14.12")]
        [XmlElement(ElementName = "PurchaseRestrictionsCode")]
        public string PurchaseRestrictionsCode { get; set; }
        /// <summary>
        /// Keys jump from "14.12" to "14.16", and no property carries "14.13" to "14.15". With
        /// Newtonsoft's default settings, JSON containing those keys still reads without error, and
        /// their values are dropped.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("14.16")]
        [XmlElement(ElementName = "TrailerNumber")]
        public string TrailerNumber { get; set; }
        [Newtonsoft.Json.JsonProperty("14.17")]
        [XmlElement(ElementName = "ReeferHours")]
        public string ReeferHours { get; set; }
        [Newtonsoft.Json.JsonProperty("14.18")]
        [XmlElement(ElementName = "ExtendedDriverID")]
        public string ExtendedDriverID { get; set; }
        [Newtonsoft.Json.JsonProperty("14.19")]
        [XmlElement(ElementName = "UnitNumber")]
        public string UnitNumber { get; set; }

        /// <summary>
        /// Moving a property within the class does not change which key maps to which value; only
        /// the JsonProperty string does that.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("14.20")]
        [XmlElement(ElementName = "FleetDriverLicenseState")]
        public string FleetDriverLicenseState { get; set; }
        [Newtonsoft.Json.JsonProperty("14.21")]
        [XmlElement(ElementName = "VehicleLicenseState")]
        public string VehicleLicenseState { get; set; }
        [Newtonsoft.Json.JsonProperty("14.22")]
        [XmlElement(ElementName = "TrailerLicense")]
        public string TrailerLicense { get; set; }
        [Newtonsoft.Json.JsonProperty("14.23")]
        [XmlElement(ElementName = "TrailerLicenseState")]
        public string TrailerLicenseState { get; set; }

        /// <summary>
        /// FleetID through VehicleLicenseNumber take the consecutive keys "14.24" to "14.29".
        /// </summary>
        [Newtonsoft.Json.JsonProperty("14.24")]
        [XmlElement(ElementName = "FleetID")]
        public string FleetID { get; set; }
        [Newtonsoft.Json.JsonProperty("14.25")]
        [XmlElement(ElementName = "MaintainanceID")]
        public string MaintainanceID { get; set; }
        [Newtonsoft.Json.JsonProperty("14.26")]
        [XmlElement(ElementName = "Hubometer")]
        public string Hubometer { get; set; }
        [Newtonsoft.Json.JsonProperty("14.27")]
        [XmlElement(ElementName = "TripNumber")]
        public string TripNumber { get; set; }
        [Newtonsoft.Json.JsonProperty("14.28")]
        [XmlElement(ElementName = "VoyagerData")]
        public string VoyagerData { get; set; }
        [Newtonsoft.Json.JsonProperty("14.29")]
        [XmlElement(ElementName = "VehicleLicenseNumber")]
        public string VehicleLicenseNumber { get; set; }
        /// <summary>
        /// This is the only key in the class that does not begin with "14.".
        /// </summary>
        [Newtonsoft.Json.JsonProperty("18.24")]
        [XmlElement(ElementName = "PONumber")]
        public string PONumber { get; set; }
    }
    /// <summary>
    /// Top-level response document. TransDetailsData holds the per-transaction entries, and the
    /// other members describe the terminal, batch and session.
    /// </summary>
    [XmlRoot(ElementName = "TransResponse")]
    public class TransResponse
    {
        /// <summary>
        /// POSID, APPID and CCTID are plain strings. The training constructor sets each one to a
        /// fixed two-digit value.
        /// </summary>
        [XmlElement(ElementName = "POSID")]
        public string POSID { get; set; }
        [XmlElement(ElementName = "APPID")]
        public string APPID { get; set; }
        [XmlElement(ElementName = "CCTID")]
        public string CCTID { get; set; }
        /// <summary>
        /// TransDetailsData is a wrapper whose TransDetailData list holds the per-transaction
        /// entries. The training constructor puts exactly one entry in it.
        /// </summary>
        [XmlElement(ElementName = "TransDetailsData")]
        public TransDetailsData TransDetailsData { get; set; }
        [XmlElement(ElementName = "ClerkID")]
        public string ClerkID { get; set; }
        /// <summary>
        /// BatchNumber and GaldeNoTicketNum are stored as strings, so leading zeros and length are
        /// kept exactly as given.
        /// </summary>
        [XmlElement(ElementName = "BatchNumber")]
        public string BatchNumber { get; set; }
        [XmlElement(ElementName = "GaldeNoTicketNum")]
        public string GaldeNoTicketNum { get; set; }
        /// <summary>
        /// This member's type is qualified with APITransDetails, unlike the other nested types in
        /// this class, which are named without a qualifier.
        /// </summary>
        [XmlElement(ElementName = "AdditionalTags")]
        public APITransDetails.AdditionalTags AdditionalTags { get; set; }
        /// <summary>
        /// The training constructor does not set SessionId. It stays null there, so XmlSerializer
        /// writes no SessionId element for a training response.
        /// </summary>
        [XmlElement(ElementName = "SessionId")]
        public string SessionId { get; set; }

        /// <summary>
        /// OfflineCount is a nested object whose Limit and Used are strings, so no arithmetic or
        /// range check is done on them in this file.
        /// </summary>
        [XmlElement(ElementName = "OfflineCount")]
        public OfflineCount OfflineCount { get; set; }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to deserialize a response. It
        /// leaves every member null, unlike the training constructor.
        /// </summary>
        public TransResponse()
        {

        }
        /// <summary>
        /// Builds a complete approved sample response without contacting any processor. The flag is
        /// not read here: every call produces the same fixed values, except the card expiry, which
        /// follows the clock.
        /// </summary>
        public TransResponse(bool IsTrainingMode)
        {
            // Fixed identifiers for the training response; no lookup is made.
            POSID = "01";
            APPID = "04";
            CCTID = "06";
            // The wrapper and its list are created first. The list must exist before the single
            // detail entry is added near the end, because calling Add on a null list throws
            // NullReferenceException.
            TransDetailsData _transDetailsData = new TransDetailsData();
            _transDetailsData.TransDetailData = new List<TransDetailData>();
            // This one object collects every detail field set below, and it becomes the only entry
            // in the response.
            TransDetailData _transDetailData = new TransDetailData();
            // Masked PAN: only the leading six and trailing four digits are shown, so no full card
            // number enters the sample.
            _transDetailData.CardNumber = "511234xxxxxx0065";
            _transDetailData.CardType = "MCC";
            // A field with no sample value is set to string.Empty so that it serializes as an
            // empty element; this pattern continues through the rest of the constructor.
            _transDetailData.SubCardType = string.Empty;
            // Money amounts are strings with two decimal places, such as "0.00" and "10.00".
            // Nothing here parses or validates them.
            _transDetailData.RequestedTipAmount = "0.00";
            _transDetailData.DeviceId = string.Empty;
            _transDetailData.TelbedorProcessorId = string.Empty;
            _transDetailData.Level3Capable = string.Empty;
            _transDetailData.ProcessorTokenRespCode = string.Empty;
            _transDetailData.ProcessorTokenRespText = string.Empty;
            _transDetailData.InterOperableToken = string.Empty;
            _transDetailData.WalletIdentifier = string.Empty;
            _transDetailData.TransactionDate = string.Empty;
            _transDetailData.TransactionTime = string.Empty;
            _transDetailData.ReferenceNumber = string.Empty;
            _transDetailData.EchoReferenceNumber = string.Empty;
            _transDetailData.SplitType = string.Empty;
            _transDetailData.SplitPaymentNum = string.Empty;
            // ClerkID belongs to the response, not to the detail entry, even though it is set in
            // the middle of the detail fields.
            ClerkID = string.Empty;
            _transDetailData.DonationAmount = "0.00";
            // XmlSerializer omits a null member entirely but writes an empty element for
            // string.Empty. Here EMV details are left out of the output, while the empty strings
            // set around it still produce their elements.
            _transDetailData.EMVDetailsData = null;
            _transDetailData.TelbedorProcessorId = string.Empty;
            _transDetailData.EBTFoodAvailableBalance = string.Empty;
            _transDetailData.EBTCashAvailableBalance = string.Empty;
            _transDetailData.PromotionCode = string.Empty;
            _transDetailData.CardClass = string.Empty;
            _transDetailData.UPCDetails = new UPCDetails();
            // Count is a string and is kept equal to the number of items added by the loop below
            // (2).
            _transDetailData.UPCDetails.UPCCount = "2";
            _transDetailData.UPCDetails.UPCItems = new UPCItems();
            _transDetailData.UPCDetails.UPCItems.UPCItem = new List<UPCItem>();

            // Adds two identical items, each with category "000" and quantity "2", to match
            // UPCCount.
            for (int count = 0; count < 2; count++)
            {
                // A new UPCItem is created on each pass, so the two entries are independent
                // objects.
                UPCItem _upcItem = new UPCItem();
                _upcItem.Category = "000";
                _upcItem.SubCategory = "";
                _upcItem.UPCQuantity = "2";
                _transDetailData.UPCDetails.UPCItems.UPCItem.Add(_upcItem);
            }
            // FleetPromptCode is empty, while the prompt object below is still created and filled.
            _transDetailData.FleetPromptCode = string.Empty;
            // Every prompt is set to string.Empty so that each one serializes as an empty element
            // instead of being dropped.
            _transDetailData.FleetPromptsData = new FleetPromptsDataFlags();
            // The detail's FleetPromptsData holds FleetPromptsDataFlags, the value-only type, so
            // no "...Flag" elements appear for the prompts in this response.
            _transDetailData.FleetPromptsData.Odometer = string.Empty;
            _transDetailData.FleetPromptsData.VehicleNumber = string.Empty;
            _transDetailData.FleetPromptsData.JobNumber = string.Empty;
            _transDetailData.FleetPromptsData.DriverIDNumber = string.Empty;
            _transDetailData.FleetPromptsData.EmployeeIDNumber = string.Empty;
            _transDetailData.FleetPromptsData.LicenseNumber = string.Empty;
            _transDetailData.FleetPromptsData.JobID = string.Empty;
            _transDetailData.FleetPromptsData.DeptNumber = string.Empty;
            _transDetailData.FleetPromptsData.CustomerData = string.Empty;
            _transDetailData.FleetPromptsData.UserID = string.Empty;
            _transDetailData.FleetPromptsData.VehicleIDNumber = string.Empty;
            _transDetailData.FleetPromptsData.PurchaseRestrictionsCode = string.Empty;
            _transDetailData.FleetPromptsData.TrailerNumber = string.Empty;
            _transDetailData.FleetPromptsData.ReeferHours = string.Empty;
            _transDetailData.FleetPromptsData.ExtendedDriverID = string.Empty;
            _transDetailData.FleetPromptsData.UnitNumber = string.Empty;
            _transDetailData.FleetPromptsData.FleetDriverLicenseState = string.Empty;
            _transDetailData.FleetPromptsData.VehicleLicenseState = string.Empty;
            _transDetailData.FleetPromptsData.TrailerLicense = string.Empty;
            _transDetailData.FleetPromptsData.TrailerLicenseState = string.Empty;
            _transDetailData.FleetPromptsData.FleetID = string.Empty;
            _transDetailData.FleetPromptsData.MaintainanceID = string.Empty;
            _transDetailData.FleetPromptsData.Hubometer = string.Empty;
            _transDetailData.FleetPromptsData.TripNumber = string.Empty;
            _transDetailData.FleetPromptsData.VoyagerData = string.Empty;
            _transDetailData.FleetPromptsData.VehicleLicenseNumber = string.Empty;
            _transDetailData.FleetPromptsData.PONumber = string.Empty;
            // Billing fields are all empty strings, so the XML shows the full address structure
            // with no data.
            _transDetailData.BillingAddress = new BillingAddress();
            _transDetailData.BillingAddress.BillingFirstName = string.Empty;
            _transDetailData.BillingAddress.BillingMiddleName = string.Empty;
            _transDetailData.BillingAddress.BillingLastName = string.Empty;
            _transDetailData.BillingAddress.BillingAddressLine1 = string.Empty;
            _transDetailData.BillingAddress.BillingAddressLine2 = string.Empty;
            _transDetailData.BillingAddress.BillingAddressLine3 = string.Empty;
            _transDetailData.BillingAddress.BillingZip = string.Empty;
            _transDetailData.BillingAddress.BillingCity = string.Empty;
            _transDetailData.BillingAddress.BillingState = string.Empty;
            _transDetailData.BillingAddress.BillingProvince = string.Empty;
            _transDetailData.BillingAddress.BillingCountry = string.Empty;
            _transDetailData.BillingAddress.BillingMobileNumber = string.Empty;
            _transDetailData.BillingAddress.BillingOtherNumber = string.Empty;
            _transDetailData.BillingAddress.BillingEmailId = string.Empty;
            // EPPDetailsInfo nests two list wrappers, EPPDetails and PurseDetails. Each inner list
            // is created before anything is added to it.
            _transDetailData.EPPDetailsInfo = new EPPDetailsInfo();
            _transDetailData.EPPDetailsInfo.STAN = string.Empty;
            _transDetailData.EPPDetailsInfo.POSCapability = string.Empty;
            _transDetailData.EPPDetailsInfo.AuthorizationID = string.Empty;
            _transDetailData.EPPDetailsInfo.AmountDue = string.Empty;
            _transDetailData.EPPDetailsInfo.TermsConditionsResponseData = string.Empty;
            _transDetailData.EPPDetailsInfo.TermsVersion = string.Empty;
            _transDetailData.EPPDetailsInfo.ProductDescription = string.Empty;
            _transDetailData.EPPDetailsInfo.AccountIdentification = string.Empty;
            _transDetailData.EPPDetailsInfo.CardStatus = string.Empty;
            _transDetailData.EPPDetailsInfo.DigitalDelivery = string.Empty;
            // ProductCount "1" matches the single EPPProductData entry added below.
            _transDetailData.EPPDetailsInfo.ProductCount = "1";
            _transDetailData.EPPDetailsInfo.EPPDetails = new EPPDetails();
            _transDetailData.EPPDetailsInfo.EPPDetails.EPPProductData = new List<EPPProductData>();

            // One placeholder product with every field empty keeps the EPPProductData list
            // non-empty in the output.
            EPPProductData _productData = new EPPProductData();
            _productData.DatasetVersion = string.Empty;
            _productData.ItemCode = string.Empty;
            _productData.Quantity = string.Empty;
            _productData.SignIndicator = string.Empty;
            _productData.Price = string.Empty;
            _productData.MBASDiscountQuantity = string.Empty;
            _productData.MBASDiscountAmount = string.Empty;
            _productData.EligibilityFlag = string.Empty;
            _productData.RedemptionReqAmount = string.Empty;
            _productData.ManufacturerDiscountAmount = string.Empty;
            _productData.ManufacturerDiscountType = string.Empty;
            _productData.AdjustmentPrice = string.Empty;
            _productData.ItemReferenceNumber = string.Empty;
            _productData.PurseID = string.Empty;
            _productData.MBASStoreDiscountQuantity = string.Empty;
            _productData.MBASStoreDiscountAmount = string.Empty;
            _productData.StoreDiscountAmount = string.Empty;
            _productData.StoreDiscountType = string.Empty;
            _productData.MBASEligibilityFlags = string.Empty;
            // After this Add, the placeholder is the only EPPProductData entry.
            _transDetailData.EPPDetailsInfo.EPPDetails.EPPProductData.Add(_productData);
            _transDetailData.EPPDetailsInfo.TotalPurseCount = string.Empty;
            _transDetailData.EPPDetailsInfo.PurseDetails = new PurseDetails();
            _transDetailData.EPPDetailsInfo.PurseDetails.PurseData = new List<PurseData>();

            // One empty purse entry, so PurseData serializes as a single element rather than an
            // empty list.
            PurseData _purseData = new PurseData();
            _purseData.PurseID = string.Empty;
            _purseData.PurseDescription = string.Empty;
            _purseData.SignIndicator = string.Empty;
            _purseData.RemainingBalance = string.Empty;
            _purseData.AmountAuthorized = string.Empty;
            _purseData.PurseResponseCode = string.Empty;
            _transDetailData.EPPDetailsInfo.PurseDetails.PurseData.Add(_purseData);
            // The DCC block follows the same pattern: every field is present and every value is
            // empty.
            _transDetailData.DCCDetails = new DCCDetails();
            _transDetailData.DCCDetails.DCCCurrencyCode = string.Empty;
            _transDetailData.DCCDetails.DCCAlphaCurrencyCode = string.Empty;
            _transDetailData.DCCDetails.DCCCurrencyName = string.Empty;
            _transDetailData.DCCDetails.DCCExchangeRate = string.Empty;
            _transDetailData.DCCDetails.DCCFgnAmount = string.Empty;
            _transDetailData.DCCDetails.DCCOffered = string.Empty;
            _transDetailData.DCCDetails.DCCValidHours = string.Empty;
            _transDetailData.DCCDetails.DCCMarginRatePercent = string.Empty;
            _transDetailData.DCCDetails.DCCCommissionPercent = string.Empty;
            _transDetailData.DCCDetails.DCCExchRateSrcName = string.Empty;
            _transDetailData.DCCDetails.DCCExchRateSrcTime = string.Empty;
            _transDetailData.DCCDetails.DCCMinorUnits = string.Empty;
            _transDetailData.DCCDetails.DCCResponseCode = string.Empty;
            // RulesTripped and Remarks on this same object are filled further down, after the
            // token fields.
            _transDetailData.FraudScoreInfo = new FraudScoreInfo();
            _transDetailData.FraudScoreInfo.RequestId = string.Empty;
            _transDetailData.FraudScoreInfo.Decision = string.Empty;
            _transDetailData.FraudScoreInfo.ProcessorDecision = string.Empty;
            _transDetailData.FraudScoreInfo.RequestToken = string.Empty;
            _transDetailData.FraudScoreInfo.Score = string.Empty;
            _transDetailData.FraudScoreInfo.ServiceIdentifier = string.Empty;
            _transDetailData.FraudScoreInfo.ReqTypeIndicator = string.Empty;
            _transDetailData.FraudScoreInfo.PostalCode = string.Empty;
            _transDetailData.FraudScoreInfo.StreetAddr = string.Empty;
            _transDetailData.FraudScoreInfo.FirstAndLastName = string.Empty;
            _transDetailData.FraudScoreInfo.PhoneNumber = string.Empty;
            _transDetailData.FraudScoreInfo.Email = string.Empty;
            // AdditionalTags sits on the response itself, not on the transaction detail.
            AdditionalTags = new APITransDetails.AdditionalTags();
            AdditionalTags.Tags = new APITransDetails.Tags();
            AdditionalTags.Tags.Tag = new List<APITransDetails.Tag>();

            // Two tags with empty key and value give the tag list a shape with no content.
            for (int count = 0; count < 2; count++)
            {
                // A fresh Tag is created on each pass, so the two list entries are separate
                // objects.
                APITransDetails.Tag _tag = new APITransDetails.Tag();
                _tag.Key = string.Empty;
                _tag.Value = string.Empty;
                AdditionalTags.Tags.Tag.Add(_tag);
            }
            // Manual entry ("M") of a fixed amount of 10.00 with no tip.
            _transDetailData.TransactionTypeCode = "1";
            _transDetailData.CardEntryMode = "M";
            _transDetailData.KI = string.Empty;
            _transDetailData.KIType = string.Empty;
            // TransactionIdentifier is a literal, so every training response carries the same
            // identifier.
            _transDetailData.TransactionIdentifier = "112101152101279943";
            _transDetailData.TransactionAmount = "10.00";
            _transDetailData.TipAmount = "0.00";
            // The response code and text together mark this as an approval. The text names
            // training mode so receipts and logs can be told apart from live sales.
            _transDetailData.ResponseCode = "00000";
            _transDetailData.TransactionResponseText = "APPROVED - TRAINING MODE";
            // ApprovalCode is a six-digit literal that is identical on every call.
            _transDetailData.ApprovalCode = "044648";
            _transDetailData.BalanceAmount = "0.00";
            _transDetailData.AuthAVSResult = string.Empty;
            // Fixed sequence and approval numbers: every training transaction carries the same
            // values.
            _transDetailData.TransactionSequenceNumber = "000021";
            // Always one year ahead of the local clock, so the sample card never reads as expired.
            // "MMyy" gives four digits, month then two-digit year, e.g. month 07 of a year ending
            // in 24 becomes "0725".
            _transDetailData.CardExpiryDate = System.DateTime.Now.AddYears(1).ToString("MMyy");
            // CustomerName is a fixed label, not cardholder data.
            _transDetailData.CustomerName = "TEST CARD";
            _transDetailData.CustomerTokenNumber = string.Empty;
            // String flags: "0" and "N" leave the signature, partial-approval and EMV paths off.
            _transDetailData.SignatureReceiptFlag = "0";
            _transDetailData.PartialApprovedFlag = "N";
            _transDetailData.EMVFlag = "0";
            _transDetailData.EMVData = "APPROVED";
            _transDetailData.AdditionalReceiptInfo = new AdditionalReceiptInfo();
            // A single empty line makes AdditionalReceiptInfo serialize with one Line element.
            _transDetailData.AdditionalReceiptInfo.Line = new List<string>();
            _transDetailData.AdditionalReceiptInfo.Line.Add(string.Empty);
            // VoidData is empty because the sample is an approval, not a void.
            _transDetailData.VoidData = string.Empty;
            // The loyalty block, and the check block after it, follow the empty-element pattern.
            _transDetailData.LoyaltyInfo = new LoyaltyInfo();
            _transDetailData.LoyaltyInfo.BalancePoint = string.Empty;
            _transDetailData.LoyaltyInfo.Usepoints = string.Empty;
            _transDetailData.LoyaltyInfo.Expiry = string.Empty;
            _transDetailData.LoyaltyInfo.LoyaltyLevel = string.Empty;
            _transDetailData.LoyaltyInfo.LoyaltyAmount = string.Empty;
            _transDetailData.LoyaltyInfo.LoyaltyPromotionId = string.Empty;
            _transDetailData.LoyaltyInfo.RewardId = string.Empty;
            _transDetailData.LoyaltyInfo.LoyaltyTransId = string.Empty;
            _transDetailData.LoyaltyInfo.LoyaltyMessage = string.Empty;
            _transDetailData.CheckInfo = new CheckInfo();
            _transDetailData.CheckInfo.CheckTraceId = string.Empty;
            _transDetailData.CheckInfo.CheckNumber = string.Empty;
            _transDetailData.CheckInfo.BillingControlNumber = string.Empty;
            _transDetailData.CheckInfo.ReturnCheckFee = string.Empty;
            _transDetailData.CheckInfo.ReturnCheckNote = string.Empty;
            _transDetailData.CheckInfo.DenialRecordNumber = string.Empty;
            // Balance and approved-amount fields are empty here, unlike TransactionAmount and
            // BalanceAmount, which carry decimal strings.
            _transDetailData.OTCAvailableBalance = string.Empty;
            _transDetailData.FoodApprovedAmount = string.Empty;
            _transDetailData.OTCApprovedAmount = string.Empty;
            _transDetailData.ReferralNUM = string.Empty;
            _transDetailData.ReferralDialInformation = string.Empty;
            _transDetailData.OpenToPayCash = string.Empty;
            _transDetailData.OpenToBuy = string.Empty;
            _transDetailData.LastPaymentDate = string.Empty;
            _transDetailData.LastPaymentAmount = string.Empty;
            // Processor fields stay empty. The approval is carried only by ResponseCode and
            // TransactionResponseText, set above.
            _transDetailData.ProcessorResponseCode = string.Empty;
            _transDetailData.ProcessorResponseText = string.Empty;
            _transDetailData.GiftCardTypePassCode = string.Empty;
            _transDetailData.ProcessorMerchantId = string.Empty;
            _transDetailData.ForcedComplianceCode = string.Empty;
            _transDetailData.CardIdentifier = string.Empty;
            _transDetailData.TransactionToken = string.Empty;
            _transDetailData.ReceiptToken = string.Empty;
            _transDetailData.CorpCardToken = string.Empty;
            _transDetailData.EcomToken = string.Empty;
            _transDetailData.EcomResponseCode = string.Empty;
            _transDetailData.EcomResponseText = string.Empty;
            _transDetailData.CRMToken = string.Empty;
            _transDetailData.ProcessorToken = string.Empty;
            // This builds the UPCDetails that the response carries: count "2" and two list entries
            // that both hold one UPCItem with quantity "10".
            _transDetailData.UPCDetails = new UPCDetails();
            _transDetailData.UPCDetails.UPCCount = "2";
            UPCItems _upcItems = new UPCItems();
            _upcItems.UPCItem = new List<UPCItem>();
            // The same UPCItem instance is added twice, so both list entries share one object.
            // Changing the quantity through either entry changes both.
            UPCItem _item = new UPCItem();
            _item.Category = "000";
            _item.SubCategory = string.Empty;
            _item.UPCQuantity = "10";
            _upcItems.UPCItem.Add(_item);
            _upcItems.UPCItem.Add(_item);
            _transDetailData.UPCDetails.UPCItems = _upcItems;
            // ECOMMInfo is built in a local variable and attached afterwards. Its empty fields use
            // "", which is the same value as string.Empty.
            ECOMMInfo _eComInfo = new ECOMMInfo();
            _eComInfo.MerchantIdentifier = "";
            _eComInfo.StoreId = "";
            _eComInfo.TerminalId = "";
            _eComInfo.OneOrderToken = "";
            _eComInfo.CVVResult = "";
            _eComInfo.PaypageUrl = "https://www.paypage.example/galdeno/paypage?a=jdggi...dbk868";
            _transDetailData.ECOMMInfo = _eComInfo;
            _transDetailData.CashbackAmount = string.Empty;
            _transDetailData.EBTType = string.Empty;
            // This LanguageIndicator, "00", is separate from the empty LanguageIndicator on the
            // receipt data below.
            _transDetailData.LanguageIndicator = "00";
            _transDetailData.TotalApprovedAmount = string.Empty;
            _transDetailData.EBTCashBalance = string.Empty;
            _transDetailData.FallbackIndicator = string.Empty;
            _transDetailData.StateIdentifier = string.Empty;
            _transDetailData.BenefitBeginningDate = string.Empty;
            _transDetailData.BenefitExpiryDate = string.Empty;
            _transDetailData.IssuerNumber = string.Empty;
            // PINBlock and KSNBlock stay empty, so no PIN data is placed in the sample.
            _transDetailData.PINBlock = string.Empty;
            _transDetailData.KSNBlock = string.Empty;
            _transDetailData.EMVDataInTLVFormat = string.Empty;
            _transDetailData.Reserved1 = string.Empty;
            _transDetailData.Reserved2 = string.Empty;
            _transDetailData.OrigResponseCode = string.Empty;
            _transDetailData.OrigResponseText = string.Empty;
            _transDetailData.OrigTransactionIdentifier = string.Empty;
            _transDetailData.OrigGaldeNoTicketNum = string.Empty;
            _transDetailData.ProcessorFailoverIndicator = string.Empty;
            _transDetailData.ProcessorReferenceNumber = string.Empty;
            _transDetailData.CardIndicator = string.Empty;
            _transDetailData.QRCodeURL = string.Empty;
            _transDetailData.CurrencyCode = string.Empty;
            _transDetailData.ResponsePaymentId = string.Empty;
            _transDetailData.TokenId = string.Empty;
            if (_transDetailData.FraudScoreInfo != null)
            {
                // These two FraudScoreInfo fields are set apart from the rest of that block. The
                // object is already attached to the detail, so the values still appear in the
                // output.
                _transDetailData.FraudScoreInfo.RulesTripped = string.Empty;
                _transDetailData.FraudScoreInfo.Remarks = string.Empty;
            }
            // This is the last detail field set before the detail is linked into the list.
            _transDetailData.PaymentReferenceNumber = string.Empty;
            // From here the detail object is reachable from the response. Later changes to
            // _transDetailData still show up because the list stores the reference.
            _transDetailsData.TransDetailData.Add(_transDetailData);
            // Assigning the wrapper links the whole detail tree to the response. From here on,
            // every remaining assignment reaches the output through references.
            this.TransDetailsData = _transDetailsData;

            // Batch and ticket numbers are fixed, so repeated training runs cannot be told apart
            // by these values.
            BatchNumber = "210001";
            // GaldeNoTicketNum is an 18-digit literal that is the same on every call.
            GaldeNoTicketNum = "171011521012799434";
            // ReceiptDetails is attached after _transDetailData was added to the list, and it
            // still appears in the response. This works because the list holds a reference to the
            // same object, not a copy.
            _transDetailData.ReceiptDetails = new ReceiptDetails();
            // The ReceiptData list is created before its single entry is added, for the same
            // null-list reason as the other wrappers.
            _transDetailData.ReceiptDetails.ReceiptData = new List<ReceiptData>();
            ReceiptData _receiptData = new ReceiptData();
            // The receipt's language is left empty, while the detail's LanguageIndicator is "00".
            _receiptData.LanguageIndicator = string.Empty;
            // One receipt entry with one empty line mirrors the structure of a real receipt while
            // carrying no printable text.
            _receiptData.ReceiptInfo = new ReceiptInfo();
            _receiptData.ReceiptInfo.Line = new List<string>();
            _receiptData.ReceiptInfo.Line.Add(string.Empty);
            // This Add attaches the receipt entry, completing ReceiptDetails on the detail already
            // held by the list.
            _transDetailData.ReceiptDetails.ReceiptData.Add(_receiptData);

            // Offline counters are strings. The sample reports 10 used out of a limit of 75.
            this.OfflineCount = new OfflineCount();
            // Limit and Used are strings, so a caller must parse them before comparing. In this
            // sample, 75 minus 10 leaves 65 offline uses.
            this.OfflineCount.Limit = "75";
            this.OfflineCount.Used = "10";
        }
    }
}
