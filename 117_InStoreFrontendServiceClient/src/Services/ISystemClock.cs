/*
 * Abstraction of the current UTC time, so expiry checks can take a substitute clock.
 */
using System;

namespace InStoreFrontendService.Client.Services
{
    public interface ISystemClock
    {
        DateTimeOffset UtcNow { get; }
    }
}
