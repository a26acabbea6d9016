using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Request for the signature of the location state. The business date is the one RequestBase carries.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetStateSignatureRequest : RequestBase
    {
        public GetStateSignatureRequest()
        {
        }

        [JsonConstructor]
        public GetStateSignatureRequest(DateTime businessDate)
        {
            BusinessDate = businessDate;
        }
    }
}
