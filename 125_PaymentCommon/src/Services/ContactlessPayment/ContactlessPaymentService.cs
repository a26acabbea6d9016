/*
 * Connects POS orders and payments to a contactless (QR code) payment client. Each payment or
 * order call first converts the POS object with the order mapping, then hands the result to the
 * client, and turns a failed mapping into a false result. Order pushes also attach a digital
 * service fee surcharge taken from the location settings. The settings mapping is a static field
 * that all instances share. A constructor given a null client stops before setting any field.
 */
using System;
using System.Linq;
using Syrator;
using Syrator.Windows;
using Microsoft.Extensions.Logging;
using Payment.Common.Services.ContactlessPayment.Mapping;
using Payment.Contactless.Core.Client;
using Payment.Contactless.Core.Models;
using Payment.Contactless.Core.Settings;
using Pos;
using Pos.Client;
using Pos.Common;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Interfaces;
using IPayment = Pos.State.Ordering.IPayment;
using ServiceConstants = Payment.Contactless.Core.Constants;

namespace Payment.Common.Services.ContactlessPayment
{
    public class ContactlessPaymentService : IContactlessPaymentService
    {
        private readonly ILoggerFactory _loggerFactory;
        private readonly ILogger<ContactlessPaymentService> _logger;
        private readonly IContactlessClient _contactlessClient;
        private readonly IContactlessOrderMapping _contactlessOrderMapping;
        /// <summary>
        /// Static, so every instance shares it. It is created on the first call to
        /// GetContactlessSettings and keeps the logger factory from that call.
        /// </summary>
        private static ISettingMappings _settingsMapping;
        private readonly ILocationSettings _locationSettings;
        /// <summary>
        /// Builds the client from settings mapped from POS configuration and creates a default
        /// order mapping, then runs the full constructor.
        /// </summary>
        public ContactlessPaymentService(ILoggerFactory loggerFactory) :
            this(loggerFactory, new ContactlessClient(loggerFactory, GetContactlessSettings(loggerFactory)), new ContactlessOrderMapping(loggerFactory))
        {

        }

        public ContactlessPaymentService(ILoggerFactory loggerFactory , IContactlessClient contactlessClient,
            IContactlessOrderMapping contactlessOrderMapping)
        {
            // Returning here leaves the logger, location settings, client and mapping all null.
            // IsContactlessPaymentEnabled then reports false, and the `_logger?.` calls skip their
            // logging.
            if (contactlessClient == null)
            {
                return;
            }

            #region LOGGER FACTORY

            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _logger = _loggerFactory.CreateLogger<ContactlessPaymentService>();

            #endregion

            // The resolved settings are kept only for the surcharge lookup in
            // GetDigitalServiceFeeFromLocationSetting.
            _locationSettings = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILocationSettings>(false);

            _contactlessClient = contactlessClient;

            _contactlessOrderMapping = contactlessOrderMapping;

        }



        #region PUBLIC METHODS

        /// <summary>
        /// Falls back to false whenever no client was supplied.
        /// </summary>
        public bool IsContactlessPaymentEnabled => _contactlessClient?.IsContactlessPaymentEnabled ?? false;
        
        /// <summary>
        /// Only the first call creates the mapping. Every call, including later ones, runs
        /// MapSettings again, so it reads the current POS settings each time.
        /// </summary>
        private static IContactlessSettings GetContactlessSettings(ILoggerFactory loggerFactory)
        {
            // Map settings from POS
            if (_settingsMapping == null)
            {
                _settingsMapping = new SettingsMapping(loggerFactory);
            }

            return _settingsMapping.MapSettings();
        }

        /// <summary>
        /// Retrieves Contactless QR Code Link based on supplied OrderId
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public string GetPaymentQRCodeData(Pos.State.Order order)
        {
            try
            {
                _logger?.LogInformation($"{ServiceConstants.Contactless} - {nameof(GetPaymentQRCodeData)} - Start Generating payment QR Code for OrderID: {order.Id}");
                // Only the order id is sent to the client. Any exception, including one from a
                // null order, ends in the catch and the empty-string result below.
                return _contactlessClient.GetPaymentQRCodeData(order.Id);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ServiceConstants.Contactless} - {nameof(GetPaymentQRCodeData)} - Failed in Generating Payment QR Code for contactless payment for OrderID: {order.Id}");
            }

