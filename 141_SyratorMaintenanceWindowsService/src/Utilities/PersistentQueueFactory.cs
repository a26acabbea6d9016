using DiskQueue;

namespace Syrator.Maintenance.WindowsService.Utilities
{
    /// <summary>
    /// The persistent queue factory.
    /// </summary>
    public class PersistentQueueFactory : IPersistentQueueFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PersistentQueueFactory"/> class.
        /// </summary>
        /// <param name="storagePath">The storage path.</param>
        public PersistentQueueFactory(string storagePath)
        {
            StoragePath = storagePath;
        }

        /// <summary>
        /// Gets the path at which disk queue files will be created.
        /// </summary>
        public string StoragePath { get; }

        /// <summary>
        /// Creates a queue persistent object.
        /// </summary>
        /// <returns>The <see cref="IPersistentQueue"/>.</returns>
        public IPersistentQueue Create()
        {
            // Each call constructs a new queue on the same path; the caller must dispose it before
            // another instance is opened on that path.
            return new PersistentQueue(StoragePath);
        }
    }
}
