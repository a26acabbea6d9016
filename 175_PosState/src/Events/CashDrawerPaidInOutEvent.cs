/*
 * Records a cash drawer paid-in or paid-out entry and whether to print a chit for it. The entry is
 * held as the PaidInOut base type, so each serialized form must also record which concrete subtype
 * it is. The binary form writes a one-byte tag before the object, and the XML form uses the
 * type-name maps on PaidInOut.
 */
using Syrator.Foundation;
using Pos.State.TillManagement;

namespace Pos.State.Events {
    public class CashDrawerPaidInOutEvent : EventBase {
        PaidInOut _paidInOut;

        [XmlSerializeDefault("false")]
        bool _printChit;

        public PaidInOut PaidInOut {
            get {
                return _paidInOut;
            }
        }

        public bool PrintChit {
            get {
                return _printChit;
            }
        }

        public CashDrawerPaidInOutEvent()
            : base(Event.CashDrawerPaidInOutDone, true) {
        }

        public CashDrawerPaidInOutEvent(PaidInOut paidInOut, bool printChit)
            : this() {
            _paidInOut = paidInOut;
            _printChit = printChit;
        }

        protected override void Read(IReader reader) {
            base.Read(reader);
            byte discriminator = reader.ReadByte();
            // Tag 0x00 means PaidIn and 0x01 means PaidOut, matching Write(IWriter). Any other
            // byte throws InvalidDerivedTypeException before PrintChit is read.
            if (discriminator == 0x00) {
                _paidInOut = reader.ReadObject<PaidIn>();
            } else if (discriminator == 0x01) {
                _paidInOut = reader.ReadObject<PaidOut>();
            } else {
                throw new InvalidDerivedTypeException();
            }
            _printChit = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer) {
            base.Write(writer);
            // A null entry, or any subtype other than these two, fails both is checks and throws
            // before anything for the entry is written.
            if (_paidInOut is PaidIn) {
                writer.WriteByte(0x00);
            } else if (_paidInOut is PaidOut) {
                writer.WriteByte(0x01);
            } else {
                throw new InvalidDerivedTypeException();
            }
            writer.WriteObject(_paidInOut);
            writer.WriteBoolean(_printChit);
        }

        #region XML serialization
        protected override void Read(IXmlReader reader) {
            base.Read(reader);
            _paidInOut = reader.ReadObjectTyped("PaidInOut", PaidInOut.XmlNameTypeMap, _paidInOut);
            // Passes false rather than the current value, in line with the XmlSerializeDefault
            // attribute on the field and the false given to WriteBoolean below.
            _printChit = reader.ReadBoolean("PrintChit", false);
        }

        protected override void Write(IXmlWriter writer) {
            base.Write(writer);
            writer.WriteObjectTyped("PaidInOut", PaidInOut.XmlTypeNameMap, _paidInOut);
            writer.WriteBoolean("PrintChit", _printChit, false);
        }
        #endregion
    }
}
