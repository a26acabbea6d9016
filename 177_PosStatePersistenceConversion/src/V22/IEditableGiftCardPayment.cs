using Syrator;
using Syrator.Credit;
using Syrator.Foundation;
using Pos.Security;
using Pos.State.Ordering;

namespace Pos.State.Persistence.Conversion.V22
{
    /// <summary>
    /// Adds extra methods to modify the payment in place.
    /// </summary>
    public interface IEditableGiftCardPayment : IEditablePayment
    {
        /// <summary>
        /// Adds an authorization code.
        /// </summary>
        void SetAuthorizationCode(string authorizationCode);

        /// <summary>
        /// Sets the processTime.
        /// </summary>
        void SetProcessTime(int processTime);

        /// <summary>
        /// Adds a reference number.
        /// </summary>
        void SetReferenceNumber(string referenceNumber);

        /// <summary>
        /// Sets the cvv.
        /// </summary>
        void SetCvv(string cvv);

        /// <summary>
        /// Sets the expiration date.
        /// </summary>
        void SetExpirationDate(string expirationDate);

        /// <summary>
        /// Sets the security code.
        /// </summary>
        void SetSecurityCode(string securityCode);
    }
}
