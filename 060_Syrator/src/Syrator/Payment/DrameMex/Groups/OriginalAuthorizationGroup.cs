/*
 * Copies the original authorization's id, times, STAN and response code into an OrigAuthGrp, and
 * always returns a group.
 */
using System;

namespace Syrator.Payment.DrameMex.Groups
{
    public class OriginalAuthorizationGroup : DrameMexGroup
    {
        
        public string OriginalAuthorizationId { get; set; }
        
        public DateTime OriginalLocalDateTime { get; set; }
        
        public string OriginalResponseCode { get; set; }
        
        public string OriginalStan { get; set; }
        
        public DateTime OriginalTransmissionDateTime { get; set; }

        public OrigAuthGrp GetDrameMexStructure()
        {
            OrigAuthGrp origAuthGrp = new OrigAuthGrp() {
                    OrigAuthID = this.OriginalAuthorizationId};
            
            DateTime origLocalTime = this.OriginalLocalDateTime;
            // Both times are formatted as yyyyMMddHHmmss with no UTC conversion, and an unset
            // DateTime renders as 00010101000000.
            origAuthGrp.OrigLocalDateTime = (origLocalTime.ToString("yyyyMMdd") + origLocalTime.ToString("HHmmss"));

            DateTime transmissionTime = this.OriginalTransmissionDateTime;
            origAuthGrp.OrigTranDateTime = (transmissionTime.ToString("yyyyMMdd") + transmissionTime.ToString("HHmmss"));
            // String fields go out exactly as set, null included.
            origAuthGrp.OrigSTAN = this.OriginalStan;
            origAuthGrp.OrigRespCode = this.OriginalResponseCode;
            return origAuthGrp;
        }
    }
}
