/*
 * Defines a request type and a reply type, each a set of get/set properties over private fields
 * with no logic. Almost every value is text. Account, stan, store, date and time are strings here,
 * where ADSRequest keeps them as numbers, so no parsing, range check or padding happens on
 * assignment. The only non-string members are the request amount, which is a decimal, and the
 * reply's approved amount, which is a float. Strings default to empty except the reply's authCode
 * and otb, which start null.
 */
namespace SELVARA.Console {
    using System;
    using System.Security.Cryptography.X509Certificates;
    using System.Xml.Schema;
    using System.Xml.XPath;
    using System.Xml.Serialization;

    public class GFSRequest
    {

        /// <summary>
        /// Account number as a string keeps leading zeros and any length, unlike the long used in
        /// ADSRequest.
        /// </summary>
        private string accountNumberField = "";

        private string cardDataInputCapabilityField = "";

        private string cardDataInputModeField = "";

        private string cardHolderPresentIdField = "";

        /// <summary>
        /// Indicator and mode fields are plain strings, so no allowed set of values is enforced
        /// here.
        /// </summary>
        private string cardPresentIndField = "";

        private string clerkIdField = "";

        /// <summary>
        /// correlationData exists on both the request and the reply; nothing here copies it between
        /// them.
        /// </summary>
        private string correlationDataField = "";

        /// <summary>
        /// Backing field for customerPersonId; its spelling differs from the property name, so a
        /// search for the property name will not find this field.
        /// </summary>
        private string customrPersonIdField = "";

        private string invoiceNumberField = "";
        private string posTypeField = "";

     
        /// <summary>
        /// stan and storeNumber are strings defaulting to empty, so an unset value reads "" and no
        /// numeric range is enforced.
        /// </summary>
        private string stanField = "";

      
        private string storeNumberField = "";

        /// <summary>
        /// A decimal, so an amount such as 19.99 stays exact; the reply reports its approved amount
        /// as a float instead.
        /// </summary>
        private decimal transactionAmountField = default(decimal);

        /// <summary>
        /// Date and time are free text; whatever format the caller uses is stored unchanged.
        /// </summary>
        private string transactionDateField = "";

        private string transactionTimeField = "";

        public string accountNumber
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

       
        /// <summary>
        /// The property ends in Ind while the field ends in Id; both hold the same value.
        /// </summary>
        public string cardHolderPresentInd
        {
            get
            {
                return this.cardHolderPresentIdField;
            }
            set
            {
                this.cardHolderPresentIdField = value;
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

      
        public string customerPersonId
        {
            get
            {
                return this.customrPersonIdField;
            }
            set
            {
                this.customrPersonIdField = value;
            }
        }

     
        public string invoiceNumber
        {
            get
            {
                return this.invoiceNumberField;
            }
            set
            {
                this.invoiceNumberField = value;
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

      
        public string stan
        {
            get
            {
                return this.stanField;
            }
            set
            {
                this.stanField = value;
            }
        }

       
        public string storeNumber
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

     
        public decimal transactionAmount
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

       
        public string transactionDate
        {
            get
            {
                return this.transactionDateField;
            }
            set
            {
                this.transactionDateField = value;
            }
        }

     
        public string transactionTime
        {
            get
            {
                return this.transactionTimeField;
            }
            set
            {
                this.transactionTimeField = value;
            }
        }
    }


    public class GFSResponse
    {

        private string accountNumberField = "";

        /// <summary>
        /// Balance is text here while the approved amount below is a float, so the two cannot be
        /// compared directly without parsing the balance.
        /// </summary>
        private string balanceAmountField = "";

        private string divisionNumberField = "";

        private string correlationDataField = "";

        private string customerPersonIdField = "";

        /// <summary>
        /// stan is a string in both GFS types, so a reply value can be copied back into a request
        /// without conversion.
        /// </summary>
        private string stanField = "";

        /// <summary>
        /// A float with about seven significant digits, so an approved amount of 1234567.89 is held
        /// as 1234567.875.
        /// </summary>
        private float approvedAmountField;

        /// <summary>
        /// authCode and otb have no initializer, so they read null on a fresh reply, while the
        /// other strings read empty.
        /// </summary>
        private string authCodeField;

        private string otbField;

        /// <summary>
        /// errorCode and returnCode are separate strings that both start empty; nothing here
        /// derives one from the other.
        /// </summary>
        private string errorCodeField = "";

        private string returnCodeField = "";

       
        /// <summary>
        /// Store number as a string defaulting to empty, matching the request's string storeNumber.
        /// </summary>
        private string storeNumberField = "";

        public string accountNumber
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

       
        public float approvedAmount
        {
            get
            {
                return this.approvedAmountField;
            }
            set
            {
                this.approvedAmountField = value;
            }
        }

       
        public string authCode
        {
            get
            {
                return this.authCodeField;
            }
            set
            {
                this.authCodeField = value;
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

        public string divisionNumber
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

       
        public string otb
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

      
        public string stan
        {
            get
            {
                return this.stanField;
            }
            set
            {
                this.stanField = value;
            }
        }

      
        public string storeNumber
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
      
        public string errorCode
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
    }
}
