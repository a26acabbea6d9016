/*
 * Parses a comma-separated list of port ranges and an action name, then answers whether a port
 * falls in any range. The constructor settles the action and builds the list once, and neither
 * changes afterwards. An empty setting, or one where no entry parses, allows every port from 0 to
 * 65535.
 */
using System;
using System.Collections.Generic;

namespace SELVARA.Console
{
    public class TCP_RestrictIncomingPortRangeList
    {
        List<SELVARAListenerPortRange> portRangeList;
        string allowedPortRanges;
        TCP_RestrictIncomingPortAction_Enum restrictedPortAction = 
            TCP_RestrictIncomingPortAction_Enum.Alert;

        public TCP_RestrictIncomingPortRangeList(string portRangesAllowed, 
            string actionIfRestricted)
        {
            this.allowedPortRanges = portRangesAllowed;

            string[] restrictionOptions = Enum.GetNames(typeof(TCP_RestrictIncomingPortAction_Enum));

            // Matches enum names case-insensitively, e.g. "deny" gives Deny; no match keeps Alert,
            // and a null action throws.
            foreach (string option in restrictionOptions)
                if (option.ToLower() == actionIfRestricted.ToLower())
                    restrictedPortAction = (TCP_RestrictIncomingPortAction_Enum)
                        Enum.Parse(typeof(TCP_RestrictIncomingPortAction_Enum), option);

            portRangeList = new List<SELVARAListenerPortRange>();

            BuildPortRange();
        }

        private void BuildPortRange()
        {
            List<string> range;
            // Spaces are removed and empty entries dropped, e.g. "80, 443,,8000-8100" gives "80",
            // "443" and "8000-8100".
            if (allowedPortRanges.Trim().Length > 0)
                range = new List<string>(
                    allowedPortRanges.Replace(" ", "").Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));
            else
                range = new List<string>(
                    new string[] { "0-65535" });

            foreach (string r in range)
            {
                var newRange = GetSinglePortRange(r);
                if (newRange != null)
                    portRangeList.Add(newRange);
            }

            // if there's no valid port ranges we should let them all through because that's how it was designed
            if (portRangeList.Count == 0)
                portRangeList.Add(new SELVARAListenerPortRange(0, 65535));
        }

        private SELVARAListenerPortRange GetSinglePortRange(string portRange)
        {
            try
            {
                portRange = portRange.Trim();

                int minVal = 0, maxVal = 0;
                // A plain number is a range of one port, e.g. "8080" gives 8080 to 8080.
                if (portRange.IndexOfAny("-*<>".ToCharArray()) == -1)
                {
                    minVal = maxVal = int.Parse(portRange);
                }
                else if (BaseRout.ContainsOnly(portRange, "-0123456789"))
                {
                    // E.g. "8000-8100" gives 8000 to 8100. "-80" or "1-2-3" make int.Parse throw,
                    // so the entry is skipped; a reversed range such as "90-80" matches no port.
                    minVal = int.Parse(portRange.Substring(0, portRange.IndexOf('-')));
                    maxVal = int.Parse(portRange.Substring(portRange.IndexOf('-') + 1));
                }
                else if (BaseRout.ContainsOnly(portRange, "*0123456789"))
                {
                    // Each * covers one digit, e.g. "80*" gives 800 to 809 and "8**" gives 800 to
                    // 899.
                    minVal = int.Parse(portRange.Replace('*', '0'));
                    maxVal = int.Parse(portRange.Replace('*', '9'));
                }
                else if (BaseRout.ContainsOnly(portRange, "<0123456789"))
                {
                    // E.g. "<1024" gives 0 to 1023, since minVal stays 0.
                    maxVal = int.Parse(portRange.Substring(1)) - 1;
                }
                else if (BaseRout.ContainsOnly(portRange, ">0123456789"))
                {
                    // E.g. ">1024" gives 1025 to 65535.
                    minVal = int.Parse(portRange.Substring(1)) + 1;
                    maxVal = 65535;
                }
                else
                {
                    // Entries that mix symbols, such as "<80-90", are rejected and skipped.
                    System.Console.WriteLine("Invalid Port Range defined for TCP_RestrictIncomingPortRange (" + portRange + ")");
                    return null;
                }

                return new SELVARAListenerPortRange(minVal, maxVal); 
            }
            catch (Exception e)
            {
                // Parse failures, such as "abc" in the plain-number branch, are logged and the
                // entry is skipped.
                BaseRout.LogException(e, "GetSinglePortRange - ");
            }

            return null;
        }


        /// <summary>
        /// Checks to see if the incoming port is allowed
        /// </summary>
        /// <param name="port"></param>
        /// <returns>returns false if the port is not in any of the range</returns>
        public bool PortIsAllowed(int port)
        {
            // Bounds are inclusive, and the first range that contains the port ends the search.
            foreach(SELVARAListenerPortRange portRange in portRangeList)
                if (port >= portRange.Min && port <= portRange.Max)
                    return true;

            return false;
        }

        /// <summary>
        /// Returns the live list, so changes made by a caller affect PortIsAllowed.
        /// </summary>
        public List<SELVARAListenerPortRange> PortRangeList
        {
            get { return portRangeList; }
        }

        public TCP_RestrictIncomingPortAction_Enum RestrictedPortAction
        {
            get { return restrictedPortAction; }
        }
    }
}
