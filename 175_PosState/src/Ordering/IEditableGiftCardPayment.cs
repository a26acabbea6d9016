/*
 * Gift card setters for additional name-value data, authorization, CVV, security code, expiry,
 * process time and reference number; unlike its siblings it carries no EditorBrowsable attribute.
 */
using Syrator;

namespace Pos.State.Ordering
{
    public interface IEditableGiftCardPayment : IEditablePayment
    {
        void SetAdditionalData(NameValuePairs additionalData);
        void SetAuthorizationCode(string authorizationCode);
        void SetCvv(string cvv);
        void SetExpirationDate(string expirationDate);
        void SetProcessTime(int processTime);
        void SetReferenceNumber(string referenceNumber);
        void SetSecurityCode(string securityCode);
    }
}
