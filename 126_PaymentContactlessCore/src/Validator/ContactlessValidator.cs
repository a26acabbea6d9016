using Microsoft.Extensions.Logging;
using Payment.Contactless.Core.Models;
using Payment.Contactless.Core.Resources;
using System;
using System.Collections.Generic;

namespace Payment.Contactless.Core.Validator
{
    /// <summary>
    /// Class  having methods to validating between contactless order and orderPayment.
    /// </summary>
    public class ContactlessValidator : IContactlessValidator
    {
        private readonly ILoggerFactory _loggerFactory;
        private readonly ILogger<ContactlessValidator> _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactlessValidator"/> class.
        /// </summary>
        /// <param name="loggerFactory">Instance of <see cref="ILoggerFactory"/>.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public ContactlessValidator(ILoggerFactory  loggerFactory)
        {
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _logger = loggerFactory.CreateLogger<ContactlessValidator>();
        }
        /// <summary>
        /// Validates that the order could send to the contactless.
        /// <para>Do not need validation for payment because the payment is empty.</para>
        /// </summary>
        /// <param name="order">the order that created or updated</param>
        /// <param name="errorMessage">set the out parameter with the detail of error if the validation does not pass</param>
        /// <returns>true if validating passed, otherwise false and the out parameter contains the detail of the error</returns>
        /// <exception cref="NullReferenceException">If the order object is null</exception>
        public bool ValidateContactlessPaymentOrder(ContactlessOrder order, out string errorMessage)
        {
            // Cleared first so a successful call always leaves an empty message rather than an
            // unset one.
            errorMessage = string.Empty;
            try
            {
                // The shared checks run before the balance check, so a refund, future, new or
                // empty order reports its own message even when its balance is also zero.
                if (!Validate(order, out errorMessage))
                {
                    return false;
                }
                // A zero or negative balance means nothing is owed, so there is nothing to collect
                // at the table.
                if (order.Balance <= 0)
                {
                    errorMessage = Messages.Contactless_ZeroBalanceError;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // A null order lands here and order.Id throws again inside the catch, so the
                // documented NullReferenceException reaches the caller.
                _logger.LogError(ex, $"{Constants.Contactless}-{nameof(ValidateContactlessPaymentOrder)} - {order.Id}-");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Validates that the order payment could send to the contactless.
        /// <para>Do not need validation for order because the order is closed.</para>
        /// </summary>
        /// <param name="order">the order that created or updated</param>
        /// <param name="errorMessage">set the out parameter with the detail of error if the validation does not pass</param>
        /// <returns>true if validating passed, otherwise false and the out parameter contains the detail of the error</returns>
        /// <exception cref="NullReferenceException">If the order object is null</exception>
        public bool ValidateUpdateOrderForContactlessPayment(ContactlessOrder order, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                // The same shared checks apply before looking for a payment made at the table.
                if (!Validate(order, out errorMessage))
                {
                    return false;
                }
                // An update is accepted only if at least one payment on the order was made through
                // contactless.
                if(!IsContactlessPaymentExist(order))
                {
                    errorMessage = Messages.Contactless_PaymentNotExist;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // As above, a null order throws again on order.Id while logging.
                _logger.LogError(ex, $"{Constants.Contactless}-{nameof(ValidateUpdateOrderForContactlessPayment)} - {order.Id}-");
                return false;
            }
            return true;
        }
        /// <summary>
        /// The checks run in a fixed order and the first one that fails sets the message, so each
        /// order gets exactly one reason.
        /// </summary>
        private bool Validate(ContactlessOrder order, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                if (order.Refund)
                {
                    errorMessage = Messages.Contactless_RefundOrderError;
                    return false;
                }

                if (order.IsFutureOrder)
                {
                    errorMessage = Messages.Contactless_FutureOrderError;
                    return false;
                }

                if (order.IsNewOrder)
                {
                    errorMessage = Messages.Contactless_NewOrderError;
                    return false;
                }
                // A null list and an empty list are both treated as an empty order.
                if(order.Entries == null || order.Entries.Count==0)
                {
                    errorMessage = Messages.Contactless_EmptyOrderError;
                    return false;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{Constants.Contactless}-{nameof(Validate)} - {order.Id}-");
                return false;
            }
            return true;
        }
        private bool IsContactlessPaymentExist(ContactlessOrder order)
        {
            var payments = order.Payments;
            var isContactless = false;
            // An order with no payment list counts as having no contactless payment.
            if (payments == null)
            {
                return isContactless;
            }
            // The loop stops at the first match; it only needs to show that one such payment
            // exists.
            foreach (var payment in payments)
            {
                if (IsContactlessPayment(payment))
                {
                    isContactless = true;
                    break;
                }
            }
            return isContactless;
        }
        /// <summary>
        /// Validates that the type of payment.
        /// <para>check the payment type that contactless-OrderPayment or normal-OrderPayment.</para>
        /// </summary>
        /// <param name="payment">the type of payment as normal OrderPayment or Contactless OrderPayment</param>
        /// <returns>true if the payment is contactless, otherwise false</returns>
        public bool IsContactlessPayment(OrderPayment payment)
        {
            try
            {
                var checkPaymentValue = string.Empty;
                // A null payment or a null AdditionalData gives a null bool?, which
                // GetValueOrDefault below reads as false.
                var isContactlessPaymentSource = payment?.AdditionalData?.TryGetValue(Constants.PaymentSource, out checkPaymentValue);
                if(isContactlessPaymentSource.GetValueOrDefault())
                {
                    // Case-insensitive match on the payment source value; a null value stored
                    // under the key throws here and is logged as not contactless.
                    if (checkPaymentValue.ToLower() == Constants.ContactlessPayment.ToLower()) 
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached only with a non-null payment, because a null payment never gets past the
                // null-conditional lookup above.
                _logger.LogError(ex, $"{Constants.Contactless}-{nameof(IsContactlessPayment)} - {payment.Type}-{payment.Id}");
            }
            return false;
        }
    }
}
