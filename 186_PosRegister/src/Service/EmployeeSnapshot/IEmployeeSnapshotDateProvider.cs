/*
 * Get returns a nullable DateTimeOffset, while Set takes a plain DateTime last-updated value.
 */
using System;

namespace Pos.Register.Service.EmployeeSnapshot
{
    public interface IEmployeeSnapshotDateProvider
    {
        DateTimeOffset? Get();

        void Set(DateTime lastUpdated);
    }
}
