using System.Collections.Generic;

namespace Syrator.Gift.Paytronix
{
    /// <summary>
    /// Carries a JSON request to a Paytronix service and returns the JSON answer.
    /// </summary>
    public interface IPaytronixProvider
    {
        string ProcessRequest(IPaytronixConnectionProperties connectionProperties, string requestType, string requestJson, string service);

        string ProcessGetRequest(IPaytronixConnectionProperties connectionProperties, string requestType, string service, Dictionary<string, string> parameters);
    }
}
