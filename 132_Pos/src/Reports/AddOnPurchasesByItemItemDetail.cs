/*
 * A named row of the by-item report with a list of Fraction quantities. It is serialized as Name,
 * then an Int32 quantity count, then each Fraction as an object.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using Pos.MathEntities;

namespace Pos.Reports
{
    public class AddOnPurchasesByItemItemDetail : ISerialize
    {
        #region Properties

        public String Name { get; set; }

        public List<Fraction> Quantities { get; set; }

        #endregion Properties

        #region Initializers

        public AddOnPurchasesByItemItemDetail()
        {
            Quantities = new List<Fraction>();
        }

        #endregion Initializers

        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            Name = reader.ReadString();
            int quantityCount = reader.ReadInt32();
            // A fresh list sized to the count replaces the constructor's list, so a repeated Read
            // does not append. A negative count throws.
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

            // Writing 2 quantities gives 2 followed by two objects, and Read uses that count to
            // size its loop.
            writer.WriteInt32(Quantities.Count);
            foreach (Fraction quantity in Quantities)
            {
                writer.WriteObject(quantity);
            }
        }

        #endregion Serialization
    }
}
