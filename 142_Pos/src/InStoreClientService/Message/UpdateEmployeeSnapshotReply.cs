using Pos.InStoreClientService.Data;
using System;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// The employee snapshot after the update: employees, jobs, permissions and security levels,
    /// along with the time they were last modified.
    /// </summary>
    public class UpdateEmployeeSnapshotReply
    {
        public Employees Employees { get; set; }
        public Jobs Jobs { get; set; }
        public DateTime LastModified { get; set; }
        public Permissions Permissions { get; set; }
        public SecurityLevels SecurityLevels { get; set; }
    }
}
