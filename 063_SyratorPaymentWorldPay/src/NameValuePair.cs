/*
 * One name=value field of the form-encoded messages, either built from its two parts or split from
 * text.
 */
namespace Syrator.Payment.WorldPay
{
    public class NameValuePair
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public NameValuePair(string data)
        {
            Parse(data);
        }

        public NameValuePair(string name, string value)
        {
            Name =  name;
            Value = value;
        }

        /// <summary>
        /// Splits at the first '=', so "A=b=c" gives Name "A" and Value "b=c". Text of two
        /// characters or fewer, or text with no '=', leaves both properties null. The constructor
        /// ignores the bool result.
        /// </summary>
        private bool Parse(string data)
        {
            var index = data.IndexOf("=");
            if (data.Length > 2 && index != -1)
            {
                Name = data.Substring(0, index);
                Value = data.Substring(index + 1);
                return true;
            }

            return false;
        }

        public override string ToString()
        {
            return string.Format("{0}={1}", Name, Value);
        }
    }
}
