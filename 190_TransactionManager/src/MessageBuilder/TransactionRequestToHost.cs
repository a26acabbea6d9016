/*
 * Describes the request message for a host as a flat set of string properties. Each property is
 * renamed on the wire by a Newtonsoft.Json JsonProperty attribute to a dotted numeric key such as
 * "1.1", "4.100" or "91.1.1". A caller sets whichever properties a transaction needs and passes
 * the object to a Newtonsoft serializer, and only the attribute names appear as JSON keys, never
 * the C# property names. The same keys let a Newtonsoft deserializer fill an instance from such
 * JSON. The class holds no logic, validation, defaults or shared state, so every property is set
 * and read on its own.
 */
using Newtonsoft.Json;

namespace TransactionManager.MessageBuilder
{
    /// <summary>
    /// Keys are matched as whole strings, so the order of declaration has nothing to do with the
    /// key numbers: "3.3" DeviceID sits between "1.3" and "2.1", and moving members around changes
    /// no key. Each key must stay unique in this class. Newtonsoft refuses a contract where two
    /// members claim the same JSON name, so a new property that reuses a key such as "4.5" makes
    /// serializing or deserializing this type throw.
    /// </summary>
    public class TransactionRequestToHost
    {
        /// <summary>
        /// With default serializer settings, a property left null is still written, here as "1.1":
        /// null; it is dropped only if the caller's settings ask for that, for example
        /// NullValueHandling.Ignore. When reading JSON with default settings, a key missing from
        /// the input leaves its property null, and a key not declared here is ignored.
        /// </summary>
        [JsonProperty("1.1")]
        public string MerchantIdentifier { get; set; }

        [JsonProperty("1.2")]
        public string StoreID { get; set; }

        [JsonProperty("1.3")]
        public string Form_Factor_ID { get; set; }

        [JsonProperty("3.3")]
        public string DeviceID { get; set; }

        [JsonProperty("2.1")]
        public string Form_Factor_Serial_Number { get; set; }

        [JsonProperty("2.2")]
        public string Form_Factor_MAC_Address { get; set; }

        [JsonProperty("2.3")]
        public string Form_Factor_Source_IP_Address { get; set; }

        [JsonProperty("3.1")]
        public string Form_Factor_Code { get; set; }

        [JsonProperty("3.2")]
        public string Form_Factor_Model { get; set; }

        [JsonProperty("3.4")]
        public string Language_Indicator { get; set; }

        [JsonProperty("3.5")]
        public string Software_Version { get; set; }

        [JsonProperty("3.6")]
        public string Specs_Version { get; set; }

        [JsonProperty("3.7")]
        public string OS_Version { get; set; }

        [JsonProperty("3.8")]
        public string Time_Zone { get; set; }

        [JsonProperty("3.19")]
        public string Device_Card_Swiper_Type { get; set; }

        [JsonProperty("3.21")]
        public string API_Version { get; set; }

        [JsonProperty("4.1")]
        public string Transaction_Type { get; set; }

        [JsonProperty("4.36")]
        public string Sub_Trans_Type { get; set; }

        /// <summary>
        /// Amounts are strings, so they go out as JSON strings exactly as assigned: "12.50" is
        /// written as "4.5": "12.50", not as the number 12.5. Decimal places, padding and any
        /// implied-decimal form are fixed by whoever sets the value, and the amounts below ("4.6"
        /// to "4.11") are not summed or checked against this one.
        /// </summary>
        [JsonProperty("4.5")]
        public string Transaction_Amount { get; set; }

        [JsonProperty("4.2")]
        public string Transaction_Sequence_Number { get; set; }

        [JsonProperty("4.3")]
        public string Entry_Data_Source { get; set; }

        [JsonProperty("4.4")]
        public string Account_Data_Information { get; set; }

        [JsonProperty("4.6")]
        public string Tip_Amount { get; set; }

        [JsonProperty("4.7")]
        public string Tax_Amount { get; set; }

