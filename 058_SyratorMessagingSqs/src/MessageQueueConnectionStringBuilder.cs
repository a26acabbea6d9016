using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrator.Messaging.Sqs
{
    /// <summary>
    /// Parses in a message queue connection string and exposes properties for each component.
    /// </summary>
    public class MessageQueueConnectionStringBuilder
    {
        /// <summary>
        /// Connection strings take the form "Key=Value;Key=Value"; empty segments between
        /// delimiters are dropped.
        /// </summary>
        private const char Delimiter = ';';
        private const string DelimiterAsString = ";";
        private const char NameValuePairDelimiter = '=';

        /// <summary>
        /// A hashset of all supported tokens.
        /// </summary>
        private static readonly HashSet<string> _tokens = new HashSet<string>(new[] {
            "AccessKey", "Address", "AuthenticationRegion", "Name",
            "ProxyHost", "ProxyPassword", "ProxyPort", "ProxyUsername",
            "RegionEndpoint",  "SecretKey", "ServiceUrl", "SessionToken"
        });

        /// <summary>
        /// Dictionary of lower case token -> token.
        /// </summary>
        private static readonly Dictionary<string, string> _lowerTokenToTokenDictionary = _tokens.ToDictionary(i => i.ToLower());

        /// <summary>
        /// Gets or sets the value of the AccessKey key of the connection string.
        /// </summary>
        public string AccessKey { get; set; }

        /// <summary>
        /// Gets or sets the value of the Address key of the connection string.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Gets or sets the value of the AuthenticationRegion key of the connection string.
        /// </summary>
        public string AuthenticationRegion { get; set; }

        /// <summary>
        /// Gets or sets the value of the Name key of the connection string.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value of the RegionEndpoint key of the connection string.
        /// </summary>
        public string RegionEndpoint { get; set; }

        /// <summary>
        /// Gets or sets the value of the SecretKey key of the connection string.
        /// </summary>
        public string SecretKey { get; set; }

        /// <summary>
        /// Gets or sets the value of the ProxyHost key of the connection string.
        /// </summary>
        public string ProxyHost { get; set; }

        /// <summary>
        /// Gets or sets the value of the ProxyPassword key of the connection string.
        /// </summary>
        public string ProxyPassword { get; set; }

        /// <summary>
        /// Gets or sets the value of the ProxyPort key of the connection string.
        /// </summary>
        public int? ProxyPort { get; set; }

        /// <summary>
        /// Gets or sets the value of the ProxyUsername key of the connection string.
        /// </summary>
        public string ProxyUsername { get; set; }

        /// <summary>
        /// Gets or sets the value of the ServiceUrl key of the connection string.
        /// </summary>
        public string ServiceUrl { get; set; }

        /// <summary>
        /// Gets or sets the value of the SessionToken key of the connection string.
        /// </summary>
        public string SessionToken { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageQueueConnectionStringBuilder"/> class.
        /// </summary>
        public MessageQueueConnectionStringBuilder()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageQueueConnectionStringBuilder"/> class.
        /// </summary>
        /// <param name="connectionString">The connection string to parse.</param>
        /// <exception cref="ArgumentException"><paramref name="connectionString"/> is <c>null</c> or empty.</exception>
        /// <exception cref="ArgumentException">A key-value pair in the connection string is invalid.</exception>
        public MessageQueueConnectionStringBuilder(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentException(nameof(connectionString));
            }

            // RemoveEmptyEntries lets a trailing or doubled ';' pass, so "Name=a;;" yields one
            // pair.
            var split = connectionString.Split(new[] { Delimiter }, StringSplitOptions.RemoveEmptyEntries);
            // A string made only of delimiters, such as ";;", leaves nothing to parse.
            if (split.Length == 0)
            {
                throw new ArgumentException("Unable to parse connection string.");
            }

            foreach (var item in split)
            {
                // Pairs are applied in order, so a key given twice keeps its last value.
                ProcessKeyValuePair(item, true);
            }
        }

        /// <summary>
        /// Processes the specified key-value pair.
        /// </summary>
        /// <param name="keyValuePair">The key-value pair.</param>
        /// <param name="throwOnError"><c>true</c> to throw an exception if an error occurs; otherwise <c>false</c>.</param>
        /// <returns><c>true</c> if the key-value pair was able to be processed; otherwise <c>false</c>.</returns>
        /// <exception cref="ArgumentException">The key-value pair is invalid.</exception>
        private bool ProcessKeyValuePair(string keyValuePair, bool throwOnError)
        {
            //Check for valid token=value format
            var components = keyValuePair.Split(new[] { NameValuePairDelimiter }, 2);
            if (components.Length != 2)
            {
                if (throwOnError)
                {
                    throw new ArgumentException("Invalid key-value pair: " + keyValuePair);
                }

                return false;
            }

            //Check for valid token
            var lowerTokenValue = components[0].Trim().ToLower();
            var tokenValue = default(string);
            if (!_lowerTokenToTokenDictionary.TryGetValue(lowerTokenValue, out tokenValue))
            {
                if (throwOnError)
                {
                    var tokens = string.Join(" | ", _tokens);
                    throw new ArgumentException("Unrecognized key '" + components[0] + "'. Valid values are: " + tokens);
                }

                return false;
            }

            // The value is trimmed, so spaces around it are dropped and never become part of the
            // setting.
            return SetValue(tokenValue, components[1].Trim(), throwOnError);
        }

        /// <summary>
        /// Sets the value for the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="throwOnError"><c>true</c> to throw an exception if an error occurs; otherwise <c>false</c>.</param>
        /// <returns><c>true</c> if the value was able to be set; otherwise <c>false</c>.</returns>
        /// <exception cref="NotSupportedException">The specified key is invalid.</exception>
        private bool SetValue(string key, string value, bool throwOnError)
        {
            switch (key)
            {
                case "AccessKey": AccessKey = value; break;
                case "Address": Address = value; break;
                case "AuthenticationRegion": AuthenticationRegion = value; break;
                case "Name": Name = value; break;
                case "ProxyHost": ProxyHost = value; break;
                case "ProxyPassword": ProxyPassword = value; break;
                case "ProxyPort":
                    var proxyPort = default(int);
                    // ProxyPort is the only typed key; a non-numeric value fails the whole pair
                    // instead of being stored as text.
                    if (!int.TryParse(value, out proxyPort))
                    {
                        if (throwOnError)
                        {
                            throw new ArgumentException($"ProxyPort must be an integer.");
                        }

                        return false;
                    }

                    ProxyPort = proxyPort;
                    break;
                case "ProxyUsername": ProxyUsername = value; break;
                case "RegionEndpoint": RegionEndpoint = value; break;
                case "SecretKey": SecretKey = value; break;
                case "ServiceUrl": ServiceUrl = value; break;
                case "SessionToken": SessionToken = value; break;
                // Unreachable for keys coming from the token table, which holds only names handled
                // above.
                default:
                    if (throwOnError)
                    {
                        throw new NotSupportedException("Key=" + key);
                    }

                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a string suitable for display.
        /// </summary>
        /// <returns>A string suitable for display.</returns>
        public string ToDisplayString()
        {
            return ToStringInternal(true);
        }

        /// <summary>
        /// Returns a properly formatted message queue connection string.
        /// </summary>
        /// <returns>A message queue connection string.</returns>
        public override string ToString()
        {
            return ToStringInternal(false);
        }

        /// <summary>
        /// Returns a properly formatted message queue connection string.
        /// </summary>
        /// <param name="maskSecureValues">A value determining if secure values should be masked.</param>
        /// <returns>A message queue connection string.</returns>
        private string ToStringInternal(bool maskSecureValues)
        {
            // Components are emitted in a fixed order regardless of input order, and empty or
            // whitespace values are left out.
            var components = new List<string>();

            if (!string.IsNullOrWhiteSpace(Name))
            {
                components.Add("Name=" + Name);
            }

            if (!string.IsNullOrWhiteSpace(Address))
            {
                components.Add("Address=" + Address);
            }

            if (!string.IsNullOrWhiteSpace(AccessKey))
            {
                var value = AccessKey;

                //Mask AccessKey if necessary
                if (maskSecureValues)
                {
                    value = value.Length >= 5 ? value.Substring(0, 5).PadRight(10, '*') : new string('*', 10);
                }

                components.Add("AccessKey=" + value);
            }

            if (!string.IsNullOrWhiteSpace(AuthenticationRegion))
            {
                components.Add("AuthenticationRegion=" + AuthenticationRegion);
            }

            if (!string.IsNullOrWhiteSpace(ProxyHost))
            {
                components.Add("ProxyHost=" + ProxyHost);
            }

            if (!string.IsNullOrWhiteSpace(ProxyPassword))
            {
                var value = ProxyPassword;

                //Mask ProxyPassword if necessary
                if (maskSecureValues)
                {
                    value = value.Length >= 5 ? value.Substring(0, 5).PadRight(10, '*') : new string('*', 10);
                }

                components.Add("ProxyPassword=" + value);
            }

            if (ProxyPort != null)
            {
                components.Add($"{nameof(ProxyPort)}={ProxyPort}");
            }

            if (!string.IsNullOrWhiteSpace(ProxyUsername))
            {
                components.Add("ProxyUsername=" + ProxyUsername);
            }

            if (!string.IsNullOrWhiteSpace(SecretKey))
            {
                var value = SecretKey;

                //Mask SecretKey if necessary
                if (maskSecureValues)
                {
                    value = value.Length >= 5 ? value.Substring(0, 5).PadRight(10, '*') : new string('*', 10);
                }

                components.Add("SecretKey=" + value);
            }

            if (!string.IsNullOrWhiteSpace(RegionEndpoint))
            {
                components.Add("RegionEndpoint=" + RegionEndpoint);
            }

            if (!string.IsNullOrWhiteSpace(ServiceUrl))
            {
                components.Add("ServiceUrl=" + ServiceUrl);
            }

            if (!string.IsNullOrWhiteSpace(SessionToken))
            {
                var value = SessionToken;

                //Mask SessionToken if necessary
                if (maskSecureValues)
                {
                    value = value.Length >= 5 ? value.Substring(0, 5).PadRight(10, '*') : new string('*', 10);
                }

                components.Add("SessionToken=" + value);
            }

            return string.Join(DelimiterAsString, components);
        }

        /// <summary>
        /// Attempts to parse the specified connection string.
        /// </summary>
        /// <param name="connectionString">The connection string to parse.</param>
        /// <param name="builder">The resulting <see cref="MessageQueueConnectionStringBuilder"/> instance.</param>
        /// <returns><c>true</c> if the connection string was able to be parsed; otherwise <c>false</c>.</returns>
        public static bool TryParse(string connectionString, out MessageQueueConnectionStringBuilder builder)
        {
            // builder stays null on every failure path and is set only after all pairs parse.
            builder = null;

            if (string.IsNullOrEmpty(connectionString))
            {
                return false;
            }

            var split = connectionString.Split(new[] { Delimiter }, StringSplitOptions.RemoveEmptyEntries);
            if (split.Length == 0)
            {
                return false;
            }

            var tempBuilder = new MessageQueueConnectionStringBuilder();
            foreach (var item in split)
            {
                // Any bad pair fails the whole parse rather than being skipped.
                if (!tempBuilder.ProcessKeyValuePair(item, false))
                {
                    return false;
                }
            }

            builder = tempBuilder;
            return true;
        }
    }
}
