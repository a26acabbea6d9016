/*
 * Serializes all printing through one static queue and a chain of tasks. AddJob stores the job
 * with an increasing id under the lock and appends one more PrintQueuedJobs run to the chain, so
 * runs never overlap. Each run takes a per-printer grouping of the queue, prints each printer's
 * jobs in order, and stops at that printer's first failure. At the end the run removes every
 * completed or expired entry, so failed jobs wait for the run started by the next AddJob.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Pos.Register.Printing;
using Pos.Windows;
using Pos.Windows.Ordering.Printing;

namespace Pos.Register.Service
{
    /// <summary>
    /// The register's print queue. Jobs print one after another, in the order they were added, on
    /// their printers; a job that fails stays queued, holding back the later jobs of its printer,
    /// and is tried again when the next job is added, until it expires.
    /// </summary>
    public static class PrintingService
    {
        private static readonly object _lock = new object();
        private static readonly PrintQueue _queue = new PrintQueue();
        private static int _lastId;
        private static Task _printing = Task.CompletedTask;

        public static void AddJob(PrintJob job, DateTime expirationDate)
        {
            lock (_lock)
            {
                _queue.Add(new PrintQueueEntry { Id = ++_lastId, Job = job, ExpirationDate = expirationDate });
                // ContinueWith starts the next run whether the previous one succeeded or threw.
                // Each added job therefore causes exactly one full pass over the queue, after all
                // earlier passes.
                _printing = _printing.ContinueWith(i => PrintQueuedJobs());
            }
        }

        private static void PrintQueuedJobs()
        {
            var loggerFactory = PosWindowsClient.Instance.LoggerFactory;
            var logger = loggerFactory.CreateLogger(typeof(PrintingService));
            try
            {
                Dictionary<int, PrintQueueEntries> entriesByPrinter;
                lock (_lock)
                {
                    // Only the grouping is taken under the lock. The entries themselves are
                    // updated outside it, which AddJob never touches because it only adds new
                    // entries.
                    entriesByPrinter = _queue.GetByPrinter();
                }

                foreach (var entries in entriesByPrinter.Values)
                {
                    foreach (var entry in entries)
                    {
                        // An expired job is marked completed without printing, so it is dropped in
                        // the finally block and no longer blocks its printer.
                        if (entry.ExpirationDate < DateTime.Now)
                        {
                            logger.LogWarning("Print job {Id} for printer {PrinterId} expired after {Attempts} attempts", entry.Id, entry.Job.PrinterId, entry.Attempts);
                            entry.Completed = true;
                            continue;
                        }

                        entry.Attempts++;
                        if (!PrintHelper.ConnectAndPrint(entry.Job, loggerFactory))
                        {
                            // After a failed print, the rest of this printer's jobs wait so they
                            // cannot print ahead of it. Other printers still get their turn.
                            break;
                        }

                        entry.Completed = true;
                    }
                }
            }
            catch (Exception e)
            {
                logger.LogError(e, "Failed printing the queued print jobs");
            }
            finally
            {
                lock (_lock)
                {
                    // This runs in finally so that jobs already printed are removed even when a
                    // later step throws; otherwise they would print again on the next run.
                    _queue.RemoveCompleted();
                }
            }
        }
    }
}