        [JsonProperty("4.8")]
        public string DonationAmount { get; set; }

        [JsonProperty("4.9")]
        public string CashBackAmount { get; set; }

        /// <summary>
        /// Keys are text, not numbers: "4.10" here, "4.1" on Transaction_Type and "4.100" further
        /// down are three different keys. Treating them as decimals would merge all three into 4.1.
        /// </summary>
        [JsonProperty("4.10")]
        public string Convenience_Fees { get; set; }

        [JsonProperty("4.11")]
        public string Total_Requested_Amount { get; set; }

        [JsonProperty("4.13")]
        public string Batch_Number { get; set; }

        [JsonProperty("4.15")]
        public string Card_Holder_ID_Code { get; set; }

        /// <summary>
        /// Like every property here, this value is written exactly as assigned. The class does no
        /// encoding, encryption, masking or length check, so any such step must already have been
        /// done to the string before it is set.
        /// </summary>
        [JsonProperty("4.16")]
        public string PINBlock { get; set; }

        [JsonProperty("4.17")]
        public string KSNBlock { get; set; }

        /// <summary>
        /// Date and time travel as two separate strings. Nothing here checks their format or that
        /// they belong together, and nothing derives either one from the clock.
        /// </summary>
        [JsonProperty("4.18")]
        public string Transaction_Date { get; set; }

        [JsonProperty("4.19")]
        public string Transaction_Time { get; set; }

        [JsonProperty("4.20")]
        public string Currency_Code { get; set; }

        [JsonProperty("4.21")]
        public string Country_Code { get; set; }

        [JsonProperty("4.22")]
        public string Account_Type { get; set; }

        [JsonProperty("4.23")]
        public string REVERSAL_IDENTIFIER { get; set; }

        [JsonProperty("4.24")]
        public string Original_GaldeNo_Ticket_Number { get; set; }

        [JsonProperty("4.25")]
        public string Processor_Counters { get; set; }

        [JsonProperty("4.26")]
        public string Communication_Type { get; set; }

        [JsonProperty("4.27")]
        public string Entry_Data_Source_Newcard { get; set; }

        [JsonProperty("4.28")]
        public string Account_Data_Information_Newcard { get; set; }

        [JsonProperty("4.29")]
        public string Ticket_Number { get; set; }

        [JsonProperty("4.30")]
        public string Offline_Ticket_Number { get; set; }

        [JsonProperty("4.31")]
        public string Charity_Id { get; set; }

        [JsonProperty("4.32")]
        public string Industry_Code { get; set; }

        [JsonProperty("4.34")]
        public string Label_Carddata { get; set; }

        [JsonProperty("4.38")]
        public string BASE_SOFTWARE_VERSION { get; set; }

        [JsonProperty("4.39")]
        public string REVERSAL_REASON { get; set; }

        [JsonProperty("4.43")]
        public string KI_NUMBER { get; set; }

        [JsonProperty("4.45")]
        public string KI_TYPE { get; set; }

        [JsonProperty("4.46")]
        public string CARD_PRESENT_FLAG { get; set; }

        [JsonProperty("4.47")]
        public string PURCHASER_PRESENT_FLAG { get; set; }

        [JsonProperty("4.48")]
        public string KEYED_ENTRY_REASON_CODE { get; set; }

        [JsonProperty("4.49")]
        public string SIGNATURE_SKIP_FLAG { get; set; }

        [JsonProperty("4.50")]
        public string EQUAL_PAY_PLAN { get; set; }

        [JsonProperty("4.51")]
        public string PRESALE_DATE { get; set; }

        [JsonProperty("4.52")]
        public string PAYMENT_MODE { get; set; }

        [JsonProperty("4.55")]
        public string TENDER_TYPE_RESTRICTION { get; set; }

        [JsonProperty("4.56")]
        public string PLCC_PASS_CODE { get; set; }

