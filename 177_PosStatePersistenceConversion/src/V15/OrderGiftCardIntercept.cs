/*
 * Intercepts reads of the current OrderGiftCard type for version 14 data. It reads the old layout
 * instead and copies each old name-value pair into a new NameValuePairs. It then returns a new
 * OrderGiftCard built from the old entry's fields through readObject.
 */
using Syrator;
using Syrator.Foundation;
using Syrator.Foundation.Serialization.Xml;
using Syrator.Collections.Generic;

namespace Pos.State.Persistence.Conversion.V15
{
    internal class OrderGiftCardIntercept : StateSerializationIntercept
    {
        internal OrderGiftCardIntercept() : base(typeof(Pos.State.Ordering.OrderGiftCard), 14.0m, XmlSerializationInterceptTypes.BeforeRead)
        {
        }

        protected internal override bool OnBeforeRead(IXmlReader reader, out object readObject)
        {
            OrderGiftCard oldFormatItem = reader.ReadObject<OrderGiftCard>();

            OrderGiftCardNameValuePairs nameValuePairsOld = oldFormatItem.AdditionalData;

            NameValuePairs additionalData = new NameValuePairs();
            // A null or empty old list still yields an empty, non-null collection for the new
            // entry.
            if (!CollectionHelper.IsNullOrEmpty(nameValuePairsOld))
            {
                foreach (OrderGiftCardNameValuePair nameValuePairOld in nameValuePairsOld)
                {
                    // Each pair's Name and Value are copied as they are, in list order.
                    NameValuePair nameValuePair = new NameValuePair(nameValuePairOld.Name, nameValuePairOld.Value);
                    additionalData.Add(nameValuePair);
                }
            }

            readObject = new Pos.State.Ordering.OrderGiftCard(oldFormatItem.Id, oldFormatItem.OrderId, oldFormatItem.ItemId, oldFormatItem.Price, oldFormatItem.Description, oldFormatItem.Person, oldFormatItem.OrderTime, oldFormatItem.DayPartId, oldFormatItem.RevenueCenterId, oldFormatItem.Card, oldFormatItem.Cvv, oldFormatItem.SecurityCode, oldFormatItem.AuthCode, oldFormatItem.RefNo, oldFormatItem.Promotions, additionalData);

            return true;
        }
    }
}
