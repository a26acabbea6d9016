/*
 * Pairs a concrete KitchenOrder with a business date, serializable through both serialization
 * contracts.
 */
using System;
using Syrator.Foundation;
using Pos.State.Kitchen;

namespace Pos.State.Interfaces
{
    public interface IPersistedKitchenOrder : ISerialize, IXmlSerialize
    {
        DateTime BusinessDate { get; set; }
        KitchenOrder KitchenOrder { get; set; }
    }
}
