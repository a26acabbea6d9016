/*
 * Holds one stored transaction entry: terminal, ticket number, request time, seed key, request
 * type and text, amount and status. TransAmount is a double that reads 0 when unset; the other
 * fields start null.
 */
using System;

namespace ServiceManager.UtilityManager
{
    public class ClTransSnF
    {
        public string DateTime { get; set; }

        public string TID { get; set; }

        public string OL_GaldeNoTicketNo { get; set; }

        public string Req_DateTime { get; set; }

        public string SeedKey { get; set; }

        public string RequestType { get; set; }

        public string Request_Text { get; set; }

        public double TransAmount { get; set; }

        public string Status { get; set; }
    }
}
