/*
 * Holds one queued HTTP request, used both as the insert input and as the row Dapper maps from the
 * Queue table. Its defaults describe a new item: due now, three retries, a 15-second timeout.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Syrator.Integration.Queue
{
    public class QueueItem
    {
        public int Id { get; set; }
        public DateTime CreatedDateTimeUtc { get; set; } = DateTime.UtcNow;
        public DateTime? ProcessedTimeDateUtc { get; set; }
        public DateTime? ProcessDateTimeUtc { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// These are nullable because the columns allow NULL; a NULL here keeps the row out of
        /// GetItemsToProcess.
        /// </summary>
        public int? MaxRetries { get; set; } = 3;
        public int? NumberOfAttempts { get; set; } = 0;
        public bool ExpectContinue { get; set; } = true;
        public int TimeoutInSeconds { get; set; } = 15;

        public bool IsProcessed { get; set; }
        public string Url { get; set; }
        public string HttpVerb { get; set; }
        public string Payload { get; set; }
        public int DelayInMinutesAfterFailure { get; set; }
        public string HeadersJson { get; set; }
        public Dictionary<string, string> HeadersItems
        {
            // Each read deserializes HeadersJson into a new dictionary, so changes to the returned
            // dictionary are lost unless it is assigned back. A null or empty HeadersJson gives an
            // empty dictionary.
            get => !string.IsNullOrEmpty(HeadersJson) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(HeadersJson) : new Dictionary<string, string>();
            set => HeadersJson = JsonConvert.SerializeObject(value);
        }
        public string Type { get; set; }
    }
}
