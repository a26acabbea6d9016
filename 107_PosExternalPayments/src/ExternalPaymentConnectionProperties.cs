/*
 * Shared types for the external payment layer: exceptions raised around payment processing, an
 * immutable argument bundle for a provider sale, and a holder that keeps transaction extras,
 * including the cashier name, in one name/value collection.
 */
using System;
using Pos.State.Ordering;

namespace Pos.ExternalPayments
{
    public abstract class ExternalPaymentConnectionProperties
    {
        protected ExternalPaymentConnectionProperties()
        {
        }
    }

    public class ExternalPaymentException : Exception
    {
        public ExternalPaymentException()
        {
        }

        public ExternalPaymentException(string message) : base(message)
        {
        }

        /// <summary>
        /// The message is read from innerException, so passing null throws a NullReferenceException
        /// here instead of building the exception.
        /// </summary>
        public ExternalPaymentException(Exception innerException) : base(innerException.Message, innerException)
        {
        }
    }

    /// <summary>External Payment Processor is not configured</summary>
    public class ExternalPaymentProcessorNotConfiguredException : Exceptions.PosException
    {
        public ExternalPaymentProcessorNotConfiguredException()
        {
        }
    }

    /// <summary>
    /// Each field is readonly and set once in the constructor, so these references cannot be
    /// reassigned after a sale call receives the bundle.
    /// </summary>
    public class ExternalPaymentSaleParameters
    {
        public readonly Pos.State.Order order;
        public readonly Tender tender;
        public readonly bool isFutureDateOrder;
        public readonly decimal amount;
        public readonly int? originalTenderId;
        public readonly int tillNumber;

        public ExternalPaymentSaleParameters(Pos.State.Order order, Tender tender, bool isFutureDateOrder,
            decimal amount, int? originalTenderId, int tillNumber)
        {
            this.order = order;
            this.tender = tender;
            this.isFutureDateOrder = isFutureDateOrder;
            this.amount = amount;
            this.originalTenderId = originalTenderId;
            this.tillNumber = tillNumber;
        }
    }

    public class ExternalPaymentTransactionInfo
    {
        private readonly Syrator.NameValuePairs _additionalData = new Syrator.NameValuePairs();
        /// <summary>
        /// The cashier name is kept inside AdditionalData under this key, so it travels with the
        /// rest of that collection and has no field of its own.
        /// </summary>
        private const string CashierNameKey = "cashierName";

        public Syrator.NameValuePairs AdditionalData => _additionalData;

        public string GetCashierName()
        {
            return AdditionalData.GetValue(CashierNameKey);
        }

        public void SetCashierName(string cashierName)
        {
            AdditionalData.Add(CashierNameKey, cashierName);
        }
    }

    public static class ExternalPaymentValues
    {
        public static readonly string UserToken = "UserToken";
    }
}
