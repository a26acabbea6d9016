/*
 * Wraps a raw JWT string, rejecting anything without three dot-separated segments. It reads the
 * expiry once, at construction, and checks it against the injected clock on every read of
 * IsExpired.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using InStoreFrontendService.Client.Services;

namespace InStoreFrontendService.Client
{
    public class AuthorizationToken : IAuthorizationToken
    {
        private readonly ISystemClock _systemClock;

        public DateTimeOffset ExpirationTime { get; }

        /// <summary>
        /// Recomputed on each read, so a token whose expiry equals the current instant is not yet
        /// expired.
        /// </summary>
        public bool IsExpired => ExpirationTime < _systemClock.UtcNow;

        public string Value { get; }

        public AuthorizationToken(ISystemClock systemClock, string tokenValue)
        {
            _systemClock = systemClock ?? throw new ArgumentNullException(nameof(systemClock));

            if (tokenValue == null)
            {
                throw new ArgumentNullException(nameof(tokenValue));
            }

            // A JWT has header, payload and signature segments, so "a.b" splits into 2 parts and
            // is rejected before the parser sees it.
            if (tokenValue.Split('.').Length is not 3)
            {
                throw new ArgumentException("Argument tokenValue is not a valid JWT.");
            }

            Value = tokenValue;
            var securityToken = new JwtSecurityToken(Value);
            ExpirationTime = new DateTimeOffset(securityToken.ValidTo);
        }
    }
}
