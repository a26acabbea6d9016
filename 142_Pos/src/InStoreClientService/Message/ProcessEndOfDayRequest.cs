/*
 * Request carrying a business date for end-of-day processing; it has only this constructor and no
 * Read or Write override.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    public class ProcessEndOfDayRequest : RequestBase
    {
        public DateTime BusinessDate { get; set; }

        public ProcessEndOfDayRequest(DateTime businessDate)
        {
            BusinessDate = businessDate;
        }
    }
}
