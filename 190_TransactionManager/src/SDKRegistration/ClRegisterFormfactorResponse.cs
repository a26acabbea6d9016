/*
 * Holds the formFactorInstallation string that Json.NET maps to and from that JSON key.
 */
using Newtonsoft.Json;
using System.Windows.Forms;

namespace TransactionManager.SDKRegistration
{
    public class ClRegisterFormfactorResponse
    {
        [JsonProperty("formFactorInstallation")]
        public string FormFactorInstallation { get; set; }
    }
}
