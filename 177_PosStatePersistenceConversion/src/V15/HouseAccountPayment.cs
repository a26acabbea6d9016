/*
 * Old-format house account payment that adds one AccountNumber element, read and written after the
 * base Payment fields.
 */
using Syrator;
using Syrator.Foundation;

namespace Pos.State.Persistence.Conversion.V15
{
    [SerializeIgnore]
    internal class HouseAccountPayment : Payment
    {
        /// <summary>
        /// The property name is spelled differently from the AccountNumber element it returns;
        /// callers use it as it stands.
        /// </summary>
        internal string AcountNumber
        {
            get { return _accountNumber; }
        }
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            _accountNumber = reader.ReadString("AccountNumber", _accountNumber);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteString("AccountNumber", _accountNumber);
        }

        private string _accountNumber;
    }
}
