/*
 * Neutralizes markup: the text is HTML-encoded, characters outside the whitelist are deleted, the
 * text is decoded, literal script tags are stripped and the result is encoded once more.
 */
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace SELVARA.Console
{
    public class CleanXSS
    {
        /// <summary>
        /// Runs the string overload and returns its encoded output as bytes in the caller's
        /// encoding; null input returns null.
        /// </summary>
        public static byte[] cleanString(string aString, System.Text.Encoding varEncoder)
        {
            if (aString == null)
                return null;

            return varEncoder.GetBytes(cleanString(aString));
        }

        public static string cleanString(string aString)
        {
            if (aString == null)
                return null;

            //We encode the HTML to avoid the XSS
            aString = WebUtility.HtmlEncode(aString);

            //Afterwards, we clear all the unusual characters. We white-list the allowed characters instead of black-listing the disallowed ones (see the regex),
            //as black-listing would be much more difficult.

            //The encoded tags stay allowed, therefore the characters & and ; are inside the list of white-listed characters.

            string patern = @"[^0-9A-Za-z\-_.~!*'();:@&=+$,/?%#[\] {}|\x1c\x1d\x1e\x1f]";
            // Unlike CleanLog, offending characters are deleted rather than turned into '%'.
            string value = Regex.Replace(aString, patern, "");

            if (value != aString)
            {
                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Warning_Messages, "CleanXSS found invalid char");
            }

            value = WebUtility.HtmlDecode(value);

            //to ensure the no harm can be done, script tags are removed
            value = BaseRout.ReplaceString(value, "<script>", "", true);
            value = BaseRout.ReplaceString(value, "</script>", "", true);

            // Example: '<script>x</script>' survives the whitelist as entities, decodes back,
            // loses both tags and returns 'x'; other tags come back encoded, e.g. '&lt;b&gt;'.
            return WebUtility.HtmlEncode(value);
        }
    }
}
