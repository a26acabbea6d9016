/*
 * A Notify synchronization item that carries optional criteria bytes and a list of key and
 * timestamp pairs, serialized after the base item's fields.
 */
using Syrator.Foundation;

namespace Pos.Synchronization
{
    public class NotifySynchronizationItem : SynchronizationItem
    {
        #region Properties

        /// <summary>
        /// Criteria may be null; Read and Write use the Null byte-array variants to match.
        /// </summary>
        [SerializeNull]
        public byte[] Criteria { get; set; }
        
        public KeyTimestampPairs KeyTimestampPairs { get; set; }

        #endregion

        #region ctor

        public NotifySynchronizationItem()
            : base(SynchronizationItemType.Notify)
        {
        }

        public NotifySynchronizationItem(byte[] criteria, KeyTimestampPairs keyTimestampPairs)
            : base(SynchronizationItemType.Notify)
        {
            this.Criteria = criteria;
            this.KeyTimestampPairs = keyTimestampPairs;
        }

        #endregion

        #region Methods

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            this.Criteria = reader.ReadByteArrayNull();
            // The pairs list reads itself through its own ISerialize implementation, which reads a
            // count and then each pair, so it must come after the criteria exactly as Write places
            // it.
            this.KeyTimestampPairs = reader.ReadObject<KeyTimestampPairs>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteByteArrayNull(this.Criteria);
            writer.WriteObject(this.KeyTimestampPairs);
        }

        #endregion
    }
}
