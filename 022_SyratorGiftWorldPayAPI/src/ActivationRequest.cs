/*
 * Adds nothing to GiftRequest, so an activation sends exactly the base card, entry and amount
 * fields.
 */
using Syrator.Payment.WorldPay;

namespace Syrator.Gift.WorldPay.API
{
    internal class ActivationRequest : GiftRequest
    {
    }
}