        [JsonProperty("4.57")]
        public string AVS_AUTH_INDICATOR { get; set; }

        /// <summary>
        /// Keys with three-digit suffixes sort before shorter ones in an ordinal string comparison:
        /// comparing "4.100" with "4.2" stops at '1' against '2', so "4.100" comes first. Code that
        /// orders these keys as text therefore does not follow their numeric order.
        /// </summary>
        [JsonProperty("4.100")]
        public string POSTAUTH_SEQUENCE_NO { get; set; }

        [JsonProperty("4.101")]
        public string POSTAUTH_COUNT { get; set; }

        [JsonProperty("4.103")]
        public string ONE_ORDER_TOKEN { get; set; }

        [JsonProperty("4.113")]
        public string INDOOR_OUTDOOR { get; set; }

        [JsonProperty("4.44")]
        public string ONE_TIME_TOKEN { get; set; }

        [JsonProperty("4.68")]
        public string ORIGINAL_TRANSACTION_ID { get; set; }

        [JsonProperty("4.63")]
        public string RSA_FLAG { get; set; }

        [JsonProperty("4.64")]
        public string TOTAL_TICKET_AMOUNT { get; set; }

        [JsonProperty("4.70")]
        public string CARD_EXPIRY { get; set; }

        [JsonProperty("4.79")]
        public string TRANS_EXTRA_FLAG { get; set; }

        [JsonProperty("4.91")]
        public string IVR_Ticket_Number { get; set; }

        [JsonProperty("4.94")]
        public string PROCESSOR_GIFT_TRANS_PIN { get; set; }

        [JsonProperty("12.1")]
        public string Source_Transaction_ID { get; set; }

        [JsonProperty("12.10")]
        public string PartnerEmpNumber { get; set; }

        [JsonProperty("12.11")]
        public string ApplicantType { get; set; }

        [JsonProperty("12.12")]
        public string CountryIdType { get; set; }

        [JsonProperty("12.13")]
        public string ProgramCode { get; set; }

        [JsonProperty("12.14")]
        public string UpgradeIndicator { get; set; }

        [JsonProperty("12.15")]
        public string UpgradeKey { get; set; }

        [JsonProperty("12.16")]
        public string CertNumber { get; set; }

        [JsonProperty("12.17")]
        public string SecondaryId { get; set; }

        [JsonProperty("12.18")]
        public string SecondaryIdExpirationDate { get; set; }

        [JsonProperty("12.19")]
        public string SecondaryCardValidation { get; set; }

        [JsonProperty("12.20")]
        public string SecondaryBypassReasonCode { get; set; }

        [JsonProperty("12.21")]
        public string SkipSecondaryId { get; set; }

        [JsonProperty("17.6")]
        public string Enable_Keyed_Entry_Flag { get; set; }

        [JsonProperty("5.1")]
        public string Invoice_Number { get; set; }

        [JsonProperty("5.2")]
        public string RECEIPTNUMBER { get; set; }

        [JsonProperty("5.3")]
        public string REFERENCENUMBER { get; set; }

        [JsonProperty("5.4")]
        public string CLERKID { get; set; }

        [JsonProperty("5.5")]
        public string POSCLIENTNAME { get; set; }

        [JsonProperty("5.6")]
        public string POSIP { get; set; }

        [JsonProperty("5.7")]
        public string POSVERSION { get; set; }

        [JsonProperty("5.8")]
        public string ENTERPRISE_SDK_VERSION { get; set; }

        [JsonProperty("3.43")]
        public string TERMINAL_ENTRY_CAPABILITY { get; set; }

        [JsonProperty("5.9")]
        public string REGISTRATION_NUMBER { get; set; }

        [JsonProperty("5.13")]        
        public string POS_ID { get; set; }
        
        [JsonProperty("5.14")]
        public string APP_ID { get; set; }

        [JsonProperty("5.15")]
        public string BELTETRA_ID { get; set; }
        
