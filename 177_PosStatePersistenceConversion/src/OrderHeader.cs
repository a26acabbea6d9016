/*
 * Reads only the Version element from an order's XML root, so the read version can be set before
 * the full order is read; a missing element leaves it at 0.
 */
using Syrator.Foundation;

namespace Pos.State.Persistence.Conversion
{
    [SerializeIgnore]
    internal class OrderHeader : IXmlSerialize
    {
        private decimal _version;

        internal decimal Version
        {
            get
            {
                return _version;
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            _version = reader.ReadDecimal("Version", _version);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteDecimal("Version", _version);
        }
    }
}
