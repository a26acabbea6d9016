/*
 * A named row of the discount report that holds a list of Fraction quantities. It writes Name, an
 * Int32 count of quantities and then each quantity as an object, and reads the same layout back.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using Pos.MathEntities;

namespace Pos.Reports
{
    public class AddOnPurchasesByDiscountItemDetail : ISerialize
    {
        #region Properties

        public String Name { get; set; }

        public List<Fraction> Quantities { get; set; }

        #endregion Properties

        #region Initializers

        public AddOnPurchasesByDiscountItemDetail()
        {
            Quantities = new List<Fraction>();
        }

        #endregion Initializers

        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            Name = reader.ReadString();
            int quantityCount = reader.ReadInt32();
            // Replaces the constructor's list with one sized to the count, so the quantities read
            // never mix with earlier ones. A negative count makes the List constructor throw.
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

            writer.WriteInt32(Quantities.Count);
            foreach (Fraction quantity in Quantities)
            {
                writer.WriteObject(quantity);
            }
        }

        #endregion Serialization
    }
}
