/*
 * Holds pending InComm transaction cancellations keyed by transaction id and retries them until
 * each is settled. Queuing starts a timer on first use, adds the request unless its id is already
 * pending, and runs a pass at once; after that the timer runs a pass every five seconds. A lock
 * plus a flag keep passes from overlapping, and a call that finds a pass running returns
 * immediately. An entry leaves the queue when the client reports Success or when the reply carries
 * response code "69".
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Pos.Utilities;

namespace Pos.PrepaidItems.InComm
{
    internal class InCommTransactionCancellationQueue
    {
        #region Private Variables

        private readonly InCommServiceClient _client;
        private readonly object _lockObject = new object();

        /// <summary>
        /// A concurrent map, so queue calls can add entries while a pass on the timer thread
        /// removes them. Keying by transaction id keeps at most one pending entry per transaction.
        /// </summary>
        private readonly ConcurrentDictionary<string, TransactionCancellation> _cancellations =
            new ConcurrentDictionary<string, TransactionCancellation>();

        /// <summary>
        /// Set and cleared only inside the lock. It is also read outside the lock as an early exit.
        /// </summary>
        private bool _processingCancellations;
        /// <summary>
        /// Lazy, so no timer exists until the first cancellation is queued; the first tick comes
        /// after 5 seconds and later ticks every 5 seconds.
        /// </summary>
        private readonly Lazy<Timer> _timer;

        #endregion Private Variables

        #region Constructors

        public InCommTransactionCancellationQueue(InCommServiceClient client)
        {
            _client = Guard.ArgumentNotNull(client, "client");

            _timer = new Lazy<Timer>(() => new Timer(OnTimerTick, null, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5)));
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// A duplicate transaction id is ignored and starts no pass. A new entry starts a pass on
        /// the calling thread, which makes the client calls for every pending entry before this
        /// method returns.
        /// </summary>
        public void QueueCancellation(InCommRequest.RequestParameters parameters)
        {
            CheckTimer();

            var t = new TransactionCancellation(parameters);
            if (_cancellations.TryAdd(parameters.TransactionId, t))
            {
                ProcessCancellations();
            }
        }

        /// <summary>
        /// One pending cancellation. Created records local time at construction and sets the order
        /// of each retry pass, oldest first.
        /// </summary>
        internal class TransactionCancellation
        {
            #region Private Variables

            private readonly DateTime _created = DateTime.Now;
            private readonly InCommRequest.RequestParameters _parameters;

            #endregion Private Variables

            #region Public Properties

            public DateTime Created
            {
                get { return _created; }
            }

            public InCommRequest.RequestParameters Parameters
            {
                get { return _parameters; }
            }

            public string TransactionId
            {
                get { return Parameters.TransactionId; }
            }

            #endregion Public Properties

            #region Constructors

            internal TransactionCancellation(InCommRequest.RequestParameters parameters)
            {
                _parameters = parameters;
            }

            #endregion Constructors
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Reading Lazy.Value creates and starts the timer on the first call; later calls get the
        /// same instance.
        /// </summary>
        private void CheckTimer()
        {
            // Start the timer if it's not already started.
            var t = _timer.Value;
        }

        private void OnTimerTick(object state)
        {
            ProcessCancellations();
        }

        private void ProcessCancellations()
        {
            // Checked first without the lock, so a tick or a queue call during a running pass
            // returns at once instead of waiting. Checked again inside the lock, because another
            // thread may have finished or started a pass in between.
            if (_processingCancellations)
            {
                return;
            }

            lock (_lockObject)
            {
                if (_processingCancellations)
                {
                    return;
                }

                _processingCancellations = true;
                try
                {
                    // Works on a copy of the values, so entries added or removed during the pass
                    // do not affect the loop; entries added meanwhile wait for the next tick.
                    var cancellations = _cancellations.Values.ToArray();
                    ProcessCancellations(cancellations);
                }
                finally
                {
                    _processingCancellations = false;
                }
            }
        }

        private void ProcessCancellations(TransactionCancellation[] cancellations)
        {
            foreach (var t in cancellations.OrderBy(i => i.Created))
            {
                // An exception from the client ends the pass and propagates out of
                // ProcessCancellations; the finally block still clears the flag so later passes
                // can run.
                var result = _client.CancelTransaction(t.Parameters);
                if (result.ResultCode == PrepaidItemProcessorResultCode.Success)
                {
                    // Remove the cancellation from the list
                    TransactionCancellation cancel;
                    _cancellations.TryRemove(t.TransactionId, out cancel);
                }
                else
                {
                    // A failed result with no ResponseCode, or with any code other than "69",
                    // keeps the entry for the next pass.
                    var packager = new InCommPackager(result.ResultData);
                    if (packager.HasField(InCommField.ResponseCode))
                    {
                        string responseCode = packager.Unpack<string>(InCommField.ResponseCode);
                        if (responseCode == "69")
                        {
                            TransactionCancellation cancel;
                            _cancellations.TryRemove(t.TransactionId, out cancel);
                        }
                    }
                }
            }
        }

        #endregion Private Methods
    }
}
