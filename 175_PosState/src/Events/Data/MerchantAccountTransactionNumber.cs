/*
 * Pairs a merchant account type with a 16-bit transaction number and serializes both in binary and
 * in XML.
 */
using Syrator.Credit;
using Syrator.Foundation;

namespace Pos.State.Events.Data
{
    public class MerchantAccountTransactionNumber : ISerialize, IXmlSerialize
    {        
        private MerchantAccountType _merchantAccountType;
        private short _transactionNumber;

        public MerchantAccountType MerchantAccountType => _merchantAccountType;
        public short TransactionNumber => _transactionNumber;
                
        public MerchantAccountTransactionNumber() { }
        public MerchantAccountTransactionNumber(MerchantAccountType merchantAccountType, short transactionNumber)
        {
            _merchantAccountType = merchantAccountType;
            _transactionNumber = transactionNumber;
        }
                
        void ISerialize.Read(IReader reader)
        {
            // In binary the enum travels as a single byte, so only values that fit in a byte
            // round-trip. Read and Write must keep the type-then-number order.
            _merchantAccountType = (MerchantAccountType)reader.ReadByte();
            _transactionNumber = reader.ReadInt16();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteByte((byte)_merchantAccountType);
            writer.WriteInt16(_transactionNumber);
        }
        
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // XML stores the enum through ReadEnum/WriteEnum under its own element rather than as
            // a byte, and passes the current value as the fallback.
            _merchantAccountType = reader.ReadEnum("MerchantAccountType", _merchantAccountType);
            _transactionNumber = reader.ReadInt16("TransactionNumber", _transactionNumber);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteEnum("MerchantAccountType", _merchantAccountType);
            writer.WriteInt16("TransactionNumber", _transactionNumber);
        }
    }

}
