using System.Text.Json.Serialization;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// EditCheckoutEvent
    /// </summary>
    public class EditCheckoutEvent : EventBase
    {
        #region Properties

        private decimal _declaredCash;

        /// <summary>
        /// Cash amount declared by the employee
        /// </summary>
        public decimal DeclaredCash => _declaredCash;

        private int _tillNumber;

        /// <summary>
        /// The till the checkout is run on
        /// </summary>
        public int TillNumber => _tillNumber;

        #endregion

        #region Constructors

        /// <summary>
        /// EditCheckoutEvent
        /// </summary>
        public EditCheckoutEvent() : base(Event.CheckoutEdited, true) { }

        /// <summary>
        /// EditCheckoutEvent
        /// </summary>
        /// <param name="declaredCash"></param>
        /// <param name="tillNumber"></param>
        public EditCheckoutEvent(decimal declaredCash, int tillNumber) : this()
        {
            // DeclaredCash is a decimal, so the amount round-trips without floating-point rounding
            // in both binary and XML.
            _declaredCash = declaredCash;
            _tillNumber = tillNumber;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader"></param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // DeclaredCash is read before TillNumber, matching Write. Swapping them would misread
            // stored events.
            _declaredCash = reader.ReadDecimal();
            _tillNumber = reader.ReadInt32();
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteDecimal(_declaredCash);
            writer.WriteInt32(_tillNumber);
        }

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader"></param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            _declaredCash = reader.ReadDecimal(nameof(DeclaredCash), _declaredCash);
            // A missing TillNumber element leaves the current value, which is zero on a fresh
            // event.
            _tillNumber = reader.ReadInt32(nameof(TillNumber), _tillNumber);
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteDecimal(nameof(DeclaredCash), _declaredCash);
            writer.WriteInt32(nameof(TillNumber), _tillNumber);
        }

        #endregion
    }
}
