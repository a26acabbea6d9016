/*
 * Validates point-of-sale orders and payments, converts them into provider models and hands them
 * to a contactless payment provider. An instance either builds its provider, validator and mapper
 * itself from settings or has them injected, and both constructors leave these fields null when
 * the settings are null. New orders are validated on the caller's thread, then mapped and sent on
 * a thread-pool task. Order updates, payment removal and QR code lookups run synchronously against
 * the same provider. The enabled flag is read from the provider once, at construction.
 */
using Payment.Contactless.Core.Mapping;
using Payment.Contactless.Core.Models;
using Payment.Contactless.Core.Settings;
using Payment.Contactless.Core.Validator;
using Payment.Contactless.Providers;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace Payment.Contactless.Core.Client
{
    public class ContactlessClient : IContactlessClient
    {
        #region Fields

        private readonly ILoggerFactory _loggerFactory;
        private readonly ILogger<ContactlessClient> _logger;
        private readonly IContactlessProvider _contactlessProvider;
        private readonly IContactlessValidator _contactlessValidator;
        private readonly IContactlessModelMapping _contactlessModelMapping;
        private readonly ContactlessFactory _contactlessFactory;
        /// <summary>
        /// Snapshot of the provider's flag, taken in the constructor; it stays false when the
        /// settings or the provider are null.
        /// </summary>
        private readonly bool _isContactlessPaymentEnabled;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Builds its collaborators through the factory and the concrete validator and mapper. With
        /// null settings only the loggers are assigned, so every collaborator field stays null and
        /// the enabled flag is false.
        /// </summary>
        public ContactlessClient(ILoggerFactory loggerFactory, IContactlessSettings contactlessSettings)
        {
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _logger = _loggerFactory.CreateLogger<ContactlessClient>();
            if (contactlessSettings != null)
            {
                _contactlessFactory = new ContactlessFactory(_loggerFactory);
                _contactlessProvider = _contactlessFactory.CreateProvider(contactlessSettings);
                _contactlessValidator = new ContactlessValidator(_loggerFactory);
                _contactlessModelMapping = new ContactlessModelMapping(_loggerFactory);
                // If the factory hands back no provider, the flag falls back to false instead of
                // throwing.
                _isContactlessPaymentEnabled = _contactlessProvider?.IsContactlessPaymentEnabled ?? false;
            }
        }

        /// <summary>
        /// Injection overload: the passed provider, validator and mapper are stored exactly as
        /// given, but only when settings is non-null. The settings object is only null-checked
        /// here, not read.
        /// </summary>
        public ContactlessClient(ILoggerFactory loggerFactory, IContactlessSettings contactlessSettings, IContactlessProvider contactlessProvider,
            IContactlessValidator contactlessValidator,
            IContactlessModelMapping contactlessModelMapping)
        {
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _logger = _loggerFactory.CreateLogger<ContactlessClient>();
            if (contactlessSettings != null)
            {
                _contactlessFactory = new ContactlessFactory(_loggerFactory);
                _contactlessProvider = contactlessProvider;
                _contactlessValidator = contactlessValidator;
                _contactlessModelMapping = contactlessModelMapping;
                _isContactlessPaymentEnabled = _contactlessProvider?.IsContactlessPaymentEnabled ?? false;
            }
        }
        #endregion

        #region IContactlessClient Methods

        public bool IsContactlessPaymentEnabled { get { return _isContactlessPaymentEnabled; } }

        /// <summary>
        /// Forwarded to the provider on every read rather than cached the way the enabled flag is.
        /// </summary>
        public string DigitalServiceFeeSurcharge { get { return _contactlessProvider.DigitalServiceFeeSurcharge; } }

        /// <summary>
        /// Returns false when validation fails or the validator throws. Once validation passes it
        /// returns true as soon as the background work is queued, so true means accepted, not
        /// delivered.
        /// </summary>
        public bool ProcessContactlessPaymentOrder(ContactlessOrder order)
        {
            try
            {
                string strValidationMessage = string.Empty;
                var isValidOrderForContactlessPayment = _contactlessValidator.ValidateContactlessPaymentOrder(order, out strValidationMessage);
                if (!isValidOrderForContactlessPayment)
                {
                    _logger.LogError($"Contactless-ProcessContactlessPaymentOrder - Failed in validation during process order data for contactless payment: {order.Id} : ValidationMessage: {strValidationMessage}");
                    return false;
                }

                // The task is neither awaited nor kept, so mapping and the provider call run on
                // another thread after this method has returned.
                Task.Run(() =>
                {
                    ProcessOrder(order);
                });

                _logger.LogInformation($"Contactless-ProcessContactlessPaymentOrder - Started processing for order: {order.Id}");
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, $"Contactless-ProcessContactlessPaymentOrder - Failed in processing order for contactless payment: {order.Id}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Ids of zero or below return an empty string without contacting the provider. Any other
        /// id is passed straight through, and exceptions from the provider reach the caller.
        /// </summary>
        public string GetPaymentQRCodeData(long orderId)
        {
            if (orderId <= 0)
            {
                return string.Empty;
            }
            return _contactlessProvider.GetPaymentQRCodeData(orderId);
        }

        /// <summary>
        /// A null payment never reaches the catch: MapPayment logs the problem and returns null, so
        /// this method returns false. Provider exceptions are logged and rethrown, whereas
        /// IsContactlessPayment swallows them.
        /// </summary>
        public bool RemovePayment(OrderPayment payment)
        {
            try
            {
                var contactlessOrderPayment = _contactlessModelMapping.MapPayment(payment);
                if (contactlessOrderPayment != null)
                {
                    return _contactlessProvider.RemovePayment(contactlessOrderPayment);
                }
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, $"Contactless - RemovePayment - Failed to remove contactless payment: {payment.Type}-{payment.Id}");
                throw;
            }
            return false;
        }

        public bool IsContactlessPayment(OrderPayment payment)
        {
            // Starts as false so that a throwing validator yields "not contactless" rather than an
            // exception.
            bool isContactlessPayment = false;

            try
            {
                isContactlessPayment = _contactlessValidator.IsContactlessPayment(payment);
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, $"Contactless-IsContactlessPayment - {payment.Type}-{payment.Id}");
            }

            return isContactlessPayment;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Used by the background path. It never throws and only logs, so callers cannot tell
        /// that sending failed.
        /// </summary>
        private void ProcessOrder(Models.ContactlessOrder order)
        {
            try
            {
                var contactlessOrder = _contactlessModelMapping.MapOrder(order);
                // A null model means MapOrder has already logged its failure, so the provider call
                // is skipped without a further message.
                if (contactlessOrder != null)
                {
                    // The provider's boolean result is ignored on this background path.
                    _contactlessProvider.ProcessOrderForContactlessPayment(contactlessOrder);
                }
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, $"Contactless-ProcessOrder - Error during processing of order: {order.Id}");
            }
        }

        /// <summary>
        /// Runs synchronously, unlike ProcessContactlessPaymentOrder. Mapping or provider failures
        /// are logged and return false.
        /// </summary>
        public bool UpdateContactlessPaymentOrder(Models.ContactlessOrder order)
        {
            try
            {
                string strValidationMessage = string.Empty;
                // Uses the update-specific validation call rather than the one used for new
                // orders.
                var isValidOrder = _contactlessValidator.ValidateUpdateOrderForContactlessPayment(order, out strValidationMessage);
                if (!isValidOrder)
                {
                    _logger.LogError($"Contactless-UpdateContactlessPaymentOrder - Failed in validation during update order data for contactless payment: {order.Id} : ValidationMessage: {strValidationMessage}");
                    return false;
                }

                var contactlessOrder = _contactlessModelMapping.MapOrder(order);
                // The short-circuit matters: the provider is called only with a non-null model. A
                // false from the provider returns false without an error entry, unlike a
                // validation failure.
                if (contactlessOrder == null || !_contactlessProvider.ProcessOrderForContactlessPayment(contactlessOrder))
                {
                    return false;
                }

                // Written only after the provider has returned true, so on this path the message
                // follows completion rather than just scheduling.
                _logger.LogInformation($"Contactless-UpdateContactlessPaymentOrder - Started updating for order: {order.Id}");
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, $"Contactless-UpdateContactlessPaymentOrder - Failed in updating order for contactless payment: {order.Id}");
                return false;
            }

            return true;
        }
        #endregion

    }
}