        [JsonProperty("5.16")]
        public string POS_TID { get; set; }

        [JsonProperty("5.18")]
        public string POS_ENVIRONMENT_INDICATOR { get; set; }

        [JsonProperty("6.30")]
        public string CUSTOMER_FIRST_NAME { get; set; }

        [JsonProperty("6.31")]
        public string CUSTOMER_MIDDLE_NAME { get; set; }

        [JsonProperty("6.32")]
        public string CUSTOMER_LAST_NAME { get; set; }

        [JsonProperty("6.33")]
        public string CUSTOMER_ADDRESS_LINE1 { get; set; }

        [JsonProperty("6.34")]
        public string CUSTOMER_ADDRESS_LINE2 { get; set; }

        [JsonProperty("6.35")]
        public string CUSTOMER_ADDRESS_LINE3 { get; set; }

        [JsonProperty("6.36")]
        public string CUSTOMER_CITY { get; set; }

        [JsonProperty("6.37")]
        public string CUSTOMER_STATE { get; set; }

        [JsonProperty("6.38")]
        public string CUSTOMER_ZIP_CODE { get; set; }

        [JsonProperty("6.39")]
        public string CUSTOMER_COUNTRY { get; set; }

        [JsonProperty("6.40")]
        public string CUSTOMER_CELL_NUMBER { get; set; }

        [JsonProperty("6.41")]
        public string CustomerResidenceCellNumber { get; set; }

        [JsonProperty("6.42")]
        public string CUSTOMER_EMAIL_ID { get; set; }

        [JsonProperty("6.46")]
        public string CUSTOMER_IDENTIFIER { get; set; }

        [JsonProperty("6.48")]
        public string DL_CHECK_FLAG { get; set; }

        [JsonProperty("6.49")]
        public string LOOKUP_FLAG { get; set; }

        [JsonProperty("6.50")]
        public string WALLET_IDENTIFIER { get; set; }

        [JsonProperty("6.57")]
        public string CustomerApartmentNumber { get; set; }

        [JsonProperty("7.1")]
        public string Services_Total { get; set; }

        [JsonProperty("7.2")]
        public string Product_Total { get; set; }

        [JsonProperty("7.3")]
        public string Total_Discount { get; set; }

        [JsonProperty("7.4")]
        public string Form_Factor_Ticket_Count { get; set; }

        /// <summary>
        /// Structured content must be packed into this single string before it is set. Newtonsoft
        /// escapes quotes, backslashes and control characters inside it, so the receiver gets the
        /// same text back as one string value, not as nested JSON.
        /// </summary>
        [JsonProperty("7.5")]
        public string Product_Data { get; set; }

        [JsonProperty("7.6")]
        public string Freight_Total { get; set; }

        [JsonProperty("7.7")]
        public string Duty_Total { get; set; }

        [JsonProperty("7.8")]
        public string FleetProduct_Count { get; set; }

        [JsonProperty("7.9")]
        public string FleetProduct_Data { get; set; }

        /// <summary>
        /// The same rule holds for this field: it is one opaque string, and whatever layout it has
        /// inside is neither built nor parsed here.
        /// </summary>
        [JsonProperty("8.1")]
        public string EMV_DATA { get; set; }

        [JsonProperty("12.72")]
        public string TOKEN_TYPE { get; set; }

        [JsonProperty("12.73")]
        public string FAILOVER_IDENTIFIER { get; set; }
        
        [JsonProperty("4.60")]
        public string CVV { get; set; }

        [JsonProperty("4.61")]
        public string ApprovedTransIdentifier { get; set; }

        [JsonProperty("4.67")]
        public string CARD_TYPE { get; set; }

        [JsonProperty("4.109")]
        public string DCCForeignCurrencyCode { get; set; }

        [JsonProperty("4.110")]
        public string DCCExchangeRate { get; set; }

        [JsonProperty("4.111")]
        public string DCCForeignAmount { get; set; }

