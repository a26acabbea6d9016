using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServiceProvider.SnfManager
{
    public class TransSnf
    {
        #region Properties

        public string TID { get; set; }
        public string OL_GaldeNoTicketNo { get; set; }
        public string Req_DateTime { get; set; }
        public string SeedKey { get; set; }
        public string RequestType { get; set; }

        public string DateTime;

        public string Request_Text { get; set; }       

        public double TransAmount { get; set; }        

        public string Status { get; set; }
        #endregion
    }
}
