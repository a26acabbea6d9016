using System;
using Syrator.SDFMaintenanceUtility.Core.Models;
using Syrator.SDFMaintenanceUtility.Common.Models;
using Microsoft.EntityFrameworkCore;

namespace Syrator.SDFMaintenanceUtility.Core.Data
{
    /// <summary>
    /// Database interface. Use this for mocking the DbContext.
    /// </summary>
    public interface IRegisterContext : IDisposable
    {
        /// <summary>
        /// Both sets are exposed through the interface so tests can substitute them.
        /// </summary>
        DbSet<DatabaseInfo> DatabaseInfo { get; set; }
        DbSet<JournalEntry> Journal { get; set; }
    }
}
