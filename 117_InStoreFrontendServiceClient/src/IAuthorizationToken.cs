/*
 * Contract for a bearer token with its expiry time and an expiry check.
 */
using System;

namespace InStoreFrontendService.Client
{
    public interface IAuthorizationToken
    {
        DateTimeOffset ExpirationTime { get; }

        bool IsExpired { get; }

        string Value { get; }
    }
}
