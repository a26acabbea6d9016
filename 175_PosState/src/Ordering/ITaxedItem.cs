/*
 * Taxed item that accumulates tax amounts by tax id, inclusive or not, and supports equality with
 * other taxed items.
 */
using System;

namespace Pos.State.Ordering
{
    public interface ITaxedItem : IEquatable<ITaxedItem>
    {
        void AddCompoundExclusiveTaxAmount(int taxId, decimal amount, bool isInclusive);
        void AddTaxAmount(int taxId, decimal amount, bool isInclusive);
        decimal GetTotalCompoundTaxAmount();
        decimal TaxableAmount { get; }

        int GetId();
    }
}
