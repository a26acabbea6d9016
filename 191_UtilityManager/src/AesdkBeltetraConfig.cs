/*
 * Keeps two static lookup tables filled from SqliteHelper: Beltetra ID to IP address, and IP
 * address to GrayLogData terminal details. The load methods replace each table wholesale, so they
 * must run before the lookups. Until then, the lookups return an empty string or fallback terminal
 * data. Every failure is logged or swallowed rather than thrown, so callers always get a value.
 */
namespace UtilityManager
{
    using log4net;
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Reflection;

    public static class AesdkBeltetraConfig
    {
        /// <summary>
        /// Keys are Beltetra IDs; each value's ToString gives the IP address.
        /// </summary>
        public static Hashtable HtBeltetraIpMapping = new Hashtable();

        /// <summary>
        /// Ordered so that GetGrayLogDataByBeltetraIp can fall back to the first entry by index 0;
        /// keys are IP strings and values GrayLogData.
        /// </summary>
        public static OrderedDictionary HtBeltetraIpTidMapping = new OrderedDictionary();
        private static readonly ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static void LoadMultiBeltetraConfigurations()
        {
            try
            {
                // Clearing first means that if the helper call below throws, the table is left
                // empty rather than holding the previous load.
                HtBeltetraIpMapping.Clear();
                Log.Info(AesdkMethod.GetThreadID() + "In GetMultiBeltetraConfigurations");
                var objSqliteHelper = new SqliteHelper();
                HtBeltetraIpMapping = objSqliteHelper.GetBeltetraIdIpConfiguration();

                Log.Info(AesdkMethod.GetThreadID() +
                         "GetMultiBeltetraConfigurations: No. of terminals configured- " + HtBeltetraIpMapping.Count);
            }
            catch (Exception ex)
            {
                // Only logged, so callers cannot tell that the load failed; ID lookups then return
                // an empty string.
                Log.Error(AesdkMethod.GetThreadID() + "Error in GetMultiBeltetraConfigurations : " + ex.Message);
            }
        }


        /// <summary>
        /// Get BELTETRA IP Address from the configuration by given BELTETRA ID
        /// </summary>
        /// <param name="strBeltetraId">strBELTETRAId</param>
        /// <returns>BELTETRA Ip Address/Return blank if map not found</returns>
        public static string GetBeltetraIpAddressByBeltetraId(string strBeltetraId)
        {
            try
            {
                // A null ID makes Hashtable.Contains throw; the empty catch turns that into the
                // empty-string result.
                if (HtBeltetraIpMapping.Contains(strBeltetraId))
                    return HtBeltetraIpMapping[strBeltetraId].ToString();
            }
            catch
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Get BELTETRA IP and terminal data mapping configuration from the database
        /// </summary>
        public static void LoadBeltetraIpTidConfigurations()
        {
            try
            {
                // Same clear-before-reassign order as the ID table, so a failed load leaves no
                // stale terminal data.
                HtBeltetraIpTidMapping.Clear();
                Log.Info(AesdkMethod.GetThreadID() + "In LoadBeltetraIpTidConfigurations");

                var objSqliteHelper = new SqliteHelper();
                HtBeltetraIpTidMapping = objSqliteHelper.GetBeltetraIpTidConfiguration();

                Log.Info(AesdkMethod.GetThreadID() +
                         "LoadBeltetraIpTidConfigurations: No. of terminals configured- " + HtBeltetraIpTidMapping.Count);
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in LoadBeltetraIpTidConfigurations : " + ex.Message);
            }
        }

        public static GrayLogData GetGrayLogDataByBeltetraIp(string strBeltetraIp)
        {
            var objGrayLogData = new GrayLogData();
            try
            {
                // The null checks guard against the helper having returned null for this table.
                if (HtBeltetraIpTidMapping != null && HtBeltetraIpTidMapping.Contains(strBeltetraIp))
                {
                    objGrayLogData = (GrayLogData) HtBeltetraIpTidMapping[strBeltetraIp];
                }
                else if (HtBeltetraIpTidMapping != null && HtBeltetraIpTidMapping.Count > 0)
                {
                    // An unknown IP borrows the first loaded terminal's data instead of failing.
                    objGrayLogData = (GrayLogData) HtBeltetraIpTidMapping[0];
                }
                else
                {
                    // With nothing loaded, fixed placeholder store and terminal IDs are returned.
                    objGrayLogData.StoreId = "11111";
                    objGrayLogData.TerminalId = "11111111";
                }
            }
            catch (Exception ex)
            {
                // If the cast to GrayLogData throws, no assignment happens and the fresh object
                // gets the placeholder IDs below.
                Log.Error(AesdkMethod.GetThreadID() + "Error in GetBeltetraTidByBeltetraIp : " + ex.Message);
                objGrayLogData.StoreId = "11111";
                objGrayLogData.TerminalId = "11111111";
            }

            return objGrayLogData;
        }
    }
}
