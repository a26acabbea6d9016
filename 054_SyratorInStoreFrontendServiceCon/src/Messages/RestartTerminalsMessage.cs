/*
 * Lists target terminal ids, starting empty, plus three independent booleans that all default to
 * false.
 */
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.Messages
{
    public class RestartTerminalsMessage
    {
        public List<int> TerminalIds { get; set; } = new List<int>();

        public bool ClearLocalCache { get; set; }

        public bool Reboot { get; set; }

        public bool ShouldBackupSDF { get; set; }
    }
}
