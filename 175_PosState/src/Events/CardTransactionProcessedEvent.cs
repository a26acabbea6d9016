/*
 * Records the outcome of a card transaction: whether it succeeded, the merchant account type, the
 * terminal's transaction number and whether it was credit. The value constructor or Read sets the
 * four values, read-only properties expose them, and the binary and XML overrides write them after
 * the base fields. The binary form is compact, packing the account type into a single byte and the
 * transaction number into an Int16.
 */
using Syrator.Credit;
using Syrator.Foundation;

namespace Pos.State.Events {
    public class CardTransactionProcessedEvent : EventBase {
        bool _isCredit;
        MerchantAccountType _merchantAccountType;
        bool _succeeded;
        short _terminalTransactionNumber;

        public bool IsCredit {
            get {
                return _isCredit;
            }
        }

        public MerchantAccountType MerchantAccountType {
            get {
                return _merchantAccountType;
            }
        }

        public bool Succeeded {
            get {
                return _succeeded;
            }
        }

        public short TerminalTransactionNumber {
            get {
                return _terminalTransactionNumber;
            }
        }

        public CardTransactionProcessedEvent()
            : base(Event.CardTransactionProcessed, true) {
        }

        /// <summary>
        /// The parameter order differs from the serialized order, which is IsCredit,
        /// MerchantAccountType, Succeeded, then TerminalTransactionNumber.
        /// </summary>
        public CardTransactionProcessedEvent(bool succeeded, MerchantAccountType merchantAccountType, short terminalTransactionNumber, bool isCredit)
            : this() {
            _succeeded = succeeded;
            _merchantAccountType = merchantAccountType;
            _terminalTransactionNumber = terminalTransactionNumber;
            _isCredit = isCredit;
        }

        protected override void Read(IReader reader) {
            base.Read(reader);
            _isCredit = reader.ReadBoolean();
            // Only one byte is stored for the account type, so an enum value outside 0 to 255
            // would not survive the round trip.
            _merchantAccountType = (MerchantAccountType)reader.ReadByte();
            _succeeded = reader.ReadBoolean();
            _terminalTransactionNumber = reader.ReadInt16();
        }

        protected override void Write(IWriter writer) {
            base.Write(writer);
            writer.WriteBoolean(_isCredit);
            writer.WriteByte((byte)_merchantAccountType);
            writer.WriteBoolean(_succeeded);
            writer.WriteInt16(_terminalTransactionNumber);
        }

        #region XML serialization
        protected override void Read(IXmlReader reader) {
            base.Read(reader);
            // The element name is spelled ISCredit here and in Write(IXmlWriter); both sides must
            // keep the same spelling for the value to map back into this field.
            _isCredit = reader.ReadBoolean("ISCredit", _isCredit);
            _merchantAccountType = reader.ReadEnum<MerchantAccountType>("MerchantAccountType", _merchantAccountType);
            _succeeded = reader.ReadBoolean("Succeeded", _succeeded);
            _terminalTransactionNumber = reader.ReadInt16("TerminalTransactionNumber", _terminalTransactionNumber);
        }

        protected override void Write(IXmlWriter writer) {
            base.Write(writer);
            writer.WriteBoolean("ISCredit", _isCredit);
            writer.WriteEnum<MerchantAccountType>("MerchantAccountType", _merchantAccountType);
            writer.WriteBoolean("Succeeded", _succeeded);
            writer.WriteInt16("TerminalTransactionNumber", _terminalTransactionNumber);
        }
        #endregion
    }
}
