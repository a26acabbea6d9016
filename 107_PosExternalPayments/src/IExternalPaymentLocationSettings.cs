/*
 * Narrow view of location settings handed to provider constructors by ExternalPaymentHelper.
 */
using Pos.State.Ordering;

namespace Pos.ExternalPayments
{
    public interface IExternalPaymentLocationSettings
    {
        Discounts Discounts { get; }
        ExternalPaymentOptions ExternalPaymentOptions { get; }
        ItemGroups ItemGroups { get; }
        Items Items { get; }
    }
}
