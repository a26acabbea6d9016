/*
 * Wraps the collection of order confirmation displays so it can be persisted as a single
 * serialized object.
 */
namespace Pos.State
{
    using System.Diagnostics.CodeAnalysis;

    using Syrator;
    using Syrator.Foundation;

    using State.Interfaces;

    public class OrderConfirmationDisplayState : IOrderConfirmationDisplayState, ISerialize
    {
        #region Constructors and Destructors

        public OrderConfirmationDisplayState()
        {
            // Starts with an empty collection so Write has an object to write before anything is
            // assigned.
            this.OrderConfirmationDisplays = new OrderConfirmationDisplays();
        }
        #endregion

        #region Public Properties

        public IOrderConfirmationDisplays OrderConfirmationDisplays { get; set; }
        #endregion

        #region Public Methods and Operators

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2236:CallBaseClassMethodsOnISerializableTypes",
            Justification = CodeReviewConsts.ManualImplementation)]
        public void Read(IReader reader)
        {
            // Read always produces a concrete OrderConfirmationDisplays and replaces whatever
            // collection was set.
            this.OrderConfirmationDisplays = reader.ReadObject<OrderConfirmationDisplays>();
        }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2236:CallBaseClassMethodsOnISerializableTypes",
            Justification = CodeReviewConsts.ManualImplementation)]
        public void Write(IWriter writer)
        {
            // The cast requires the assigned collection to implement ISerialize; any other
            // IOrderConfirmationDisplays causes an InvalidCastException here.
            writer.WriteObject((ISerialize)this.OrderConfirmationDisplays);
        }
        #endregion
    }
}
