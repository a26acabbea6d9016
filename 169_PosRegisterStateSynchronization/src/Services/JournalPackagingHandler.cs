/*
 * Splits an ordered list of journal rows into packages keyed from zero. Each package keeps its
 * running size, counted as twice each row's Data length, under 125000. Rows keep their input
 * order, and a row too large to fit by itself still gets a package of its own.
 */
using System.Collections.Generic;
using Syrator.InStoreFrontendService.Contracts.Journal;
using Microsoft.Extensions.Logging;
using Pos.Register.StateSynchronization.Interfaces;

namespace Pos.Register.StateSynchronization.Services
{
    public class JournalPackagingHandler : IJournalPackagingHandler
    {
        private readonly ILogger<IJournalPackagingHandler> _logger;

        public JournalPackagingHandler(ILogger<IJournalPackagingHandler> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Adds an empty list only when the key is absent, so the caller can then index
        /// packages[key] safely.
        /// </summary>
        private void CreatePackageDictionaryKey(IDictionary<int, List<JournalRow>> packages, int key)
        {
            if (!packages.ContainsKey(key))
            {
                packages.Add(key, new List<JournalRow>());
            }
        }

        public IDictionary<int, List<JournalRow>> GetPackagedJournalEntries(List<JournalRow> journalEntries)
        {
            var packages = new Dictionary<int, List<JournalRow>>();

            // Null or empty input gives an empty dictionary, not null.
            if (journalEntries == null || journalEntries.Count == 0)
            {
                return packages;
            }

            int packageCounter = default(int);
            int accruedBytes = 0;

            foreach (var item in journalEntries)
            {
                accruedBytes += item.Data.Length * 2;

                if (accruedBytes < 125000)
                {
                    CreatePackageDictionaryKey(packages, packageCounter);

                    packages[packageCounter].Add(item);
                }
                else
                {
                    _logger.LogInformation(string.Format("Created package number {0} when bytes reached {1}", packageCounter + 1, accruedBytes));

                    CreatePackageDictionaryKey(packages, packageCounter);

                    accruedBytes = 0;

                    // A row that crosses the limit while the current package is still empty goes
                    // into that package by itself, and the tally stays at zero. For example, a
                    // first row of Data length 70000 counts as 140000, fills package 0 alone, and
                    // the next row starts package 1.
                    if (packages[packageCounter].Count == 0)
                    {
                        packages[packageCounter].Add(item);

                        packageCounter++;

                        continue;
                    }

                    // Otherwise the row opens the next package, and the tally restarts at that
                    // row's size. With rows of length 30000 the tally goes 60000, then 120000 in
                    // package 0; at 180000 the third row moves to package 1, which starts at
                    // 60000.
                    packageCounter++;

                    CreatePackageDictionaryKey(packages, packageCounter);

                    packages[packageCounter].Add(item);

                    accruedBytes += item.Data.Length * 2;
                }
            }

            return packages;
        }

    }
}
