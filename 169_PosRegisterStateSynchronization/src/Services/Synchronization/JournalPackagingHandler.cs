/*
 * Splits journal rows, in order, into packages keyed 0, 1, 2 and so on, so that each package stays
 * below PackagingConstants.MaxPackageSizeInBytes. A row's size is estimated as two bytes per
 * character of its Data. A null or empty list gives an empty dictionary, and a row too large on
 * its own still gets a package to itself.
 */
using Pos.Register.StateSynchronization.Services.Interfaces.Synchronization;
using Syrator.InStoreFrontendService.Contracts.Journal;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using Pos.Register.StateSynchronization.Constants;

namespace Pos.Register.StateSynchronization.Services.Synchronization
{
    public class JournalPackagingHandler : IJournalPackagingHandler
    {
        private readonly ILogger<IJournalPackagingHandler> _logger;

        public JournalPackagingHandler(ILogger<IJournalPackagingHandler> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Auto-creates a list in dictionary value if the key is not present.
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
            var response = new Dictionary<int, List<JournalRow>>();
            if (journalEntries == null || journalEntries.Count == 0)
            {
                return response;
            }
            var packageNumber = 0;
            var byteCount = 0;
            foreach (var j in journalEntries)
            {
                byteCount += j.Data.Length * sizeof(char);
                if (byteCount < PackagingConstants.MaxPackageSizeInBytes)
                {
                    CreatePackageDictionaryKey(response, packageNumber);
                    response[packageNumber].Add(j);
                    continue;
                }
                // Example with a limit of 100 and rows of 40, 40 and 40 bytes: the third row
                // brings the count to 120, so package 0 keeps the first two and package 1 starts
                // with the third, its count reset to 40.
                _logger.LogInformation($"Created package number {packageNumber + 1} when bytes reached {byteCount}");
                CreatePackageDictionaryKey(response, packageNumber);
                byteCount = 0;
                // The current package is empty only when the row that crossed the limit is its
                // first; that row then goes in alone and the next row starts a fresh package with
                // a zero count.
                if (response[packageNumber].Count == 0)
                {
                    response[packageNumber].Add(j);
                    packageNumber++;
                }
                else
                {
                    packageNumber++;
                    CreatePackageDictionaryKey(response, packageNumber);
                    response[packageNumber].Add(j);
                    byteCount += j.Data.Length * sizeof(char);
                }
            }
            return response;
        }
    }
}
