using Syrator.Core;

namespace Syrator
{
    /// <summary>
    /// One named text value, such as an entry of a payment's additional data.
    /// </summary>
    public class NameValuePair : INameValuePair
    {
        public NameValuePair()
        {
        }

        public NameValuePair(string name, string value)
        {
            Name  = name;
            Value = value;
        }

        public string Name { get; set; }

        public string Value { get; set; }

        public override string ToString()
        {
            return Name + "=" + Value;
        }
    }
}
