// Stand-in for the In-Store Frontend Service (ISFS, 117/119), the journal it keeps for the state
// synchronization (169): it keeps the journal rows (054's JournalRow) a terminal puts to
// journals/journals and, as those for SQL Server, to journals/journalsToSql, each under the
// request's groupId, and answers journals/highestSequence and journals/highestSequenceForSql (the
// highest sequence of the rows it keeps for the group on the businessDate, or on any date for
// 0001-01-01; 0 for none) and journals/fullEvents (the group's rows) from them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace Stubs.InStoreFrontendService
{
    public partial class InStoreFrontendServiceStandIn
    {
        /// <summary>The journal rows put to journals/journals, in order, with the group they were put for.</summary>
        public ConcurrentQueue<KeyValuePair<Guid, JObject>> Journal { get; } = new ConcurrentQueue<KeyValuePair<Guid, JObject>>();

        /// <summary>The journal rows put to journals/journalsToSql (for SQL Server), in order, with their group.</summary>
        public ConcurrentQueue<KeyValuePair<Guid, JObject>> SqlServerJournal { get; } = new ConcurrentQueue<KeyValuePair<Guid, JObject>>();

        private int? HandleJournals(HttpListenerRequest request, string resource, string body, ref object data)
        {
            var path = resource;
            if (!path.StartsWith("journals/", StringComparison.Ordinal) || !Guid.TryParse(request.QueryString["groupId"], out var groupId))
            {
                return null;
            }

            var journal = path == "journals/highestSequenceForSql" || path == "journals/journalsToSql" ? SqlServerJournal : Journal;
            if (request.HttpMethod == "PUT" && (path == "journals/journals" || path == "journals/journalsToSql"))
            {
                foreach (JObject row in (JArray)JObject.Parse(body)["JournalRows"])
                    journal.Enqueue(new KeyValuePair<Guid, JObject>(groupId, row));
                return 200;
            }

            if (request.HttpMethod != "GET")
            {
                return null;
            }

            var rows = journal.Where(r => r.Key == groupId).Select(r => r.Value).ToList();
            if (path == "journals/fullEvents")
            {
                data = rows;
                return 200;
            }

            if (path == "journals/highestSequence" || path == "journals/highestSequenceForSql")
            {
                var businessDate = DateTime.ParseExact(request.QueryString["businessDate"], "yyyy-MM-dd", CultureInfo.InvariantCulture);
                data = rows.Where(r => businessDate == DateTime.MinValue || ((DateTime)r["BusinessDate"]).Date == businessDate)
                    .Select(r => (int)r["Sequence"]).DefaultIfEmpty(0).Max();
                return 200;
            }

            return null;
        }
    }
}
