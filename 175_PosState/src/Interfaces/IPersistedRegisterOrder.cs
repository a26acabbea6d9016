/*
 * Pairs a concrete Order with a business date, serializable through both contracts.
 */
using System;
using Syrator.Foundation;

namespace Pos.State.Interfaces
{
    public interface IPersistedRegisterOrder : ISerialize, IXmlSerialize
    {
        DateTime BusinessDate { get; set; }

        Order PersistedOrder { get; set; }
    }
}
