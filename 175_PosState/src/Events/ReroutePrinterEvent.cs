using Syrator;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// This class allows you to reroute a printer
    /// </summary>
    public class ReroutePrinterEvent : EventBase
    {
        /// <summary>
        /// The binary and XML forms both carry these two ids, and the binary reader must take them
        /// in the same order the writer puts them.
        /// </summary>
        private int _printerId;
        private int _reroutePrinterId;

        /// <summary>
        /// This will return the print id
        /// </summary>
        public int PrinterId
        {
            get { return _printerId; }
        }

        /// <summary>
        /// This will return the reroute printer id
        /// </summary>
        public int ReroutePrinterId
        {
            get { return _reroutePrinterId; }
        }

        /// <summary>
        /// Reroute a printer
        /// </summary>
        public ReroutePrinterEvent() : base(Event.PrinterRerouted, true)
        {
        }

        /// <summary>
        /// Reroute a printer
        /// </summary>
        public ReroutePrinterEvent(int printerId, int reroutePrinterId) : this()
        {
            // The second constructor fills only the ids; the event kind and flag come from the
            // parameterless constructor it chains to.
            _printerId = printerId;
            _reroutePrinterId = reroutePrinterId;
        }

        #region Read/Save/Write

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            _printerId = reader.ReadInt32("PrinterId", _printerId);
            // A missing XML element leaves the current value, so an event built by the
            // parameterless constructor reads back as zero.
            _reroutePrinterId = reader.ReadInt32("ReroutePrinterId", _reroutePrinterId);
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteInt32("PrinterId", _printerId);
            writer.WriteInt32("ReroutePrinterId", _reroutePrinterId);
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Read(IReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            _printerId = reader.ReadInt32();
            // Binary fields carry no names, so this order must match Write exactly or every later
            // field shifts.
            _reroutePrinterId = reader.ReadInt32();
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Write(IWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteInt32(_printerId);
            writer.WriteInt32(_reroutePrinterId);
        }

        #endregion
    }
}
