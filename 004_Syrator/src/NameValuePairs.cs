using System.Collections.Generic;
using System.Linq;

namespace Syrator
{
    /// <summary>
    /// Ordered list of pairs looked up by name; the first pair of a name is the one found.
    /// </summary>
    public class NameValuePairs : List<NameValuePair>
    {
        public NameValuePairs()
        {
        }

        public NameValuePairs(IEnumerable<NameValuePair> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Null gives null, so the caller keeps the distinction between absent and empty.
        /// </summary>
        public static NameValuePairs FromDictionary(IDictionary<string, string> source)
        {
            if (source == null)
                return null;

            return new NameValuePairs(source.Select(i => new NameValuePair(i.Key, i.Value)));
        }

        public void Add(string name, string value)
        {
            Add(new NameValuePair(name, value));
        }

        public bool ContainsKey(string name)
        {
            return Find(name) != null;
        }

        /// <summary>
        /// Returns null when no pair has the name.
        /// </summary>
        public string GetValue(string name)
        {
            var pair = Find(name);
            return pair == null ? null : pair.Value;
        }

        /// <summary>
        /// Replaces the value of the pair with the name, or adds a pair when there is none.
        /// </summary>
        public void SetValue(string name, string value)
        {
            var pair = Find(name);
            if (pair == null)
                Add(name, value);
            else
                pair.Value = value;
        }

        public bool TryGetValue(string name, out string value)
        {
            var pair = Find(name);
            value = pair == null ? null : pair.Value;
            return pair != null;
        }

        private NameValuePair Find(string name)
        {
            return this.FirstOrDefault(i => i != null && i.Name == name);
        }
    }
}
