/*
 * Data shapes for an auto-installation exchange, serialized with Newtonsoft.Json. Each property
 * travels under the dotted numeric key given by its JsonProperty attribute, not under its C# name,
 * and every value is a string, including counts and memory figures.
 */
using Newtonsoft.Json;

namespace ServiceManager.RegistrationManager
{
    /// <summary>
    /// Request body. For example, Serial_Number is written under "2.1", and Number_of_Attempts
    /// under "91.1.13" as a string such as "3". Under Newtonsoft's default settings, an unset
    /// property is written as null under its key rather than left out.
    /// </summary>
    public class ClJSONGetAutoInstallationRequest
    {
        [JsonProperty("91.2.1")]
        public string Client_Identifier { get; set; }

        [JsonProperty("91.2.2")]
        public string Store_Identifier { get; set; }

        [JsonProperty("91.2.3")]
        public string Installation_Type { get; set; }

        [JsonProperty("91.2.4")]
        public string FormFactor_Type { get; set; }

        [JsonProperty("2.1")]
        public string Serial_Number { get; set; }

        [JsonProperty("2.2")]
        public string MAC_Address { get; set; }

        [JsonProperty("1.1")]
        public string Merchant_Id { get; set; }

        [JsonProperty("1.2")]
        public string Store_Id { get; set; }

        [JsonProperty("1.4")]
        public string Zip_Code { get; set; }

        [JsonProperty("1.3")]
        public string Terminal_Id { get; set; }

        [JsonProperty("3.3")]
        public string Registry_Type { get; set; }

        [JsonProperty("3.1")]
        public string FormFactor_Code { get; set; }

        [JsonProperty("3.2")]
        public string FormFactor_Model_Name { get; set; }

        [JsonProperty("3.7")]
        public string FormFactor_OS_Version { get; set; }

        [JsonProperty("91.1.1")]
        public string FormFactor_Part_Hash { get; set; }

        [JsonProperty("91.1.2")]
        public string FormFactor_Total_Memory { get; set; }

        [JsonProperty("91.1.3")]
        public string FormFactor_Available_Memory { get; set; }

        [JsonProperty("91.2.5")]
        public string Registry_Name { get; set; }

        [JsonProperty("91.1.9")]
        public string AESDK_Software_Version { get; set; }

        [JsonProperty("91.1.5")]
        public string Event_Type { get; set; }

        [JsonProperty("91.1.6")]
        public string Status_Code { get; set; }

        [JsonProperty("91.1.7")]
        public string Status_Message { get; set; }

        [JsonProperty("91.1.13")]
        public string Number_of_Attempts { get; set; }
    }

    /// <summary>
    /// Reply shape. On deserialization each property is filled from the key in its attribute. Keys
    /// missing from the reply leave the property null, and extra keys are ignored under default
    /// settings. The merchant, store, terminal and zip keys match those of the request.
    /// </summary>
    public class ClJSONGetAutoInstallationResponse
    {
        [JsonProperty("1.1")]
        public string Merchant_Id { get; set; }

        [JsonProperty("1.2")]
        public string Store_Id { get; set; }

        [JsonProperty("1.3")]
        public string Terminal_Id { get; set; }

        [JsonProperty("72.2")]
        public string Response_Code { get; set; }

        [JsonProperty("1.4")]
        public string Zip_Code { get; set; }

        [JsonProperty("92.1.4")]
        public string GaldeNo_Primary_Port { get; set; }

        [JsonProperty("92.1.5")]
        public string GaldeNo_Secondary_Port { get; set; }

        [JsonProperty("72.6")]
        public string Response_Text { get; set; }

        [JsonProperty("92.1.2")]
        public string GaldeNo_Primary_Url { get; set; }

        [JsonProperty("92.1.3")]
        public string GaldeNo_Secondary_Url { get; set; }

        [JsonProperty("93.2.15")]
        public string FormFactor_Auto_Installation_Details { get; set; }

        [JsonProperty("92.22.17")]
        public string Unknown { get; set; }

        [JsonProperty("3.1")]
        public string FormFactor_Code { get; set; }

        [JsonProperty("3.4")]
        public string Language_Indicator { get; set; }
    }
}
