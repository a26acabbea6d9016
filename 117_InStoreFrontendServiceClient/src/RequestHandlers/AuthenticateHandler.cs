/*
 * Posts an HMAC-signed authenticate request for the location and returns the token string from the
 * envelope's data. Execute wraps the base flow: on a 401 the base records the server's Date in
 * _serverTime. If that time is at least two hours ahead of local time, the same instance retries,
 * this time signing with the server time.
 */
using System;
using System.Linq;
using InStoreFrontendService.Client.Services;
using RestSharp;

namespace InStoreFrontendService.Client.RequestHandlers
{
    public class AuthenticateHandler : RequestHandler<AuthenticateRequest, string>
    {
        private readonly IHmacRequestSigner _hmacRequestSigner;
        private readonly byte[] _key;
        private int _attempts;
        private readonly int _maxAttempts = 2;
        private readonly int _maxHourThreshold = 2;

        public AuthenticateHandler(IHmacRequestSigner hmacRequestSigner, byte[] key, RequestHandlerArgs<AuthenticateRequest> args)
            : base(args, Method.POST)
        {
            if (key == null || key.Length is 0)
            {
                throw new ArgumentException($"{nameof(key)} is not specified");
            }

            _key = key;
            _hmacRequestSigner = hmacRequestSigner ?? throw new ArgumentNullException(nameof(hmacRequestSigner));
        }

        /// <summary>
        /// Runs last in CreateRestRequest, so the signature covers the finished request.
        /// _serverTime is null on the first attempt.
        /// </summary>
        protected override void AddAuthorizationHeader(IRestRequest request)
        {
            _hmacRequestSigner.Sign(RestClient, request, _key, _serverTime);
        }

        protected override string GetResource()
        {
            return GetLocationResource("authenticate");
        }

        protected override string GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            return ResponseEnvelope.Data.ToObject<string>();
        }

        public override string Execute()
        {
            try
            {
                return base.Execute();
            }
            catch (Exception ex)
            {
                // A 401 arrives with the message "Unauthorized". With _maxAttempts at 2, at most
                // two retries follow the first call. Example: local 08:00 and server 11:00 give 3
                // hours, so it retries; a 1 hour gap rethrows.
                if (ex.Message.ToLower().Contains("unauthorized") && _attempts < _maxAttempts)
                {
                    var tmNow = DateTimeOffset.Now;
                    if (_serverTime.HasValue)
                    {
                        var hours = (_serverTime.Value - tmNow).TotalHours;
                        if (hours >= _maxHourThreshold)
                        {
                            _attempts++;
                            return Execute();
                        }
                    }
                }

                throw ex;
            }
        }
    }
}
