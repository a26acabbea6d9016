using System.Text.Json.Serialization;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// CloseTableEvent
    /// </summary>
    public class CloseTableEvent : EventBase
    {
        #region Properties

        private int _tableId;

        /// <summary>
        /// Table ID
        /// </summary>
        public int TableId => _tableId;

        #endregion

        #region Constructors

        /// <summary>
        /// CloseTableEvent
        /// </summary>
        public CloseTableEvent() : base(Event.TableClosed, true) { }

        /// <summary>
        /// CloseTableEvent
        /// </summary>
        /// <param name="tableId"></param>
        public CloseTableEvent(int tableId) : this()
        {
            _tableId = tableId;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader"></param>
        protected override void Read(IReader reader)
        {
            // The base fields come first in the stream, so the base read must stay ahead of the
            // table ID to keep the binary layout aligned with Write.
            base.Read(reader);

            _tableId = reader.ReadInt32();
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // The binary format is positional, so Read must consume fields in exactly this order.
            // Adding a field means appending it here and in Read together.
            writer.WriteInt32(_tableId);
        }

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader"></param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // A missing TableId element leaves the current value in place, which is zero on a
            // freshly constructed event.
            _tableId = reader.ReadInt32(nameof(TableId), _tableId);
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(nameof(TableId), _tableId);
        }

        #endregion
    }
}
