/*
 * Real UTC clock usable under both clock interfaces, with a shared Default instance.
 */
using System;

namespace InStoreFrontendService.Client.Services
{
    public class SystemClock : ISystemClock, Syrator.InStoreDataMesh.TerminalComponents.ISystemClock
    {
        public static SystemClock Default { get; } = new SystemClock();
        public DateTimeOffset UtcNow => DateTimeOffset.UtcNow;
    }
}
