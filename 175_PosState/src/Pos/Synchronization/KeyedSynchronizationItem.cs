/*
 * Base for synchronization items that are identified by a string key; it adds that key to the base
 * item's serialized form.
 */
using Syrator.Foundation;

namespace Pos.Synchronization
{
    /// <summary>
    /// Class for an item with a Key.
    /// Used by Delete and Request.
    /// </summary>
    public abstract class KeyedSynchronizationItem : SynchronizationItem
    {
        #region Properties

        public string Key { get; set; }

        #endregion

        #region ctor

        protected KeyedSynchronizationItem(SynchronizationItemType type)
            : base(type)
        {
        }

        protected KeyedSynchronizationItem(SynchronizationItemType type, string key)
            : base(type)
        {
            this.Key = key;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Base fields are read first and the key after them, mirroring Write; the request item
        /// calls this and then appends its own flag, so the field order chains down the hierarchy.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this.Key = reader.ReadString();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteString(this.Key);
        }

        #endregion
    }
}
