/*
 * Reads from a SQL Server Compact file. Each call opens a new context through the factory for the
 * given file name, runs one query and disposes the context. Errors are logged and rethrown.
 */
using Syrator.SDFMaintenanceUtility.Common.Models;
using Syrator.SDFMaintenanceUtility.Core.Data;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrator.SDFMaintenanceUtility.Core.Services
{
    public class JournalService : IJournalService
    {
        public JournalService(IDbContextFactory dbContextFactory, ILogger<JournalService> log)
        {
            _dbContextFactory = dbContextFactory ?? throw new ArgumentNullException(nameof(dbContextFactory));
            _log = log ?? throw new ArgumentNullException(nameof(log));
        }

        private readonly ILogger _log;
        private readonly IDbContextFactory _dbContextFactory;

        public List<JournalEntry> GetJournal(string databaseName)
        {
            try
            {
                //Open the database and grab the journal.
                using (var context = _dbContextFactory.CreateRegisterContext(databaseName))
                {
                    // ToList runs the query before the using block disposes the context; returning
                    // the deferred query would fail once the context is disposed.
                    return context.Journal.ToList();
                }
            }
            catch (Exception ex)
            {
                _log.LogError("Error reading from sdf", ex);
                throw;
            }
        }

        public Guid GetLocationId(string databaseName)
        {
            // First throws InvalidOperationException when DatabaseInfo has no rows, and that is
            // logged and rethrown; with several rows, the one returned is whichever the database
            // yields first.
            try
            {
                //Open the database and grab the locationId.
                using (var context = _dbContextFactory.CreateRegisterContext(databaseName))
                    return context.DatabaseInfo.First().LocationId;
            }
            catch (Exception ex)
            {
                _log.LogError("Error reading from sdf", ex);
                throw;
            }
        }
    }
}
