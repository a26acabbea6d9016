/*
 * A named group in the discount report whose Details map int keys to
 * AddOnPurchasesByDiscountItemDetail rows. It writes Name and then Details, and reads them back in
 * that order.
 */
using Syrator.Foundation;
using System;

namespace Pos.Reports
{
    public class AddOnPurchasesByDiscountDetail : ISerialize
    {
        #region Properties

        public String Name { get; set; }

        public AddOnPurchasesByDiscountItemDetails Details { get; set; }

        #endregion Properties

        #region Initializers

        public AddOnPurchasesByDiscountDetail()
        {
            // Starts with an empty dictionary so a new instance can be filled before any Read.
            // Read replaces it with the object it reads.
            Details = new AddOnPurchasesByDiscountItemDetails();
        }

        #endregion Initializers

        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            Name = reader.ReadString();
            Details = reader.ReadObject<AddOnPurchasesByDiscountItemDetails>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Name);
            writer.WriteObject(Details);
        }

        #endregion Serialization
    }
}
