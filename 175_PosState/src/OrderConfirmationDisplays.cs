/*
 * Keeps the order confirmation displays as a list. Write stores a count followed by each display,
 * Read loads them back as OrderConfirmationDisplay objects, and Clone copies each element.
 */
namespace Pos.State
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using Syrator;
    using Syrator.Foundation;

    using State.Interfaces;

    public class OrderConfirmationDisplays : List<IOrderConfirmationDisplay>, IOrderConfirmationDisplays, ISerialize
    {
        #region Constructors and Destructors

        public OrderConfirmationDisplays()
        {
        }

        public OrderConfirmationDisplays(int capacity)
            : base(capacity)
        {
        }
        #endregion

        #region Public Methods and Operators

        #region Serialization and Deserialization

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2236:CallBaseClassMethodsOnISerializableTypes",
            Justification = CodeReviewConsts.ManualImplementation)]
        public void Read(IReader reader)
        {
            // The stored count is put into Capacity and used as the loop bound. Adding that many
            // items never grows Capacity past it, so exactly that many displays are read; a stored
            // 3 reads three objects.
            this.Capacity = reader.ReadInt32();
            for (var i = 0; i < this.Capacity; i++)
            {
                this.Add(reader.ReadObject<OrderConfirmationDisplay>());
            }
        }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2236:CallBaseClassMethodsOnISerializableTypes",
            Justification = CodeReviewConsts.ManualImplementation)]
        public void Write(IWriter writer)
        {
            // The count comes first so Read knows how many objects follow; each element must
            // implement ISerialize for the cast to succeed.
            writer.WriteInt32(this.Count);
            foreach (var orderConfirmationDisplay in this)
            {
                writer.WriteObject((ISerialize)orderConfirmationDisplay);
            }
        }

        /// <summary>
        /// Each display is cloned through its own Clone, so the copy shares no display objects with
        /// this list.
        /// </summary>
        public OrderConfirmationDisplays Clone()
        {
            var clonedOrderConfirmationDisplays = new OrderConfirmationDisplays();

            if (this.Count > 0)
            {
                foreach (var orderConfirmationDisplay in this)
                {
                    clonedOrderConfirmationDisplays.Add(orderConfirmationDisplay.Clone());
                }
            }

            return clonedOrderConfirmationDisplays;
        }
        #endregion
        #endregion
    }
}
