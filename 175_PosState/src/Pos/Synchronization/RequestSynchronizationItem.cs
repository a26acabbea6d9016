using Syrator.Foundation;

namespace Pos.Synchronization
{
    /// <summary>
    /// A Request from the client to the server to send it an Add, an Update OR a Delete for the key specified
    /// </summary>
    public class RequestSynchronizationItem : KeyedSynchronizationItem
    {
        #region Properties

        /// <summary>
        /// If true, the client wants an Add operation. If false, they want an Update operation.
        /// </summary>
        public bool Add { get; set; }

        #endregion

        #region ctor

        public RequestSynchronizationItem()
            : base(SynchronizationItemType.Request)
        {
        }

        /// <summary>
        /// The add flag picks whether the server should reply with an Add or an Update for this
        /// key.
        /// </summary>
        public RequestSynchronizationItem(string key, bool add)
            : base(SynchronizationItemType.Request, key)
        {
            this.Add = add;
        }

        #endregion

        #region Methods

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The flag follows the key written by the base class, matching Write.
            this.Add = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(this.Add);
        }

        #endregion
    }
}
