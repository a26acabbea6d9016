/*
 * Gathers name-value pairs in insertion order and appends them as a query string to a fixed base
 * URL. AddParameter returns the builder, so calls can chain before a single Build.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrator.WebServices.Client
{
    /// <summary>
    /// Builds a request URL from a base URL and query parameters; names and values are URL-encoded.
    /// </summary>
    public class UrlBuilder
    {
        private readonly string _baseUrl;
        private readonly List<KeyValuePair<string, string>> _parameters = new List<KeyValuePair<string, string>>();

        public UrlBuilder(string baseUrl)
        {
            _baseUrl = baseUrl ?? throw new ArgumentNullException(nameof(baseUrl));
        }

        public UrlBuilder AddParameter(string name, object value)
        {
            // Duplicate names are kept, not replaced. Values are formatted with the invariant
            // culture, so 1.5 becomes "1.5" under any locale, and a null value ends up empty after
            // the equals sign.
            _parameters.Add(new KeyValuePair<string, string>(name, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)));
            return this;
        }

        public string Build()
        {
            if (_parameters.Count == 0)
            {
                return _baseUrl;
            }

            var query = string.Join("&", _parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? string.Empty)));
            // If the base URL already has a query, the new pairs are joined with & instead of ?;
            // for example, "a?x=1" plus y=2 gives "a?x=1&y=2".
            return _baseUrl + (_baseUrl.Contains("?") ? "&" : "?") + query;
        }
    }
}
