using System;
using Pos.Clients;
using Pos.DegradedMode;

namespace Pos.Windows
{
    /// <summary>
    /// The terminal's client as the services see it: its role, its settings and its link to the
    /// service host.
    /// </summary>
    public interface IPosWindowsClient
    {
        event EventHandler<PosEventArgs> EventProcessed;

        ClientInterface ClientInterface { get; }

        object ConnectionLock { get; }

        DegradedModeStatus DegradedModeStatus { get; set; }

        bool EndOfDayRunning { get; set; }

        bool IsBackupPrimary { get; }

        bool IsMaster { get; set; }

        PosClientSettings Settings { get; }

        SystemInformation SystemInformation { get; }

        short TerminalNumber { get; }

        TerminalType TerminalType { get; }

        byte[] Token { get; set; }

        void DemoteToSecondary();

        void PromoteToBackupPrimary();
    }
}
