/*
 * Identifies an account-based payment by a numeric id and an account number, stored after the base
 * class's data. The binary pair writes the id and then the number. The XML pair uses AccountId and
 * AccountNumber elements, and keeps the current values when those elements are absent.
 */
using Syrator.Foundation;

namespace Pos.State.Data
{
   public class ApplyHouseAccountPaymentInfo : ApplyPaymentInfo
    {
        #region Data Members

        int _accountId;
        string _accountNumber;

        #endregion

        #region Public Properties

        public int AccountId => _accountId;
        public string AccountNumber => _accountNumber;

        #endregion

        #region Construction

        /// <summary>
        /// Sets Type to HouseAccount. AccountId stays 0 and AccountNumber null until a Read or the
        /// other constructor fills them.
        /// </summary>
        public ApplyHouseAccountPaymentInfo()
            : base(ApplyPaymentInfoType.HouseAccount) { }

        public ApplyHouseAccountPaymentInfo(int accountId, string accountNumber)
            : this()
        {
            _accountId = accountId;
            _accountNumber = accountNumber;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// The id comes before the number here and in Write(IWriter). Both use the plain string
        /// calls, not the null-aware ones.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _accountId = reader.ReadInt32();
            _accountNumber = reader.ReadString();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(_accountId);
            writer.WriteString(_accountNumber);
        }

        #region Xml

        /// <summary>
        /// The current field values are passed as fallbacks, so a missing element leaves that field
        /// unchanged.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            _accountId = reader.ReadInt32("AccountId", _accountId);
            _accountNumber = reader.ReadString("AccountNumber", _accountNumber);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32("AccountId", _accountId);
            writer.WriteString("AccountNumber", _accountNumber);
        }

        #endregion

        #endregion
    }
}
