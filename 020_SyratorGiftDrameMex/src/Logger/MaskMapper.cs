/*
 * Lists the CardGroup property names whose values DrameMexLogger masks before a request is written
 * to the log.
 */
namespace Syrator.Gift.DrameMex.Logger
{
    using System.Collections.Generic;

    internal class MaskMapper
    {
        #region Public Methods

        public MaskMapper()
        {
        }

        public static List<string> CardGroupMaskPaths = new List<string> { "AccountNumber", "Track1Data", "Track2Data", "CvvData", "CCVData" };

        #endregion
    }
}
