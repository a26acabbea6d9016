// Stand-in for the TokenEx tokenization service (an outside server): a vault that answers the
// JSON posts of Syrator.Tokenization.TokenEx at .../Tokenize, .../Detokenize and .../Delete.
// Tokenizing keeps the card's last four digits behind a random prefix; a request without the
// vault's id and API key headers is refused.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace Stubs.CardHosts
{
    public class TokenExHost : LoopbackHttpHost
    {
        private readonly string _tokenExId;
        private readonly string _apiKey;
        private readonly Random _random = new Random();
        private HttpListenerRequest _request;

        public TokenExHost(string tokenExId, string apiKey)
        {
            _tokenExId = tokenExId;
            _apiKey = apiKey;
        }

        public Dictionary<string, string> Vault { get; } = new Dictionary<string, string>();

        protected override string HandleRequest(HttpListenerRequest request, string body, out string contentType)
        {
            _request = request;
            return base.HandleRequest(request, body, out contentType);
        }

        protected override string Handle(string path, string body, out string contentType)
        {
            contentType = "application/json";
            if (_request.Headers["tx-tokenex-id"] != _tokenExId || _request.Headers["tx-apikey"] != _apiKey)
                return Reply(false, "3000 : Invalid API key");

            var request = JObject.Parse(body);
            switch (path.Split('/').Last())
            {
                case "Tokenize":
                {
                    var data = (string)request["data"];
                    var token = Vault.FirstOrDefault(i => i.Value == data).Key;
                    if (token == null)
                    {
                        // Every token here has the same shape, random digits ending in the data's
                        // last four, whatever token scheme the caller asks for. TokenEx itself
                        // forms a token by the token scheme the request names.
                        token = string.Concat(Enumerable.Range(0, Math.Max(data.Length - 4, 0)).Select(i => (char)('0' + _random.Next(10)))) + data.Substring(Math.Max(data.Length - 4, 0));
                        Vault[token] = data;
                    }
                    return Reply(true, null, ("token", token));
                }
                case "Detokenize":
                    return Vault.TryGetValue((string)request["token"], out var value)
                        ? Reply(true, null, ("value", value))
                        : Reply(false, "3001 : Token not found");
                case "Delete":
                    return Vault.Remove((string)request["token"]) ? Reply(true, null) : Reply(false, "3001 : Token not found");
                default:
                    return Reply(false, "4000 : Not supported");
            }
        }

        private static string Reply(bool success, string error, params (string Name, string Value)[] values)
        {
            var reply = new JObject { ["success"] = success, ["referenceNumber"] = Guid.NewGuid().ToString("N"), ["error"] = error ?? string.Empty };
            foreach (var (name, value) in values)
                reply[name] = value;
            return reply.ToString();
        }
    }
}
