/*
 * Holds the serializable collection of order confirmation displays as one state object.
 */
using Syrator.Foundation;

namespace Pos.State.Interfaces
{
    public interface IOrderConfirmationDisplayState : ISerialize
    {
        IOrderConfirmationDisplays OrderConfirmationDisplays { get; set; }
    }
}
