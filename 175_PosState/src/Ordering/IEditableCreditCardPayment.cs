/*
 * Setter contract that lets code fill in card details on a payment: authorization, expiry, masked
 * number, token, process data and time, and record and reference numbers. It extends the common
 * editable payment setters, and EditorBrowsableState.Never hides it from IntelliSense.
 */
using System.ComponentModel;

namespace Pos.State.Ordering
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IEditableCreditCardPayment : IEditablePayment
    {
        void SetAcquirerReferenceData(string acquirerReferenceData);
        void SetAuthorizationCode(string authorizationCode);
        void SetCardPresent(bool cardPresent);
        void SetExpirationDate(string expirationDate);
        void SetMaskedCardNumber(string maskedCardNumber);
        void SetProcessData(string processData);
        void SetProcessTime(int processTime);
        void SetRecordNumber(string recordNumber);
        void SetReferenceNumber(string referenceNumber);
        void SetCardToken(string token);
    }
}
