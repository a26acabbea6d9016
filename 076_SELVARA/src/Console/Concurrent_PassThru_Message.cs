/*
 * Decides whether a FIPay request counts as a concurrent pass-through message and keeps a
 * per-terminal endpoint map. Enabled reads the FipayEps_Concurrent_PassThru_Message setting on
 * each access. GetKey combines a 'P' or 'O' prefix with the terminal number, and that key ties
 * SetEndPointIdentifier to GetEndPointIdentifier and GetResponseKey.
 */
using System.Collections.Generic;
using SELVARA.Collection;
namespace SELVARA.Console
{
    public class Concurrent_PassThru_Message
    {
        public static bool Enabled
        {
            // True only for a non-empty list holding a comma after its first character:
            // 'CmdA,CmdB' enables it, a single 'CmdA' does not.
            get
            {   //FipayEps_Concurrent_PassThru_Message=CmdA,CmdB
                string lv_conc_msg = SELVARA.Collection.RTSIniManagement.FindSelvaraParms("FipayEps_Concurrent_PassThru_Message").Trim();

                return lv_conc_msg.Length > 0 && lv_conc_msg.IndexOf(",") > 0;
            }
        }

        public static string GetResponseKey(string strKey, HashtableFIPay req_hash)
        {
            if (Enabled)
            {
                // Example: key 'R' for a pass-through request from terminal 7 becomes 'R/P7'.
                strKey += "/" + GetKey(req_hash);
            }
            return strKey;
        }

        public static string GetKey(HashtableFIPay req_hash)
        {
            return (IsPassThruMessage(req_hash) ? "P" : "O") + req_hash.GetString(FIPAY_ENUM.IxTerminalNumber);
        }

        /// <summary>
        /// Shared by every caller; each key keeps only the latest address stored for it.
        /// </summary>
        private static Dictionary<string, string> socketAddress = new Dictionary<string, string>();
        public static void SetEndPointIdentifier(HashtableFIPay req_hash, string addr)
        {
            socketAddress[GetKey(req_hash)] = addr;
        }

        public static string GetEndPointIdentifier(HashtableFIPay req_hash)
        {
            // Returns an empty string when disabled or when no address was stored for the key.
            if (!Enabled) return string.Empty;
            string strKey = GetKey(req_hash);
            return socketAddress.ContainsKey(strKey) ? socketAddress[strKey] : string.Empty;
        }

        public static bool IsConcurrentSilentCPOSItemsMessage(string bf)
        {
            HashtableFIPay req_hash = new HashtableFIPay();
            req_hash.FipayDecode(bf);

            return IsConcurrentSilentCPOSItemsMessage(req_hash);
        }

        public static bool IsConcurrentSilentCPOSItemsMessage(HashtableFIPay req_hash)
        {
            // When either POS-items flag starts with 'Y', only command 150 with '*POSITEMS' in its
            // options qualifies, and the other command list is not consulted.
            if (RTSIniManagement.SelvaraFlagStartsWith("FipayPin_POSItems_With_SilentC", "Y") || RTSIniManagement.SelvaraFlagStartsWith("FipayPin_POSItems_With_QuickChip", "Y"))
            {
                if (req_hash.GetInt(FIPAY_ENUM.IxCmd) == 150 && req_hash.GetString(FIPAY_ENUM.IxOptions).IndexOf("*POSITEMS", System.StringComparison.OrdinalIgnoreCase) != -1) return true;
            }
            else if (RTSIniManagement.SelvaraFlagContains("FipayPin_Concurrent_PassThru_Message", req_hash.GetString(FIPAY_ENUM.IxCmd))) return true;

            return false;
        }

        public static bool IsPassThruMessage(string bf)
        {
            HashtableFIPay req_hash = new HashtableFIPay();
            req_hash.FipayDecode(bf);

            return IsPassThruMessage(req_hash);
        }

        public static bool IsPassThruMessage(HashtableFIPay req_hash)
        {
            // The command is matched as a substring of the raw setting text.
            return Enabled && RTSIniManagement.FindSelvaraParms("FipayEps_Concurrent_PassThru_Message").Contains(req_hash.GetString(FIPAY_ENUM.IxCmd));
        }
    }
}
