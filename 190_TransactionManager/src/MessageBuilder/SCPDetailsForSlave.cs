/*
 * Holds connection and status values exchanged as JSON. Each property is bound to an explicit key
 * through JsonProperty, so Newtonsoft.Json reads and writes these names whatever the C# property
 * is called.
 */
using Newtonsoft.Json;
namespace TransactionManager.MessageBuilder
{   
    public class SCPDetailsForSlave
    {
        [JsonProperty("ServerIP")]
        public string ServerIP { get; set; }
        [JsonProperty("CCTID")]
        public string CCTID { get; set; }
        [JsonProperty("ResponseCode")]
        public string ResponseCode { get; set; }
        [JsonProperty("POSID")]
        public string POSID { get; set; }
        [JsonProperty("UserName")]
        public string UserName { get; set; }
        [JsonProperty("ServerPort")]
        public string ServerPort { get; set; }
        [JsonProperty("SID")]
        public string SID { get; set; }
        [JsonProperty("Password")]
        public string Password { get; set; }
        /// <summary>
        /// The JSON key here is ServerPath, not UploadPath, so renaming this property leaves the
        /// wire format unchanged.
        /// </summary>
        [JsonProperty("ServerPath")]
        public string UploadPath { get; set; }
        [JsonProperty("Port")]
        public string Port { get; set; }
        [JsonProperty("MasterLogUploadStatus")]
        public string MasterLogUploadStatus { get; set; }
    }
}
