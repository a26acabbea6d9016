/*
 * A named group in the promotion report whose Details map int keys to
 * AddOnPurchasesByPromotionItemDetail rows. Name and then Details are written, and they are read
 * back in that order.
 */
using Syrator.Foundation;
using System;

namespace Pos.Reports
{
    public class AddOnPurchasesByPromotionDetail : ISerialize
    {
        #region Properties

        public String Name { get; set; }

        public AddOnPurchasesByPromotionItemDetails Details { get; set; }

        #endregion Properties

        #region Initializers

        public AddOnPurchasesByPromotionDetail()
        {
            // Gives a new instance an empty map to fill, and Read replaces it with the
            // deserialized one.
            Details = new AddOnPurchasesByPromotionItemDetails();
        }

        #endregion Initializers

        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            Name = reader.ReadString();
            Details = reader.ReadObject<AddOnPurchasesByPromotionItemDetails>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Name);
            writer.WriteObject(Details);
        }

        #endregion Serialization
    }
}
