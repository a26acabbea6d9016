/*
 * Pairs a snapshot request carrying an optional modified-since timestamp with a reply holding
 * employees, jobs, permissions, security levels and a last-modified time. Neither class here
 * declares Read or Write, so their values are set only through constructors and property setters.
 */
using Pos.InStoreClientService.Data;
using System;

namespace Pos.InStoreClientService.Message
{
    public class GetEmployeeSnapshotRequest : RequestBase
    {
        public GetEmployeeSnapshotRequest()
        {
        }

        [Newtonsoft.Json.JsonConstructor]
        public GetEmployeeSnapshotRequest(DateTime? ifModifiedSince)
        {
            this.IfModifiedSince = ifModifiedSince;
        }

        public DateTime? IfModifiedSince { get; set; }
    }

    public class GetEmployeeSnapshotReply
    {
        public Employees Employees { get; set; }
        public Jobs Jobs { get; set; }
        /// <summary>
        /// LastModified is non-nullable, so a reply built with the parameterless constructor holds
        /// DateTime.MinValue.
        /// </summary>
        public DateTime LastModified { get; set; }
        public Permissions Permissions { get; set; }
        public SecurityLevels SecurityLevels { get; set; }

        public GetEmployeeSnapshotReply() { }

        [Newtonsoft.Json.JsonConstructor]
        public GetEmployeeSnapshotReply(Employees employees, Jobs jobs, DateTime lastModified, Permissions permissions, SecurityLevels securityLevels)
        {
            this.Employees = employees;
            this.Jobs = jobs;
            this.LastModified = lastModified;
            this.Permissions = permissions;
            this.SecurityLevels = securityLevels;
        }
    }
}
