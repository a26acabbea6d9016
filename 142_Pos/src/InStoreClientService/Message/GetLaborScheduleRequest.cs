using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Request for the labor schedule of a business date. The business date is the one RequestBase carries.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetLaborScheduleRequest : RequestBase
    {
        public GetLaborScheduleRequest()
        {
        }

        [JsonConstructor]
        public GetLaborScheduleRequest(DateTime businessDate)
        {
            BusinessDate = businessDate;
        }
    }
}
