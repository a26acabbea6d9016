/*
 * A serializable list of displays whose Clone returns the concrete OrderConfirmationDisplays type.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.State.Interfaces
{
    public interface IOrderConfirmationDisplays : IList<IOrderConfirmationDisplay>, ISerialize
    {
        OrderConfirmationDisplays Clone();
    }
}
