// Stand-in for the DiskQueue package (not served): a persistent queue kept as one file per item
// in a folder. A session's enqueues and dequeues take effect on Flush; disposing a session without
// Flush leaves the queue as it was.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace DiskQueue
{
    public interface IPersistentQueue : IDisposable
    {
        IPersistentQueueSession OpenSession();
    }

    public interface IPersistentQueueSession : IDisposable
    {
        void Enqueue(byte[] data);

        /// <summary>Returns the oldest item, or null when the queue is empty.</summary>
        byte[] Dequeue();

        void Flush();
    }

    public class PersistentQueue : IPersistentQueue
    {
        private static long _sequence = DateTime.UtcNow.Ticks;
        private readonly object _lock = new object();

        public PersistentQueue(string storagePath)
        {
            Path = storagePath;
            Directory.CreateDirectory(storagePath);
        }

        public string Path { get; }

        public IPersistentQueueSession OpenSession() => new Session(this);

        /// <summary>
        /// Disposing does nothing in this stub, and the constructor takes no lock on the folder.
        /// DiskQueue's own queue holds its storage path for itself until it is disposed, so a
        /// second queue opened on the same path there is refused.
        /// </summary>
        public void Dispose()
        {
        }

        private sealed class Session : IPersistentQueueSession
        {
            private readonly PersistentQueue _queue;
            private readonly List<byte[]> _enqueued = new List<byte[]>();
            private readonly HashSet<string> _taken = new HashSet<string>();

            public Session(PersistentQueue queue)
            {
                _queue = queue;
            }

            public void Enqueue(byte[] data) => _enqueued.Add(data);

            public byte[] Dequeue()
            {
                lock (_queue._lock)
                {
                    var next = Directory.GetFiles(_queue.Path, "*.item").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault(f => !_taken.Contains(f));
                    if (next == null)
                    {
                        return null;
                    }

                    _taken.Add(next);
                    return File.ReadAllBytes(next);
                }
            }

            public void Flush()
            {
                lock (_queue._lock)
                {
                    foreach (var data in _enqueued)
                    {
                        var name = System.IO.Path.Combine(_queue.Path, Interlocked.Increment(ref _sequence).ToString("D20") + ".item");
                        File.WriteAllBytes(name + ".tmp", data);
                        File.Move(name + ".tmp", name);
                    }

                    foreach (var file in _taken)
                    {
                        File.Delete(file);
                    }

                    _enqueued.Clear();
                    _taken.Clear();
                }
            }

            public void Dispose()
            {
                _enqueued.Clear();
                _taken.Clear();
            }
        }
    }
}
