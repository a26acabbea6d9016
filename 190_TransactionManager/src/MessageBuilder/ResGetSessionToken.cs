/*
 * Defines the XML body of GetSessionTokenResponse together with its BillingAddress and
 * ShippingAddress children. Unlike the other responses it has no base class, so ResponseCode and
 * ResponseText are declared here. The flag constructor fills the identifier and card fields with
 * fixed literals and builds each child object with empty strings. XmlSerializer writes an empty
 * string as an empty element but leaves out null members, so which members are set decides which
 * elements appear.
 */
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    [XmlRoot(ElementName = "GetSessionTokenResponse")]
    public class GetSessionTokenResponse
    {

        [XmlElement(ElementName = "ProfileId")]
        public string ProfileId { get; set; }
        [XmlElement(ElementName = "MerchantSessionId")]
        public string MerchantSessionId { get; set; }
        [XmlElement(ElementName = "CartId")]
        public string CartId { get; set; }
        [XmlElement(ElementName = "WalletIdentifier")]
        public string WalletIdentifier { get; set; }
        [XmlElement(ElementName = "RequestId")]
        public string RequestId { get; set; }
        [XmlElement(ElementName = "ProcessorToken")]
        public string ProcessorToken { get; set; }
        [XmlElement(ElementName = "ProcessorPayerId")]
        public string ProcessorPayerId { get; set; }
        [XmlElement(ElementName = "CardNumber")]
        public string CardNumber { get; set; }
        [XmlElement(ElementName = "CardExpiryDate")]
        public string CardExpiryDate { get; set; }
        [XmlElement(ElementName = "CardType")]
        public string CardType { get; set; }
        [XmlElement(ElementName = "CardToken")]
        public string CardToken { get; set; }
        /// <summary>
        /// Pay_Wallet is not assigned by either constructor here, so it appears in the XML only
        /// when it is set elsewhere or read from input.
        /// </summary>
        [XmlElement(ElementName = "Pay_Wallet")]
        public string Pay_Wallet { get; set; }

        [XmlElement(ElementName = "ECOMMInfo")]
        public ECOMMInfo ECOMMInfo { get; set; }

        [XmlElement(ElementName = "ShippingAddress")]
        public ShippingAddress ShippingAddress { get; set; }

        [XmlElement(ElementName = "BillingAddress")]
        public BillingAddress BillingAddress { get; set; }

        /// <summary>
        /// Declared directly on this class because it does not derive from APIResponseBaseClass
        /// like the other response types.
        /// </summary>
        [XmlElement(ElementName = "ResponseCode")]
        public string ResponseCode { get; set; }
        [XmlElement(ElementName = "ResponseText")]
        public string ResponseText { get; set; }
        [XmlElement(ElementName = "ThirdPartyURL")]
        public string ThirdPartyURL { get; set; }
        [XmlElement(ElementName = "TelbedorProcessorId")]
        public string TelbedorProcessorId { get; set; }
        [XmlElement(ElementName = "TransactionIdentifier")]
        public string TransactionIdentifier { get; set; }


        /// <summary>
        /// XmlSerializer needs this public parameterless constructor when reading the element. It
        /// sets nothing.
        /// </summary>
        public GetSessionTokenResponse()
        { }

        /// <summary>
        /// Sets members in three groups: the scalar identifiers and card fields, then the two
        /// address objects, then ECOMMInfo and the result fields. Pay_Wallet, TelbedorProcessorId
        /// and TransactionIdentifier are never assigned, so they stay out of the output.
        /// </summary>
        public GetSessionTokenResponse(bool IsTrainingMode,string strRequest)
        {
            // The identifiers are fixed literals, so every response built by this constructor
            // carries the same ProfileId, session, cart and request values.
            ProfileId = "770214";
            MerchantSessionId = "1030214892541212315";
            CartId = "120214";
            WalletIdentifier = string.Empty;
            RequestId = "17aae710-1113-42d0-af3a-359a83faf977";
            ProcessorToken = "BA-77754321";
            ProcessorPayerId = "PAY-777323213213277";
            // The card number and expiry are fixed text. CardType is set to empty rather than left
            // null, so an empty CardType element is still written.
            CardNumber = "411111XXXXXX1111";
            CardExpiryDate = "0281";
            CardType = string.Empty;
            CardToken = string.Empty;

            // The address object must exist before its fields can be set, since assigning a field
            // on a null BillingAddress would throw NullReferenceException. All fourteen of its
            // fields are set to empty strings, so the element serializes with every child present
            // and empty.
            BillingAddress = new BillingAddress();
            BillingAddress.BillingFirstName = string.Empty;
            BillingAddress.BillingMiddleName = string.Empty;
            BillingAddress.BillingLastName = string.Empty;
            BillingAddress.BillingAddressLine1 = string.Empty;
            BillingAddress.BillingAddressLine2 = string.Empty;
            BillingAddress.BillingAddressLine3 = string.Empty;
            BillingAddress.BillingZip = string.Empty;
            BillingAddress.BillingCity = string.Empty;
            BillingAddress.BillingState = string.Empty;
            BillingAddress.BillingProvince = string.Empty;
            BillingAddress.BillingCountry = string.Empty;
            BillingAddress.BillingMobileNumber = string.Empty;
            BillingAddress.BillingOtherNumber = string.Empty;
            BillingAddress.BillingEmailId = string.Empty;


            // Follows the same pattern as BillingAddress. Each field assigned here becomes an
            // empty element, and any field left unassigned stays null and is omitted.
            ShippingAddress = new ShippingAddress();
            ShippingAddress.ShippingFirstName = string.Empty;
            ShippingAddress.ShippingMiddleName = string.Empty;
            ShippingAddress.ShippingLastName = string.Empty;
            ShippingAddress.ShippingAddressLine1 = string.Empty;
            ShippingAddress.ShippingAddressLine2 = string.Empty;
            ShippingAddress.ShippingZip = string.Empty;
            ShippingAddress.ShippingCity = string.Empty;
            ShippingAddress.ShippingState = string.Empty;
            ShippingAddress.ShippingProvince = string.Empty;
            ShippingAddress.ShippingCountry = string.Empty;
            ShippingAddress.ShippingMobileNumber = string.Empty;
            ShippingAddress.ShippingOtherNumber = string.Empty;
            ShippingAddress.ShippingEmailId = string.Empty;

            // ECOMMInfo is created the same way before its four fields are set to empty strings.
            // ThirdPartyURL is then emptied as well.
            ECOMMInfo = new ECOMMInfo();
            ECOMMInfo.OneOrderToken = string.Empty;
            ECOMMInfo.StoreId = string.Empty;
            ECOMMInfo.MerchantIdentifier = string.Empty;
            ECOMMInfo.TerminalId = string.Empty;
            ThirdPartyURL = string.Empty;

            // The result fields are set last, and nothing above depends on them.
            ResponseCode = "00000";
            ResponseText = "APPROVED - TRAINING MODE";

        }

    }

    /// <summary>
    /// Holds fourteen text elements, all prefixed Billing. Nothing here validates their format or
    /// length.
    /// </summary>
    [XmlRoot(ElementName = "BillingAddress")]
    public class BillingAddress
    {
        [XmlElement(ElementName = "BillingFirstName")]
        public string BillingFirstName { get; set; }
        [XmlElement(ElementName = "BillingMiddleName")]
        public string BillingMiddleName { get; set; }
        [XmlElement(ElementName = "BillingLastName")]
        public string BillingLastName { get; set; }
        [XmlElement(ElementName = "BillingAddressLine1")]
        public string BillingAddressLine1 { get; set; }
        [XmlElement(ElementName = "BillingAddressLine2")]
        public string BillingAddressLine2 { get; set; }
        [XmlElement(ElementName = "BillingAddressLine3")]
        public string BillingAddressLine3 { get; set; }
        [XmlElement(ElementName = "BillingZip")]
        public string BillingZip { get; set; }
        [XmlElement(ElementName = "BillingCity")]
        public string BillingCity { get; set; }
        [XmlElement(ElementName = "BillingState")]
        public string BillingState { get; set; }
        [XmlElement(ElementName = "BillingProvince")]
        public string BillingProvince { get; set; }
        [XmlElement(ElementName = "BillingCountry")]
        public string BillingCountry { get; set; }
        [XmlElement(ElementName = "BillingMobileNumber")]
        public string BillingMobileNumber { get; set; }
        [XmlElement(ElementName = "BillingOtherNumber")]
        public string BillingOtherNumber { get; set; }
        [XmlElement(ElementName = "BillingEmailId")]
        public string BillingEmailId { get; set; }
    }

    /// <summary>
    /// Mirrors BillingAddress field for field under Shipping names. The two share no base type, so
    /// a change to one must be repeated in the other by hand.
    /// </summary>
    [XmlRoot(ElementName = "ShippingAddress")]
    public class ShippingAddress
    {
        [XmlElement(ElementName = "ShippingFirstName")]
        public string ShippingFirstName { get; set; }
        [XmlElement(ElementName = "ShippingMiddleName")]
        public string ShippingMiddleName { get; set; }
        [XmlElement(ElementName = "ShippingLastName")]
        public string ShippingLastName { get; set; }
        [XmlElement(ElementName = "ShippingAddressLine1")]
        public string ShippingAddressLine1 { get; set; }
        [XmlElement(ElementName = "ShippingAddressLine2")]
        public string ShippingAddressLine2 { get; set; }
        [XmlElement(ElementName = "ShippingAddressLine3")]
        public string ShippingAddressLine3 { get; set; }
        [XmlElement(ElementName = "ShippingZip")]
        public string ShippingZip { get; set; }
        [XmlElement(ElementName = "ShippingCity")]
        public string ShippingCity { get; set; }
        [XmlElement(ElementName = "ShippingState")]
        public string ShippingState { get; set; }
        [XmlElement(ElementName = "ShippingProvince")]
        public string ShippingProvince { get; set; }
        [XmlElement(ElementName = "ShippingCountry")]
        public string ShippingCountry { get; set; }
        [XmlElement(ElementName = "ShippingMobileNumber")]
        public string ShippingMobileNumber { get; set; }
        [XmlElement(ElementName = "ShippingOtherNumber")]
        public string ShippingOtherNumber { get; set; }
        [XmlElement(ElementName = "ShippingEmailId")]
        public string ShippingEmailId { get; set; }
    }
}
