/*
 * Carries one batch of employee-related changes as a Records bundle of employees, jobs,
 * permissions and security levels, with a timestamp and a millisecond lag count. The four Records
 * lists start empty, so a kind with no changes yields an empty list rather than null.
 */
namespace Syrator.InStoreFrontendService.Contracts.EmployeeData
{
    using System;

    public class EmployeeChanges
    {
        public long MillisBehindLatest { get; set; }

        public Records Records { get; set; }

        public DateTimeOffset Timestamp { get; set; }
    }

    public class Records
    {
        public System.Collections.Generic.List<Employee> Employees { get; set; } = new System.Collections.Generic.List<Employee>();

        public System.Collections.Generic.List<Job> Jobs { get; set; } = new System.Collections.Generic.List<Job>();

        public System.Collections.Generic.List<Permission> Permissions { get; set; } = new System.Collections.Generic.List<Permission>();

        public System.Collections.Generic.List<SecurityLevel> SecurityLevels { get; set; } = new System.Collections.Generic.List<SecurityLevel>();
    }
}