        [JsonProperty("4.112")]
        public string DCCOffered { get; set; }

        [JsonProperty("4.141")]
        public string ECOM_INDICATOR { get; set; }

        [JsonProperty("4.40")]
        public string P2PE_flag { get; set; }

        [JsonProperty("4.41")]
        public string P2PE_Failure_Code { get; set; }

        [JsonProperty("4.42")]
        public string P2PE_Failure_Reason { get; set; }

        [JsonProperty("4.69")]
        public string CardBin { get; set; }

        [JsonProperty("6.1")]
        public string Billing_First_Name { get; set; }

        [JsonProperty("6.2")]
        public string Billing_Middle_Name { get; set; }

        [JsonProperty("6.3")]
        public string Billing_Last_Name { get; set; }

        [JsonProperty("6.4")]
        public string Billing_Address1 { get; set; }

        [JsonProperty("6.5")]
        public string Billing_Address2 { get; set; }

        [JsonProperty("6.6")]
        public string Billing_City { get; set; }

        [JsonProperty("6.7")]
        public string Billing_State { get; set; }

        [JsonProperty("6.8")]
        public string Billing_Country { get; set; }

        [JsonProperty("6.9")]
        public string Billing_Zip { get; set; }

        [JsonProperty("6.10")]
        public string Billing_Cell_Number { get; set; }

        [JsonProperty("6.11")]
        public string Billing_Email_Id { get; set; }
        
        [JsonProperty("6.62")]
        public string LookUp_Type { get; set; }

        [JsonProperty("6.17")]
        public string Shipping_First_Name { get; set; }

        [JsonProperty("6.18")]
        public string Shipping_Middle_Name { get; set; }

        [JsonProperty("6.19")]
        public string Shipping_Last_Name { get; set; }

        [JsonProperty("6.20")]
        public string Shipping_Address1 { get; set; }

        [JsonProperty("6.21")]
        public string Shipping_Address2 { get; set; }

        [JsonProperty("6.22")]
        public string Shipping_City { get; set; }

        [JsonProperty("6.23")]
        public string Shipping_State { get; set; }

        [JsonProperty("6.24")]
        public string Shipping_Country { get; set; }

        [JsonProperty("6.25")]
        public string Shipping_Zip { get; set; }

        [JsonProperty("6.26")]
        public string Shipping_Cell_Number { get; set; }

        [JsonProperty("6.27")]
        public string Shipping_Email_Id { get; set; }

        [JsonProperty("14.1")]
        public string Odometer { get; set; }

        [JsonProperty("14.2")]
        public string VehicleNumber { get; set; }

        [JsonProperty("14.3")]
        public string JobNumber { get; set; }

        [JsonProperty("14.4")]
        public string DriverIDNumber { get; set; }

        [JsonProperty("14.5")]
        public string EmployeeIDNumber { get; set; }

        [JsonProperty("14.6")]
        public string LicenseNumber { get; set; }

        [JsonProperty("14.7")]
        public string JobID { get; set; }

        [JsonProperty("14.8")]
        public string DeptNumber { get; set; }

        [JsonProperty("14.9")]
        public string CustomerData { get; set; }

        [JsonProperty("14.10")]
        public string UserID { get; set; }

        [JsonProperty("14.11")]
        public string VehicleIDNumber { get; set; }

        [JsonProperty("14.12")]
        public string PurchaseRestriconsCode { get; set; }

        /// <summary>
        /// A URL here is plain text. Under default escaping, its slashes and colons pass through
        /// unchanged, and only quotes, backslashes and control characters are escaped.
        /// </summary>
        [JsonProperty("12.2")]
        public string SOURCE_POST_BACK_URL { get; set; }

        [JsonProperty("12.22")]
        public string RequestedFunction { get; set; }

        [JsonProperty("12.56")]
        public string MonthlyDebtAmount { get; set; }

        [JsonProperty("12.59")]
        public string Input_Identifier { get; set; }

