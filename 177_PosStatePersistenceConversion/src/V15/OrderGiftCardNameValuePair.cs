/*
 * One old-format gift card name-value pair, read and written as a Name element followed by a Value
 * element.
 */
using Syrator.Foundation;

namespace Pos.State.Persistence.Conversion.V15
{
    internal class OrderGiftCardNameValuePair : IXmlSerialize
    {
        internal string Name
        {
            get;
            set;
        }

        internal string Value
        {
            get;
            set;
        }

        /// <summary>
        /// Each read passes the property's current value as its second argument; for a new pair,
        /// both properties start as null.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            Name = reader.ReadString("Name", Name);
            Value = reader.ReadString("Value", Value);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteString("Name", Name);
            writer.WriteString("Value", Value);
        }
    }
}