            // The empty string tells the caller that no QR code data was produced.
            return string.Empty;
        }
        public bool RemovePayment(IPayment payment)
        {
            try
            {
                if (payment == null)
                {
                    return false;
                }
                // A null mapping result means the payment has no contactless form, so the client
                // is never called for it.
                var contactlessPaymentToRemove = _contactlessOrderMapping.MapPayment(payment);
                if (contactlessPaymentToRemove == null)
                {
                    _logger?.LogError($"{ServiceConstants.Contactless} - {nameof(RemovePayment)} - unable to map payment in Contactless");
                    return false;
                }
                _logger?.LogInformation($"{ServiceConstants.Contactless} - {nameof(RemovePayment)} - Remove payment for contactless payment");
                return _contactlessClient.RemovePayment(contactlessPaymentToRemove);
            }
            catch (Exception ex)
            {
                // Exceptions from either the mapping or the client are logged here and turned into
                // false.
                _logger.LogError(ex, $"{ServiceConstants.Contactless} - {nameof(RemovePayment)} - unable to remove payment for contactless payment {payment.Type}-{payment.Id}");
            }

            return false;
        }
        public bool IsContactlessPayment(IPayment payment)
        {
            try
            {
                if (payment == null)
                {
                    return false;
                }
                var orderPayment = _contactlessOrderMapping.MapPayment(payment);
                if (orderPayment == null)
                {
                    _logger?.LogError($"{ServiceConstants.Contactless} - {nameof(IsContactlessPayment)} - unable to map payment in Contactless");
                    return false;
                }

                _logger?.LogInformation($"{ServiceConstants.Contactless} - {nameof(IsContactlessPayment)} - checking if payment type is contactless payment");
                // The client decides whether the mapped payment is contactless. This method only
                // handles null input and mapping failures.
                return _contactlessClient.IsContactlessPayment(orderPayment);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ServiceConstants.Contactless} - {nameof(IsContactlessPayment)} - unable to check payment type for contactless payment {payment.Type}-{payment.Id}");
            }

            return false;
        }
        /// <summary>
        /// Unlike the payment methods, this has no try/catch, so exceptions from mapping, fee
        /// lookup or the client reach the caller. Only a null order, a failed mapping or a false
        /// client result give false.
        /// </summary>
        public bool ProcessContactlessPaymentOrder(Order order)
        {
            if (order == null)
            {
                return false;
            }
            
            // Map Order of POS to Contactless State
            var contactlessOrder = _contactlessOrderMapping.MapOrder(order);

            if (contactlessOrder == null)
            {
                _logger.LogError($"{ServiceConstants.Contactless} - {nameof(ProcessContactlessPaymentOrder)} - Failed in Mapping Contactless order for contactless payment: {order.Id}");
                return false;
            }

            // The fee passed in may be null when no live surcharge matches the configured name or
            // the lookup threw. It is passed on to the mapping either way.
            _contactlessOrderMapping.MapDigitalServiceFee(contactlessOrder, GetDigitalServiceFeeFromLocationSetting());

            _logger?.LogInformation($"{ServiceConstants.Contactless} - {nameof(ProcessContactlessPaymentOrder)} - start Pushing Data for QRCode payment OrderID: {order.Id}");

            //push contactless order to Contactless middleware
            if (!_contactlessClient.ProcessContactlessPaymentOrder(contactlessOrder))
            {
                _logger.LogError($"{ServiceConstants.Contactless} - {nameof(ProcessContactlessPaymentOrder)} - Failed in processing order for contactless payment: {order.Id}");

                return false;
            }

            return true;
        }
        /// <summary>
        /// Follows the same mapping and fee steps as ProcessContactlessPaymentOrder, but sends the
        /// order through the client's update call.
        /// </summary>
        public bool UpdateContactlessPaymentOrder(Order order)
        {
            if (order == null)
            {
                return false;
            }

            // Map Order of POS to Contactless State
            var contactlessOrder = _contactlessOrderMapping.MapOrder(order);

            if (contactlessOrder == null)
            {
                _logger.LogError($"{ServiceConstants.Contactless} - {nameof(UpdateContactlessPaymentOrder)} - Failed in Mapping Contactless order for contactless payment: {order.Id}");
                return false;
            }

            _contactlessOrderMapping.MapDigitalServiceFee(contactlessOrder, GetDigitalServiceFeeFromLocationSetting());

            _logger?.LogInformation($"{ServiceConstants.Contactless} - {nameof(UpdateContactlessPaymentOrder)} - start Pushing Data for QRCode payment OrderID: {order.Id}");

            //push contactless order to Contactless middleware
            if (!_contactlessClient.UpdateContactlessPaymentOrder(contactlessOrder))
            {
                _logger.LogError($"{ServiceConstants.Contactless} - {nameof(UpdateContactlessPaymentOrder)} - Failed in processing order for contactless payment: {order.Id}");

                return false;
            }

            return true;
        }
        #endregion
        /// <summary>
        /// Looks for a surcharge that is not deleted and whose name equals the client's configured
        /// fee name once spaces are removed, ignoring case. For example, "Digital Service Fee"
        /// matches "digitalservicefee". Returns null when nothing matches or the lookup throws.
        /// </summary>
        Surcharge GetDigitalServiceFeeFromLocationSetting()
        {
            Surcharge digitalServiceFee = null;
            try
            {
                // FirstOrDefault over key/value entries gives a default entry when nothing
                // matches, and that entry's Value is null. A null settings object or a null name
                // throws, and the catch below handles it.
                digitalServiceFee = _locationSettings.Surcharges.FirstOrDefault(surcharge => !surcharge.Value.IsDeleted && surcharge.Value.Name.Replace(" ", string.Empty).Equals(_contactlessClient.DigitalServiceFeeSurcharge.Replace(" ", string.Empty), StringComparison.InvariantCultureIgnoreCase)).Value;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ServiceConstants.Contactless} - {nameof(GetDigitalServiceFeeFromLocationSetting)} - Error While getting Digital Service Fee from Surcharge list");
            }
            return digitalServiceFee;
        }
    }
}
