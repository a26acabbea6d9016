/*
 * A named row of the promotion report that carries a list of Fraction quantities. The stream holds
 * Name, an Int32 count and then that many Fraction objects.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using Pos.MathEntities;

namespace Pos.Reports
{
    public class AddOnPurchasesByPromotionItemDetail : ISerialize
    {
        #region Properties

        public String Name { get; set; }

        public List<Fraction> Quantities { get; set; }

        #endregion Properties

        #region Initializers

        public AddOnPurchasesByPromotionItemDetail()
        {
            Quantities = new List<Fraction>();
        }

        #endregion Initializers

        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            Name = reader.ReadString();
            int quantityCount = reader.ReadInt32();
            // Builds a new list sized to the count instead of appending to the constructor's list.
            // A negative count makes the List constructor throw.
            Quantities = new List<Fraction>(quantityCount);
            for (int i = 0; i < quantityCount; i++)
            {
                Fraction quantity = reader.ReadObject<Fraction>();
                Quantities.Add(quantity);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Name);

            // The count comes first, so Read can size the list and stop after the last quantity.
            writer.WriteInt32(Quantities.Count);
            foreach (Fraction quantity in Quantities)
            {
                writer.WriteObject(quantity);
            }
        }

        #endregion Serialization
    }
}
