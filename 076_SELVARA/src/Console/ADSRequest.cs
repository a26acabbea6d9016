/*
 * Holds the fields of a card transaction request as mutable properties, each a plain get/set over
 * a private field with no checks or logic. Two nested types sit beside the fields: an
 * address-verification block that the request holds one reference to, and a separate certificate
 * record with its own fields. Defaults carry meaning: most strings start empty, nullable numbers
 * start null to mean not supplied, and the merchant number, record type and address block start
 * null. Nothing here imposes a call order, so fields can be set in any sequence.
 */
namespace SELVARA.Console {
    using System;
    using System.Security.Cryptography.X509Certificates;
    using System.Xml.Schema;
    using System.Xml.XPath;
    using System.Xml.Serialization;

    public class ADSRequest
    {

        /// <summary>
        /// Address-verification values kept apart from the card data; the outer request holds one
        /// instance or null, and nothing creates it automatically, so avsValidation reads null
        /// until a caller assigns one.
        /// </summary>
        public class AvsValidation
        {
            /// <summary>
            /// Both zip parts are nullable ints: null means not supplied, and as numbers they keep
            /// no leading zeros, so 02134 is held as 2134 and an extension of 0042 as 42.
            /// </summary>
            private int? mzipCode;

            private int? mzipCodePlus4;
            /// <summary>
            /// Starts as an empty string, not null, so reading address on a fresh instance yields
            /// "" unless a caller assigns null.
            /// </summary>
            private string maddress = "";

            public int? zipCode
            {
                get { return mzipCode; }
                set { mzipCode = value; }
            }

            public int? zipCodePlus4
            {
                get { return mzipCodePlus4; }
                set { mzipCodePlus4 = value; }
            }
            public string address
            {
                get { return maddress; }
                set { maddress = value; }
            }
        }
        /// <summary>
        /// A long, so it holds values up to 9,223,372,036,854,775,807 and drops any leading zeros;
        /// the certificate record below keeps its account number as a string instead.
        /// </summary>
        private long accountNumberField;


        private AvsValidation avsValidationField;


        /// <summary>
        /// Text fields default to empty strings, so an unset value reads as "" rather than null.
        /// </summary>
        private string cardDataInputCapabilityField = "";

        private string cardDataInputModeField = "";

        private string cardHolderPresentIdField = "";

        private string cardPresentIndField = "";

        private string clerkIdField = "";

        private string correlationDataField = "";


        /// <summary>
        /// Nullable so an absent value is distinct from zero; as an int it loses leading zeros, so
        /// 012 is stored as 12.
        /// </summary>
        private int? cvcField;


        /// <summary>
        /// Null until set; as an int, any leading zero in the encoded date is dropped.
        /// </summary>
        private int? expirationDateField;

        /// <summary>
        /// Unlike the neighbouring strings this field has no initializer, so merchantNumber reads
        /// null until assigned.
        /// </summary>
        private string mmerchantNumber;

        private string invoiceNumberField = "";

        /// <summary>
        /// Nullable decimal: null means no original amount was given, which is distinct from an
        /// original amount of 0.
        /// </summary>
        private decimal? originalAmountField;

        private string posTypeField = "";

        /// <summary>
        /// Explicitly null, not empty, so code reading recordType must handle null on a fresh
        /// request.
        /// </summary>
        private string recordTypeField = null;

        /// <summary>
        /// Int with a default of 0; no numbering is generated here, so each request carries
        /// whatever value the caller assigns.
        /// </summary>
        private int stanField;

        private int storeNumberField = 0;

        private string track1DataField = "";

        private string track2DataField = "";

        /// <summary>
        /// Decimal keeps cents exact, so 19.99 stays 19.99; the date and time below are ints
        /// defaulting to 0, so an unset date or time reads as 0.
        /// </summary>
        private decimal transactionAmountField = default(decimal);

        private int transactionDateField = 0;

        private int transactionTimeField = 0;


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



        public AvsValidation avsValidation
        {
            get
            {
                return this.avsValidationField;
            }
            set
            {
                this.avsValidationField = value;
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
        /// The property name ends in Ind while its backing field ends in Id; both refer to the same
        /// value.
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


        public int? cvc
        {
            get
            {
                return this.cvcField;
            }
            set
            {
                this.cvcField = value;
            }
        }


        public int? expirationDate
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

        public string merchantNumber
        {
            get
            {
                return this.mmerchantNumber;
            }
            set
            {
                this.mmerchantNumber = value;
            }
        }


        public decimal? originalAmount
        {
            get
            {
                return this.originalAmountField;
            }
            set
            {
                this.originalAmountField = value;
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


        public int stan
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


        public string track1Data
        {
            get
            {
                return this.track1DataField;
            }
            set
            {
                this.track1DataField = value;
            }
        }


        public string track2Data
        {
            get
            {
                return this.track2DataField;
            }
            set
            {
                this.track2DataField = value;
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

        public int transactionDate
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

        public int transactionTime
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
        /// <summary>
        /// A separate record nested in the request but not referenced by any request field; it
        /// declares its own stan and transaction fields, so setting them here does not change the
        /// outer request's values of the same names.
        /// </summary>
        public class ADSRequestCertificateProtocol
        {
            private int stanField;
            /// <summary>
            /// A string here, unlike the outer long accountNumber, so leading zeros and non-digit
            /// characters are kept as given.
            /// </summary>
            private string accountNumberField;
            private string certificateNumberField;
            private decimal netAmountField;

            public int stan
            {
                get { return stanField; }
                set { stanField = value; }
            }

            public string accountNumber
            {
                get { return accountNumberField; }
                set { accountNumberField = value; }
            }

            public string certificateNumber
            {
                get { return certificateNumberField; }
                set { certificateNumberField = value; }
            }

            public decimal netAmount
            {
                get { return netAmountField; }
                set { netAmountField = value; }
            }
            /// <summary>
            /// These three properties use the fields declared at the bottom of this class, not the
            /// outer request's fields; C# allows fields to be declared after the members that use
            /// them.
            /// </summary>
            public decimal transactionAmount
            {
                get { return transactionAmountField; }
                set { transactionAmountField = value; }
            }

            public int transactionDate
            {
                get { return transactionDateField; }
                set { transactionDateField = value; }
            }

            public int transactionTime
            {
                get { return transactionTimeField; }
                set { transactionTimeField = value; }
            }
            /// <summary>
            /// Defaults mirror the outer request: an amount of 0 and a date and time of 0.
            /// </summary>
            private decimal transactionAmountField = default(decimal);
            private int transactionDateField = 0;
            private int transactionTimeField = 0;
        }
    }
}
