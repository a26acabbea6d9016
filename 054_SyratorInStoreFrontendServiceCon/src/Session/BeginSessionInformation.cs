/*
 * Groups environment settings, server time and type, a terminal id and upgrade info into one
 * object.
 */
namespace Syrator.InStoreFrontendService.Contracts.Session
{
    using System;

    public class BeginSessionInformation
    {
        public EnvironmentInformation EnvironmentInfo { get; set; }

        public DateTimeOffset ServerTime { get; set; }

        public ServerType ServerType { get; set; }

        public int TerminalId { get; set; }

        public UpgradeInfo UpgradeInfo { get; set; }
    }
}