        [JsonProperty("12.60")]
        public string Output_Identifier { get; set; }

        [JsonProperty("12.71")]
        public string URL_TYPE { get; set; }

        [JsonProperty("12.74")]
        public string DOMAIN_ID { get; set; }

        [JsonProperty("12.85")]
        public string TEMPLATE_ID { get; set; }

        [JsonProperty("12.86")]
        public string SUB_SEQUENT_TRANSACTION_TYPE { get; set; }

        [JsonProperty("12.88")]
        public string Get_Token_Flag { get; set; }

        [JsonProperty("12.8")]
        public string AppNumber { get; set; }

        [JsonProperty("12.9")]
        public string PartnerNumber { get; set; }

        [JsonProperty("12.89")]
        public string PayWalletIdentifier { get; set; }

        [JsonProperty("4.62")]
        public string PLCC_Sequence_Number { get; set; }

        [JsonProperty("4.59")]
        public string Declined_Transaction_Identifier { get; set; }

        [JsonProperty("72.3")]
        public string ApprovalCode { get; set; }

        [JsonProperty("72.16")]
        public string Card_Identifier { get; set; }

        [JsonProperty("12.70")]
        public string Device_Finger_Print_ID { get; set; }

        [JsonProperty("4.98")]
        public string Ecommerce_URL { get; set; }

        [JsonProperty("13.1")]
        public string DRIVER_LICENSE_ENTRY_MODE { get; set; }

        [JsonProperty("13.2")]
        public string CHECK_ENTRY_MODE { get; set; }

        [JsonProperty("13.3")]
        public string ROUNTING_NUMBER { get; set; }

        [JsonProperty("13.4")]
        public string BANK_ACCOUNT_NUMBER { get; set; }

        [JsonProperty("13.5")]
        public string CHECK_NUMBER { get; set; }

        [JsonProperty("13.6")]
        public string CHECK_MICR { get; set; }

        [JsonProperty("14.13")]
        public string EBT_TYPE_INDICATOR { get; set; }

        [JsonProperty("14.14")]
        public string EBT_VOUCHER_NUMBER { get; set; }

        [JsonProperty("14.15")]
        public string EBT_CASH_BENEFIT_INDICATOR { get; set; }

        [JsonProperty("6.53")]
        public string CUSTOMER_DOB { get; set; }

        [JsonProperty("6.54")]
        public string CustomerProvience { get; set; }

        [JsonProperty("6.55")]
        public string CustomerEmailUpdateCode { get; set; }

        [JsonProperty("6.56")]
        public string CustomerHousingIndicator { get; set; }

        [JsonProperty("6.58")]
        public string CustomerSSN { get; set; }

        [JsonProperty("6.59")]
        public string CustomerIncomeLevel { get; set; }

        [JsonProperty("6.60")]
        public string CustomerConsumerIdType { get; set; }

        [JsonProperty("6.61")]
        public string CustomerIncomeIdData { get; set; }

        [JsonProperty("6.66")]
        public string CustomerPassportNo { get; set; }

        [JsonProperty("6.67")]
        public string CustomerPassportIssueCountry { get; set; }

        [JsonProperty("6.43")]
        public string CUSTOMER_DRIVING_LICENSE { get; set; }

        [JsonProperty("6.52")]
        public string CUSTOMER_DRIVING_LICENSE_STATE { get; set; }

        [JsonProperty("6.87")]
        public string MailingAddressSameAsResidence { get; set; }

        [JsonProperty("6.88")]
        public string CustomerMailingAddressLine1 { get; set; }

        [JsonProperty("6.89")]
        public string CustomerMailingApartmentNumber { get; set; }

        [JsonProperty("6.90")]
        public string CustomerMailingCity { get; set; }

        [JsonProperty("6.91")]
        public string CustomerMailingState { get; set; }

        [JsonProperty("6.92")]
        public string CustomerMailingZipCode { get; set; }

