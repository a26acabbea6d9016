/*
 * Pairs the formFactorInstallation and methodName strings for Json.NET, which writes them in
 * declaration order, so formFactorInstallation comes first.
 */
using Newtonsoft.Json;
using System.Windows.Forms;

namespace TransactionManager.SDKRegistration
{
    public class ClRegisterFormfactorRequest
    {
        [JsonProperty("formFactorInstallation")]
        public string FormFactorInstallation { get; set; }

        [JsonProperty("methodName")]
        public string MethodName { get; set; }
    }
}
