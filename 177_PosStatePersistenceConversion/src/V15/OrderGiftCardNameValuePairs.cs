/*
 * List of old gift card name-value pairs that reads and writes its items as repeated NameValuePair
 * elements, with Name marked as the key.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.State.Persistence.Conversion.V15
{
    [XmlSerializeKey("Name")]
    internal class OrderGiftCardNameValuePairs : List<OrderGiftCardNameValuePair>, IXmlSerialize
    {
      
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Items are read directly into this list, with no special read options.
            reader.ReadObjectListItems<OrderGiftCardNameValuePair>("NameValuePair", this, XmlReadListOptions.None);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems<OrderGiftCardNameValuePair>("NameValuePair", this);
        }
    }
}
