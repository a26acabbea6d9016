/*
 * Pairs two strings that Json.NET maps to the keys formFactorInstallation and methodName; a key
 * absent when reading leaves its property null.
 */
using System.Windows.Forms;
using Newtonsoft.Json;

namespace TransactionManager.SDKRegistration
{
    public class ClGetAutoInstallationRequest
    {
        [JsonProperty("formFactorInstallation")]
        public string FormFactorInstallation { get; set; }

        [JsonProperty("methodName")]
        public string MethodName { get; set; }
    }
}
