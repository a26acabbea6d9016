/*
 * Records that a checkout was undone for a till, identified by its till number and the terminal id
 * for that till, in both binary and XML form. Both values are read-only once built, set either by
 * the constructor or by Read.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
    public class UndoCheckoutEvent : EventBase
    {
        private int _terminalIdForTill;
        private int _tillNumber;
        
        public int TerminalIdForTill
        {
            get { return _terminalIdForTill; }
        }

        public int TillNumber
        {
            get { return _tillNumber; }
        }

        public UndoCheckoutEvent() : base(Event.CheckoutUndone, true)
        {
            /* Do Nothing */
        }

        /// <summary>
        /// Takes the till number first even though TerminalIdForTill is declared first, and both
        /// serialization formats also put TillNumber first. Since both parameters are int, swapping
        /// the arguments here would not be caught by type checks.
        /// </summary>
        public UndoCheckoutEvent(int tillNumber, int terminalIdForTill) : this()
        {
            _tillNumber = tillNumber;
            _terminalIdForTill = terminalIdForTill;
        }

        #region Read

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _tillNumber = reader.ReadInt32();
            _terminalIdForTill = reader.ReadInt32();
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _tillNumber = reader.ReadInt32("TillNumber", _tillNumber);
            _terminalIdForTill = reader.ReadInt32("TerminalIdForTill", _terminalIdForTill);
        }

        #endregion //Read

        #region Write

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(_tillNumber);
            writer.WriteInt32(_terminalIdForTill);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32("TillNumber", _tillNumber);
            writer.WriteInt32("TerminalIdForTill", _terminalIdForTill);
        }

        #endregion //Write
    }
}
