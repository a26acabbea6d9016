/*
 * Full set of employee, job, permission and security level data with a last-modified time; unlike
 * the Records lists, these sequences stay null until assigned.
 */
using System;
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.EmployeeData
{
    public class EmployeeSnapshot
    {
        public IEnumerable<Employee> Employees { get; set; }

        public IEnumerable<Job> Jobs { get; set; }

        public DateTime LastModified { get; set; }

        public IEnumerable<Permission> Permissions { get; set; }

        public IEnumerable<SecurityLevel> SecurityLevels { get; set; }
    }
}
