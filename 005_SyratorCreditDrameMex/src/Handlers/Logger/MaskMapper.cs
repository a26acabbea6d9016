using System.Collections.Generic;

namespace Syrator.Credit.DrameMex.Handlers.Logger
{
    /// <summary>
    /// Lists the CardGroup JSON property names that DrameMexLogger masks before a request is
    /// logged.
    /// </summary>
    public class MaskMapper
    {
        public MaskMapper()
        {
        }

        /// <summary>
        /// Fields to Mask in CardGroup
        /// </summary>
        public static List<string> CardGroupMaskPaths = new List<string>
        {
            "AccountNumber",
            "Track1Data",
            "Track2Data",
            "CvvData"
        };
    }
}
