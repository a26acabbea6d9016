/*
 * Entity Framework Core context over one SQL Server Compact file with DatabaseInfo and Journal
 * tables; the constructor only stores the file name.
 */
using Microsoft.EntityFrameworkCore;
using Syrator.SDFMaintenanceUtility.Core.Models;
using Syrator.SDFMaintenanceUtility.Common.Models;

namespace Syrator.SDFMaintenanceUtility.Core.Data
{
    public class RegisterContext : DbContext, IRegisterContext
    {
        public DbSet<DatabaseInfo> DatabaseInfo { get; set; }
        public DbSet<JournalEntry> Journal { get; set; }

        public RegisterContext(string databaseName)
        {
            _databaseName = databaseName;
        }

        private readonly string _databaseName;

        private static string GetConnectionString(string databaseName)
        {
            return $@"Data Source={databaseName}; Password=""YOUR_DATABASE_PASSWORD""; Encrypt Database=TRUE; Flush Interval=1";
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // EF Core calls this on first use, so a bad file name surfaces at the first query, not
            // at construction.
            optionsBuilder.UseSqlCe(GetConnectionString(_databaseName));
        }
    }
}
