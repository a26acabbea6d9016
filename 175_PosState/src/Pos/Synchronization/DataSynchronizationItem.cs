/*
 * Adds a raw byte payload to a synchronization item and serializes it after the base item's
 * fields. Read and Write each call the base first, so the payload always follows whatever the base
 * writes, and both sides must keep that order or the stream misaligns.
 */
using Syrator.Foundation;

namespace Pos.Synchronization
{
    /// <summary>
    /// Base class for synchronization items that carry a data payload.
    /// </summary>
    public abstract class DataSynchronizationItem : SynchronizationItem
    {
        #region Properties

        public byte[] Data { get; set; }

        #endregion

        #region ctor

        public DataSynchronizationItem(SynchronizationItemType type)
            : base(type)
        {
        }

        public DataSynchronizationItem(SynchronizationItemType type, byte[] data)
            : base(type)
        {
            this.Data = data;
        }

        #endregion

        #region Methods

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Pairs with WriteByteArray below, not with the Null variants that other payload types
            // here use for their byte arrays.
            this.Data = reader.ReadByteArray();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteByteArray(this.Data);
        }

        #endregion
    }
}