        [JsonProperty("13.7")]
        public string CHECK_TYPE { get; set; }

        [JsonProperty("13.8")]
        public string CHECK_DEPOSIT_METHOD_INDICATOR { get; set; }

        [JsonProperty("12.24")]
        public string HEADER { get; set; }

        [JsonProperty("12.23")]
        public string PosExpressType { get; set; }

        [JsonProperty("12.112")]
        public string TrainingMode { get; set; }

        /// <summary>
        /// These three signature members are unrelated strings as far as this class goes. It does
        /// not split data into chunks, count them, or check that the current chunk number lies
        /// within the total.
        /// </summary>
        [JsonProperty("9.1")]
        public string SignatureData { get; set; }

        [JsonProperty("9.2")]
        public string SignatureTotalChunk { get; set; }

        [JsonProperty("9.3")]
        public string SignatureCurrentChunk { get; set; }

        /// <summary>
        /// Keys with two dots, such as "91.1.1" and the "2.4.x" family below, are still single flat
        /// names. Newtonsoft does not read dots as paths, so each one becomes a top-level member,
        /// not an object nested under "91" or "2.4".
        /// </summary>
        [JsonProperty("91.1.1")]
        public string FormFactorPartHash { get; set; }

        [JsonProperty("91.1.3")]
        public string FormFactorAvailableMemory { get; set; }

        [JsonProperty("91.1.4")]
        public string RequestType { get; set; }

        [JsonProperty("91.2.5")]
        public string RegistryName { get; set; }

        [JsonProperty("91.1.11")]
        public string E355SerialNo { get; set; }

        [JsonProperty("4.92")]
        public string TrackTwoData { get; set; }

        /// <summary>
        /// No member uses the key "2.4" itself. If one were added, it would be a separate sibling
        /// string and would not hold "2.4.1" to "2.4.15".
        /// </summary>
        [JsonProperty("2.4.1")]
        public string CUSTOMER_IP_ADDRESS { get; set; }

        [JsonProperty("2.4.2")]
        public string DEVICE_OS { get; set; }

        [JsonProperty("2.4.3")]
        public string DEVICE_TYPE { get; set; }

        [JsonProperty("2.4.4")]
        public string BROWSER_DETAIL { get; set; }

        [JsonProperty("2.4.5")]
        public string DEVICE_SCREEN_RESOLUTION { get; set; }

        [JsonProperty("2.4.6")]
        public string REFERRAL_URL { get; set; }

        [JsonProperty("2.4.7")]
        public string BROWSER_LANGUAGE { get; set; }

        [JsonProperty("2.4.8")]
        public string MERCHANT_WEBSITE_SESSION_ID { get; set; }

        [JsonProperty("2.4.9")]
        public string BROWSER_CITY { get; set; }

        [JsonProperty("2.4.10")]
        public string BROWSER_STATE { get; set; }

        [JsonProperty("2.4.11")]
        public string BROWSER_COUNTRY { get; set; }

        [JsonProperty("2.4.12")]
        public string NETWORK_TYPE { get; set; }

        [JsonProperty("2.4.13")]
        public string NETWORK_SUB_TYPE { get; set; }

        [JsonProperty("2.4.14")]
        public string NETWORK_DOWNLOAD_SPEED { get; set; }

        [JsonProperty("2.4.15")]
        public string NETWORK_MAX_DOWNLOAD_SPEED { get; set; }

        [JsonProperty("12.102")]
        public string SubWalletIdentifier { get; set; }

        [JsonProperty("12.100")]
        public string CardTypeSupport { get; set; }

        /// <summary>
        /// Adding a member needs only a property and a key not used anywhere above. A non-string
        /// type would be written in its own JSON form, for example a decimal as a bare number or a
        /// bool as true or false, unlike every other member here.
        /// </summary>
        [JsonProperty("4.114")]
        public string AlternatePaymentData { get; set; }
    }
    
}
