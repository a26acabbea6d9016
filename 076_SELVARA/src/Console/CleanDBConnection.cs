/*
 * Replaces every character outside a fixed whitelist with '%' and logs one warning if anything
 * changed; null returns null.
 */
using System.Text.RegularExpressions;

namespace SELVARA.Console
{
    public class CleanDBConnection
    {
        public static string cleanString(string aString)
        {
            if (aString == null)
                return null;

            string patern = @"[^0-9A-Za-z~`!#$%^&()[\]<>{}|+;='/?*.:""\-_ \\,@]";
            string value = Regex.Replace(aString, patern, "%");

            // Any difference from the input means at least one replacement, and one warning covers
            // all of them.
            if (value != aString)
            {
                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Warning_Messages, "CleanDBConnection found invalid char");
            }

            return value;
        }
    }
}
