/*
 * A list of pairs that serializes to the name=value&name=value layout, the same one ResponseBase
 * splits on '&'.
 */
namespace Syrator.Payment.WorldPay
{
    using System.Collections.Generic;
    using System.Text;

    public class NameValuePairs : List<NameValuePair> 
    {
        public void Add(string name, string value)
        {
            NameValuePair pair = new NameValuePair(name, value);
            Add(pair);
        }

        /// <summary>
        /// The flag suppresses '&amp;' only before the first pair, so (A,1),(B,2) gives
        /// "A=1&amp;B=2". Values are not URL-encoded, a null value prints as empty, and an empty
        /// list gives "".
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            bool seperator = true;
            foreach (var pair in this)
            {
                if (!seperator)
                {
                    builder.Append("&");
                }

                seperator = false;
                builder.Append(string.Format("{0}={1}", pair.Name, pair.Value));
            }

            return builder.ToString();
        }
    }
}
