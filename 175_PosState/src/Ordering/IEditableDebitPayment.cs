/*
 * Debit subset of the card setters: authorization code, card-present flag, expiry and masked
 * number, on top of the common payment setters.
 */
using System.ComponentModel;

namespace Pos.State.Ordering
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IEditableDebitPayment : IEditablePayment
    {
        void SetAuthorizationCode(string authorizationCode);
        void SetCardPresent(bool cardPresent);
        void SetExpirationDate(string expirationDate);
        void SetMaskedCardNumber(string maskedCardNumber);
    }
}
