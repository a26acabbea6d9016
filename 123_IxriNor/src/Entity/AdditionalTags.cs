using System.Collections.Generic;
using System.Runtime.Serialization;

namespace IxriNor.Entity
{
    public class AdditionalTags
    {
        /// <summary>
        /// Tags
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<Tag> Tags { get; set; }
    }

    public class Tag
    {
        /// <summary>
        /// Key
        /// </summary>
        public string Key { get; set; }


        /// <summary>
        /// Value
        /// </summary>
        public string Value { get; set; }
    }

    /// <summary>
    /// Card Data Information
    /// </summary>
    public class CardDataInfo
    {
        /// <summary>
        /// Card Data Source 
        /// </summary>
        public int CardDataSource { get; set; }


        /// <summary>
        /// Encryption Mode 
        /// </summary>
        public int EncryptionMode { get; set; }


        /// <summary>
        /// Track Data
        /// </summary>
        public string TrackData { get; set; }


        /// <summary>
        /// Optional EMV Details Data
        /// </summary>
        public string EMVDetailsData { get; set; }
    }

    /// <summary>
    /// Customer Info Validation
    /// </summary>
    public class CustomerInfoValidation
    {
        /// <summary>
        /// Validate Email
        /// </summary>
        public string ValidateEmail { get; set; }


        /// <summary>
        /// Validate Phone Number
        /// </summary>
        public string ValidatePhoneNum { get; set; }


        /// <summary>
        /// Validate Zip Code
        /// </summary>
        public string ValidateZipCode { get; set; }


        /// <summary>
        /// Reserved 1
        /// </summary>
        public string Reserved1 { get; set; }


        /// <summary>
        /// Reserved 2
        /// </summary>
        public string Reserved2 { get; set; }
    }

    /// <summary>
    /// Each setter replaces null with an empty string. A value that was never set still reads back
    /// as null, because the fields have no initial value.
    /// </summary>
    public class ECOMMInfo
    {
        /// <summary>
        /// Merchant Identifier
        /// </summary>
        private string _merchantIdentifier;
        public string MerchantIdentifier
        {
            get { return _merchantIdentifier; }
            // Only null is replaced. An empty or whitespace string is stored as given.
            set { _merchantIdentifier = value ?? string.Empty; } // ?? operator is used to substitute with an empty string if it is null.
        }

        /// <summary>
        /// Store Id 
        /// </summary>
        private string _storeId;
        public string StoreId
        {
            get { return _storeId; }
            set
            {
                _storeId = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Terminal Id 
        /// </summary>
        private string _terminalId;
        public string TerminalId
        {
            get { return _terminalId; }
            set
            {
                _terminalId = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Card Identifier 
        /// </summary>
        private string _cardIdentifier;
        public string CardIdentifier
        {
            get { return _cardIdentifier; }
            set
            {
                _cardIdentifier = value ?? string.Empty;
            }
        }


        /// <summary>
        /// CVV 
        /// </summary>
        private string _cVV;
        public string CVV
        {
            get { return _cVV; }
            set { _cVV = value ?? string.Empty; }
        }

        public string CVVResult { get; set; }

        public string OneOrderToken { get; set; }
    }


    /// <summary>
    /// Every flag is a plain string with no default, so a flag that is never set stays null.
    /// </summary>
    public class FleetPromptsFlag
    {
        /// <summary>
        /// Odometer Reading
        /// </summary>
        public string OdometerFlag { get; set; }
        

        /// <summary>
        /// Vehicle Number
        /// </summary>
        public string VehicleNumberFlag { get; set; }


        /// <summary>
        /// Job Number
        /// </summary>
        public string JobNumberFlag { get; set; }


        /// <summary>
        /// Driver ID Number
        /// </summary>
        public string DriverIDNumberFlag { get; set; }


        /// <summary>
        /// Employee ID Number
        /// </summary>
        public string EmployeeIDNumberFlag { get; set; }


        /// <summary>
        /// Job ID
        /// </summary>
        public string JobIDFlag { get; set; }


        /// <summary>
        /// Department Number
        /// </summary>
        public string DeptNumberFlag { get; set; }


        /// <summary>
        /// Customer Data
        /// </summary>
        public string CustomerDataFlag { get; set; }


        /// <summary>
        /// User ID 
        /// </summary>
        public string UserIDFlag { get; set; }


        /// <summary>
        /// Vehicle ID Number
        /// </summary>
        public string VehicleIDNumberFlag { get; set; }
    }

    /// <summary>
    /// Loyalty Pass Data Request
    /// </summary>
    [System.Xml.Serialization.XmlRoot("LoyaltyPassData")]
    public class LoyaltyPassDataRequest
    {
        /// <summary>
        /// Merchant URL
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string MerchantURL { get; set; }
    }

    /// <summary>
    /// Loyalty Pass Data Response
    /// </summary>
    [System.Xml.Serialization.XmlRoot("LoyaltyPassData")]
    public class LoyaltyPassDataResponse
    {
        /// <summary>
        /// Loyalty Token
        /// </summary>
        public string LoyaltyToken { get; set; }


        /// <summary>
        /// PASS Data 
        /// </summary>
        public string PASSData { get; set; }


        /// <summary>
        /// Status 
        /// </summary>
        public string Status { get; set; }
    }
}
