/*
 * Maps one flat JSON reply onto a single object of string properties through Newtonsoft.Json
 * attribute mapping. Each JsonProperty attribute binds one literal dotted key, such as "92.22.11"
 * or "1.3", to the property declared below it, whatever that property is called. The class has no
 * methods, constructor or shared state, so a deserializer fills it in one pass and callers only
 * read the properties afterward. Going by the keys, the reply mixes identifiers, receipt text,
 * menu settings, URLs and ports, thresholds, and a response code and text in one object.
 */
using Newtonsoft.Json;
namespace TransactionManager.SDKRegistration
{
    /// <summary>
    /// Every member is a public get/set string auto-property, so the deserializer can assign any
    /// key it finds and leaves the rest null. Nothing here sets defaults, validates or parses, so
    /// readers must turn flags, limits, times and ports into their own types and must handle null
    /// themselves.
    /// </summary>
    public class RegisterFormfactor_ResponseData
    {
        /// <summary>
        /// Only the attribute string has to match the incoming key. Renaming FactoryDefScr changes
        /// nothing in the JSON, but editing "92.22.11" stops the value from binding. Declaration
        /// order does not matter either: 92.22.11 is declared before 92.22.10 and both still bind.
        /// </summary>
        [JsonProperty("92.22.11")]
        public string FactoryDefScr{ get; set; }
        [JsonProperty("92.22.10")]
        public string RebootTime{ get; set; }
        [JsonProperty("92.22.13")]
        public string ScreenTimeOut{ get; set; }
        [JsonProperty("92.22.12")]
        public string HostResponseTimeout{ get; set; }
        [JsonProperty("92.22.15")]
        public string AutoUpgradeStatus{ get; set; }
        [JsonProperty("92.22.14")]
        public string DLLRespTO{ get; set; }
        /// <summary>
        /// A dotted key is one literal JSON property name, not a path into nested objects. So
        /// {"4.20":"ABC"} sets Currency_Code to "ABC", while {"4":{"20":"ABC"}} leaves it null.
        /// </summary>
        [JsonProperty("4.20")]
        public string Currency_Code{ get; set; }
        [JsonProperty("4.21")]
        public string Country_Code{ get; set; }
        /// <summary>
        /// Keys sharing a prefix are scattered through the class: 92.2.11 is here, but 92.2.1 and
        /// 92.2.3 appear far below. Searching by the attribute string is the reliable way to find
        /// whether a key is already mapped.
        /// </summary>
        [JsonProperty("92.2.11")]
        public string ManualEntryCardType{ get; set; }
        [JsonProperty("71.1.16")]
        public string Display_Name{ get; set; }
        [JsonProperty("92.2.10")]
        public string Allow_Cancel_On_Swipe{ get; set; }
        [JsonProperty("92.13.1")]
        public string Idle_Menu{ get; set; }
        [JsonProperty("92.13.2")]
        public string Cashcard{ get; set; }
        [JsonProperty("92.6.7")]
        public string PLCC_SnF_Threshold { get; set; }
        [JsonProperty("92.6.8")]
        public string PLCC_SnF_Transaction_Limit { get; set; }
        [JsonProperty("92.6.9")]
        public string Batch_Upload_Upper_Time { get; set; }
        [JsonProperty("92.6.1")]
        public string Allow_SnF{ get; set; }
        /// <summary>
        /// Like the other properties named after their key, this one holds the value exactly as
        /// received, with no handling of its own in this class.
        /// </summary>
        [JsonProperty("4.32")]
        public string The432{ get; set; }
        [JsonProperty("92.12.1")]
        public string Donation{ get; set; }
        [JsonProperty("92.12.2")]
        public string Charity_Details{ get; set; }
        [JsonProperty("71.3.4")]
        public string Application_Name{ get; set; }
        [JsonProperty("92.22.5")]
        public string POSFeaturedListFlag{ get; set; }
        [JsonProperty("92.22.8")]
        public string Support_AMEX{ get; set; }
        [JsonProperty("92.22.7")]
        public string Support_RSA{ get; set; }
        [JsonProperty("92.22.1")]
        public string RFID_Flag{ get; set; }
        [JsonProperty("92.22.3")]
        public string P2PE_Flag{ get; set; }
        [JsonProperty("92.19.8")]
        public string Com_Port{ get; set; }
        /// <summary>
        /// The 92.11.x keys run from 92.11.1 to 92.11.21 and are split between named properties and
        /// properties named after their key. Each is an independent string, so a reply that omits
        /// one of them leaves only that property null.
        /// </summary>
        [JsonProperty("92.11.9")]
        public string FLEET_Datawire_TID{ get; set; }
        [JsonProperty("92.19.2")]
        public string Allow_Auto_Start{ get; set; }
        [JsonProperty("92.19.3")]
        public string Allow_AVS{ get; set; }
        [JsonProperty("92.19.9")]
        public string POS_COM_Mode{ get; set; }
        [JsonProperty("92.11.5")]
        public string DataWire_Credit_TID{ get; set; }
        [JsonProperty("92.11.6")]
        public string DataWire_Debit_TID{ get; set; }
        [JsonProperty("92.11.7")]
        public string Check_Processor_TID{ get; set; }
        [JsonProperty("92.11.8")]
        public string FLEET_TID{ get; set; }
        [JsonProperty("92.11.1")]
        public string Global_EMV_Credit_TID{ get; set; }
        [JsonProperty("92.17.11")]
        public string Allow_Merchant_Receipt{ get; set; }
        /// <summary>
        /// The attribute is the only link between receipt line names and keys. Footer1 through
        /// Footer5 bind 92.17.1 through 92.17.5, and Header1 through Header5 bind 92.17.6 through
        /// 92.17.10, so Header1 reads 92.17.6, not 92.17.1.
        /// </summary>
        [JsonProperty("92.17.10")]
        public string Header5{ get; set; }
        [JsonProperty("92.4.1")]
        public string Allow_Signature_prompt{ get; set; }
        [JsonProperty("92.4.2")]
        public string Allow_Threshold_Signature_Prompt{ get; set; }
        /// <summary>
        /// This threshold arrives as text like every amount here. Comparing it with a transaction
        /// amount needs a parse first, and a null or non-numeric value has to be dealt with by that
        /// caller.
        /// </summary>
        [JsonProperty("92.4.3")]
        public string Signature_Prompt_Threshold{ get; set; }
        [JsonProperty("92.4.4")]
        public string AllowedTxnTypeBasedSignature{ get; set; }
        [JsonProperty("92.21.1")]
        public string Password_Quarter{ get; set; }
        [JsonProperty("92.11.18")]
        public string The921118{ get; set; }
        [JsonProperty("92.11.19")]
        public string The921119{ get; set; }
        /// <summary>
        /// Password_Quarter, Password_Expiry and Password come from 92.21.1 to 92.21.3 and are
        /// stored as received strings. Any expiry check or comparison happens outside this class,
        /// after deserialization.
        /// </summary>
        [JsonProperty("92.21.3")]
        public string Password{ get; set; }
        [JsonProperty("92.21.2")]
        public string Password_Expiry{ get; set; }
        [JsonProperty("92.18.3")]
        public string ModemInit{ get; set; }
        [JsonProperty("92.11.20")]
        public string The921120{ get; set; }
        [JsonProperty("92.11.21")]
        public string The921121{ get; set; }
        [JsonProperty("93.1.70")]
        public string The93170{ get; set; }
        [JsonProperty("92.10.1")]
        public string Allow_Survey_prompt{ get; set; }
        [JsonProperty("92.10.2")]
        public string Survey_Threshold{ get; set; }
        /// <summary>
        /// The 92.3.x debit and PIN settings (92.3.2 to 92.3.7) are spread over several places in
        /// the class; 92.3.6 and 92.3.7 sit much further down.
        /// </summary>
        [JsonProperty("92.3.2")]
        public string Debit_Prompt_Flag{ get; set; }
        [JsonProperty("93.1.77")]
        public string The93177{ get; set; }
        [JsonProperty("92.11.12")]
        public string FSA_TID{ get; set; }
        [JsonProperty("92.3.3")]
        public string Pin_Prompt_Threshold{ get; set; }
        [JsonProperty("93.1.79")]
        public string The93179{ get; set; }
        [JsonProperty("92.11.11")]
        public string EBT_Datawire_TID{ get; set; }
        [JsonProperty("92.11.17")]
        public string The921117{ get; set; }
        [JsonProperty("92.3.4")]
        public string Debit_EMV_Flag{ get; set; }
        [JsonProperty("92.11.15")]
        public string PREPAID_Datawire_TID{ get; set; }
        [JsonProperty("92.3.5")]
        public string Pin_Bypass_Flag{ get; set; }
        [JsonProperty("92.20.6")]
        public string Selected_Device_Type{ get; set; }
        [JsonProperty("92.17.7")]
        public string Header2{ get; set; }        
        [JsonProperty("92.17.8")]
        public string Header3{ get; set; }
        [JsonProperty("92.17.9")]
        public string Header4{ get; set; }
        [JsonProperty("92.17.3")]
        public string Footer3{ get; set; }
        [JsonProperty("92.17.4")]
        public string Footer4{ get; set; }
        [JsonProperty("92.17.5")]
        public string Footer5{ get; set; }
        [JsonProperty("92.17.6")]
        public string Header1{ get; set; }
        [JsonProperty("92.17.1")]
        public string Footer1{ get; set; }
        /// <summary>
        /// The 92.6.x keys (92.6.1 to 92.6.14) carry upload times, thresholds and limits as plain
        /// strings. A limit such as SnF_Batch_Limit is never converted to a number here, so an
        /// empty string and a missing key reach the caller differently: "" versus null.
        /// </summary>
        [JsonProperty("92.6.5")]
        public string Batch_Upload_Time{ get; set; }
        [JsonProperty("92.6.6")]
        public string SnF_Batch_Limit{ get; set; }
        [JsonProperty("92.6.3")]
        public string SnF_Transaction_Limit{ get; set; }
        [JsonProperty("92.6.4")]
        public string The9264{ get; set; }
        [JsonProperty("92.6.2")]
        public string SnF_Threshold{ get; set; }
        [JsonProperty("92.5.7")]
        public string Display_Enlargerd_Tip_Screen{ get; set; }
        [JsonProperty("92.5.1")]
        public string Tip_Flag{ get; set; }
        [JsonProperty("93.2.8")]
        public string The9328{ get; set; }
        [JsonProperty("93.2.9")]
        public string The9329{ get; set; }
        [JsonProperty("92.22.6")]
        public string Support_EMV{ get; set; }
        [JsonProperty("93.2.1")]
        public string The9321{ get; set; }
        [JsonProperty("93.2.2")]
        public string The9322{ get; set; }
        [JsonProperty("93.2.3")]
        public string The9323{ get; set; }
        [JsonProperty("92.22.2")]
        public string The92222{ get; set; }
        [JsonProperty("92.11.2")]
        public string Global_EMV_Debit_TID{ get; set; }
        [JsonProperty("92.11.3")]
        public string PLCC_Credit_TID{ get; set; }
        [JsonProperty("92.11.4")]
        public string PLCC_Debit_TID { get; set; }
        [JsonProperty("92.17.12")]
        public string Allow_Duplicate_Receipt { get; set; }
        /// <summary>
        /// Mdmbaud and ModemInit (92.18.4 and 92.18.3) stay strings. A numeric rate must be parsed
        /// by whoever opens the connection.
        /// </summary>
        [JsonProperty("92.18.4")]
        public string Mdmbaud{ get; set; }
        [JsonProperty("92.18.1")]
        public string Image_Interval{ get; set; }
        [JsonProperty("92.22.9")]
        public string AmountConfirmPrompt{ get; set; }
        [JsonProperty("92.11.13")]
        public string FSA_Datawire_TID{ get; set; }
        [JsonProperty("92.11.10")]
        public string EBT_TID{ get; set; }
        [JsonProperty("93.1.78")]
        public string The93178{ get; set; }
        [JsonProperty("92.3.6")]
        public string Force_Debit_Flag{ get; set; }
        [JsonProperty("92.3.7")]
        public string Allow_Debit_As_Credit_Refund{ get; set; }
        [JsonProperty("92.11.14")]
        public string PREPAID_TID{ get; set; }
        /// <summary>
        /// Mobile_IP, Mobile_Port and Mobile_Service_Port are three separate keys (92.20.1 to
        /// 92.20.3). A reply can supply the address without a port, and each needs its own null
        /// check.
        /// </summary>
        [JsonProperty("92.20.2")]
        public string Mobile_Port{ get; set; }
        [JsonProperty("92.20.1")]
        public string Mobile_IP{ get; set; }
        [JsonProperty("92.20.4")]
        public string Device_BELTETRA_Flag{ get; set; }
        [JsonProperty("92.20.3")]
        public string Mobile_Service_Port{ get; set; }
        [JsonProperty("92.20.5")]
        public string Supported_Device_Type{ get; set; }
        [JsonProperty("93.1.69")]
        public string The93169{ get; set; }
        [JsonProperty("93.2.21")]
        public string The93221{ get; set; }
        [JsonProperty("93.2.20")]
        public string The93220{ get; set; }
        [JsonProperty("92.17.2")]
        public string Footer2{ get; set; }
        [JsonProperty("92.2.9")]
        public string Quick_Chip{ get; set; }
        /// <summary>
        /// The top-level 3.x keys (3.1, 3.4, 3.8) bind FormFactor_Code, Language_Indicator and
        /// TimeZone. TimeZone is text, so no offset or zone lookup happens during deserialization.
        /// </summary>
        [JsonProperty("3.1")]
        public string FormFactor_Code{ get; set; }
        [JsonProperty("92.2.3")]
        public string Check_Duplicate_Transaction_Flag{ get; set; }
        [JsonProperty("93.2.23")]
        public string The93223{ get; set; }
        [JsonProperty("3.4")]
        public string Language_Indicator{ get; set; }
        [JsonProperty("92.2.4")]
        public string Allow_Gift_Swipe{ get; set; }
        [JsonProperty("93.2.22")]
        public string The93222{ get; set; }
        [JsonProperty("92.2.1")]
        public string Allowed_Card_Type{ get; set; }
        [JsonProperty("93.2.25")]
        public string The93225{ get; set; }
        [JsonProperty("93.2.24")]
        public string The93224{ get; set; }
        [JsonProperty("93.2.27")]
        public string The93227{ get; set; }
        [JsonProperty("3.8")]
        public string TimeZone{ get; set; }
        [JsonProperty("93.2.26")]
        public string The93226{ get; set; }
        [JsonProperty("92.2.8")]
        public string Allow_MultiCard_Transactions{ get; set; }
        [JsonProperty("92.2.5")]
        public string Display_Initial_Card_Number{ get; set; }
        [JsonProperty("92.2.6")]
        public string Allow_AN_Keypad{ get; set; }
        /// <summary>
        /// Parameter_Count is just another string. Nothing in this class compares it with how many
        /// keys actually bound.
        /// </summary>
        [JsonProperty("92.1.1")]
        public string Parameter_Count{ get; set; }
        [JsonProperty("93.2.19")]
        public string The93219{ get; set; }
        [JsonProperty("92.16.4")]
        public string Tab_Menu{ get; set; }
        [JsonProperty("92.16.5")]
        public string Other_Setup_Menu{ get; set; }
        [JsonProperty("92.16.6")]
        public string Password_Menu{ get; set; }
        [JsonProperty("93.2.18")]
        public string The93218{ get; set; }
        [JsonProperty("93.2.17")]
        public string The93217{ get; set; }
        [JsonProperty("92.16.1")]
        public string Gift_Transaction_Menu{ get; set; }
        [JsonProperty("92.16.2")]
        public string Batch_Function_Menu{ get; set; }
        [JsonProperty("92.16.3")]
        public string Deactivate_Menu{ get; set; }
        /// <summary>
        /// The primary and secondary URL and port come as four separate keys: 92.9.3 with 92.9.5,
        /// and 92.9.4 with 92.9.6. A URL may therefore arrive without its port, and the ports need
        /// parsing before use.
        /// </summary>
        [JsonProperty("92.9.4")]
        public string SM_Secondary_URL{ get; set; }
        [JsonProperty("92.9.5")]
        public string SM_Primary_Port{ get; set; }
        [JsonProperty("92.9.2")]
        public string SM_Alert_Mode{ get; set; }
        [JsonProperty("92.9.3")]
        public string SM_Primary_URL{ get; set; }
        [JsonProperty("92.9.8")]
        public string SM_Alert_Interval{ get; set; }
        [JsonProperty("92.9.9")]
        public string The9299{ get; set; }
        [JsonProperty("92.9.6")]
        public string SM_Secondary_Port{ get; set; }
        [JsonProperty("92.9.7")]
        public string SM_Alert_Wait{ get; set; }
        /// <summary>
        /// The 92.1.2 to 92.1.5 URL and port pairs follow the same pattern, split into independent
        /// string properties. The ECR settings use 92.1.7 to 92.1.9 in the same way.
        /// </summary>
        [JsonProperty("92.1.4")]
        public string GaldeNo_Primary_Port{ get; set; }
        [JsonProperty("92.1.5")]
        public string GaldeNo_Secondary_Port{ get; set; }
        [JsonProperty("92.1.2")]
        public string GaldeNo_Primary_Url{ get; set; }
        [JsonProperty("92.1.3")]
        public string GaldeNo_Secondary_Url{ get; set; }
        [JsonProperty("92.1.8")]
        public string ECR_IP{ get; set; }
        [JsonProperty("92.1.9")]
        public string ECR_Port{ get; set; }
        [JsonProperty("92.9.1")]
        public string Allow_SM{ get; set; }
        [JsonProperty("92.1.6")]
        public string SSL_Flag{ get; set; }
        [JsonProperty("92.1.7")]
        public string ECR_Url{ get; set; }
        [JsonProperty("92.6.14")]
        public string The92614{ get; set; }
        [JsonProperty("92.15.1")]
        public string Prepaid_Menu{ get; set; }
        [JsonProperty("92.15.2")]
        public string Prepaid_Admin_Menu{ get; set; }
        /// <summary>
        /// Allow_Auto_Settlement and Auto_Settlement_Time are independent keys. A reply can enable
        /// the flag without a time, which leaves Auto_Settlement_Time null.
        /// </summary>
        [JsonProperty("92.8.5")]
        public string Allow_Auto_Settlement{ get; set; }
        [JsonProperty("92.8.6")]
        public string Auto_Settlement_Time{ get; set; }
        [JsonProperty("92.8.3")]
        public string The9283{ get; set; }
        [JsonProperty("92.8.4")]
        public string Report_Before_Settlement{ get; set; }
        /// <summary>
        /// Merchant_Id, Store_Id and Terminal_Id bind the 1.1 to 1.3 keys and are strings, so any
        /// leading zeros in the reply are kept as sent.
        /// </summary>
        [JsonProperty("1.1")]
        public string Merchant_Id{ get; set; }
        [JsonProperty("1.2")]
        public string Store_Id{ get; set; }
        [JsonProperty("1.3")]
        public string Terminal_Id{ get; set; }
        [JsonProperty("92.6.12")]
        public string SnFTransType{ get; set; }
        [JsonProperty("92.6.13")]
        public string SigMinLimit{ get; set; }
        [JsonProperty("92.6.10")]
        public string Allow_Foreign_Card_For_SnF{ get; set; }
        [JsonProperty("92.6.11")]
        public string Allowed_Card_type_For_SnF{ get; set; }
        [JsonProperty("92.8.1")]
        public string Allow_TCS{ get; set; }
        [JsonProperty("92.8.2")]
        public string Settlement_Mode{ get; set; }
        /// <summary>
        /// The response code and text (72.2 and 72.6) live in the same flat object as the
        /// configuration. A reply holding only {"72.2":"X","72.6":"Y"} still deserializes, with
        /// every configuration property left null.
        /// </summary>
        [JsonProperty("72.2")]
        public string  Response_Code{ get; set; }
        [JsonProperty("71.3.13")]
        public string SupportImageExpiry{ get; set; }
        /// <summary>
        /// ImageExpiryDate is kept as text, so no date format is enforced here, and comparing it
        /// with the current date needs a parse by the reader. SupportImageExpiry is a separate key
        /// and can arrive without it.
        /// </summary>
        [JsonProperty("71.3.14")]
        public string ImageExpiryDate{ get; set; }
        [JsonProperty("92.14.2")]
        public string Credit_Admin_Menu{ get; set; }
        [JsonProperty("92.14.3")]
        public string Credit_Report_Menu{ get; set; }
        [JsonProperty("92.14.1")]
        public string Credit_Menu{ get; set; }
        [JsonProperty("92.19.17")]
        public string The921917{ get; set; }
        /// <summary>
        /// RSA_Public_Key and Key_Expiry (92.7.4 and 92.7.5) are plain strings. Any decoding of the
        /// key text or parsing of the expiry happens outside this class.
        /// </summary>
        [JsonProperty("92.7.4")]
        public string RSA_Public_Key{ get; set; }
        [JsonProperty("92.19.14")]
        public string CashBack_Flag{ get; set; }
        [JsonProperty("92.7.5")]
        public string Key_Expiry{ get; set; }
        [JsonProperty("92.19.15")]
        public string Cashback_Amounts{ get; set; }
        [JsonProperty("92.19.12")]
        public string Allowed_Cashback_Card_Type{ get; set; }
        [JsonProperty("92.19.13")]
        public string Cashback_Limit{ get; set; }
        /// <summary>
        /// The 92.19.x settings are scattered too: 92.19.2, 92.19.3, 92.19.8 and 92.19.9 sit near
        /// the top, and 92.19.52 is at the end.
        /// </summary>
        [JsonProperty("92.19.10")]
        public string Beep_Volume{ get; set; }
        [JsonProperty("92.19.11")]
        public string Allow_Tap_As_Swipe{ get; set; }
        [JsonProperty("72.6")]
        public string Response_Text{ get; set; }
        [JsonProperty("92.7.2")]
        public string Pin_Encrypt{ get; set; }
        [JsonProperty("92.7.3")]
        public string Allow_Encryption{ get; set; }
        [JsonProperty("92.19.18")]
        public string The921918{ get; set; }
        [JsonProperty("92.7.1")]
        public string Encrypt_Key_Exchange_Flag{ get; set; }
        /// <summary>
        /// This is stored as a single string, whatever structure its content has. Splitting it into
        /// separate settings is left to the code that reads it.
        /// </summary>
        [JsonProperty("92.19.52")]
        public string Corp_Store_Configuration_Settings { get; set; }
        /// <summary>
        /// This is the only 91.x key. When adding a property, its attribute string must not repeat
        /// a key already used in this class, because Newtonsoft.Json rejects a type that maps two
        /// members to the same JSON name.
        /// </summary>
        [JsonProperty("91.2.5")]
        public string Registry_Name { get; set; }
    }
}
