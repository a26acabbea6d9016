/*
 * A named group in the by-item report whose Details map int keys to AddOnPurchasesByItemItemDetail
 * rows. Name is written before Details, and both are read back in the same order.
 */
using Syrator.Foundation;
using System;

namespace Pos.Reports
{
    public class AddOnPurchasesByItemDetail : ISerialize
    {
        #region Properties

        public String Name { get; set; }

        public AddOnPurchasesByItemItemDetails Details { get; set; }

        #endregion Properties

        #region Initializers

        public AddOnPurchasesByItemDetail()
        {
            // A new instance starts with an empty map, and Read overwrites it with the one from
            // the stream.
            Details = new AddOnPurchasesByItemItemDetails();
        }

        #endregion Initializers

        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            Name = reader.ReadString();
            Details = reader.ReadObject<AddOnPurchasesByItemItemDetails>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Name);
            writer.WriteObject(Details);
        }

        #endregion Serialization
    }
}
