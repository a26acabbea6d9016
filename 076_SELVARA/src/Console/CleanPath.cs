/*
 * Replaces characters outside a whitelist suited to file paths (slashes, colon, dot, wildcards and
 * similar) with '%', logging a warning when any replacement happens; null stays null.
 */
using System.Text.RegularExpressions;
using System;

namespace SELVARA.Console
{
    public class CleanPath
    {
        public static string cleanString(string aString)
        {
            if (aString == null)
                return null;

            string patern = @"[^0-9A-Za-z><?*\\/.\-_ :""!@~[\]$=;&]";
            string value  = Regex.Replace(aString, patern, "%");

            if (value != aString)
            {
                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Warning_Messages, "CleanPath found invalid char");
            }

            return value;
        }
    }
}
