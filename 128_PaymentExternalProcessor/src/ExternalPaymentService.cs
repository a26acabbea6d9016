/*
 * Puts an optional external payment provider behind the POS payment service interface. Callers can
 * ask whether an order may be closed, refunded, discounted, sold or scanned, and can run lookups,
 * sales, refunds and deposit removals without checking whether a provider exists. The provider
 * either comes from the constructor or is built by Initialize from the integration settings'
 * provider name. Each public operation catches exceptions, logs them under the calling member's
 * name and returns a fallback value. With no provider, the close, refund and discount checks allow
 * the action, while the sale and scan checks refuse it.
 */
using System;
using System.Runtime.CompilerServices;
using Syrator;
using Microsoft.Extensions.Logging;
using Pos;
using Pos.ExternalPayments;
using Pos.Groups;
using Pos.Library.ExternalPayments;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Interfaces;

namespace Payment.ExternalProcessor
{
    public class ExternalPaymentService : IExternalPaymentService
    {
        /// <summary>
        /// Null means no external processing. It is set by the constructor or by Initialize, and
        /// IsInitialized reads only this field.
        /// </summary>
        private IExternalPaymentProvider _externalPaymentProvider;
        private ILogger<ExternalPaymentService> _logger;
        private readonly ILoggerFactory _loggerFactory;

        public bool IsInitialized => _externalPaymentProvider != null;
        public bool IsUnsolicitedScanSupported => _externalPaymentProvider?.IsUnsolicitedScanSupported ?? false;

        /// <summary>
        /// Leaves the provider null until Initialize assigns one.
        /// </summary>
        public ExternalPaymentService(ILoggerFactory loggerFactory)
            : this(loggerFactory, null)
        {
        }

        public ExternalPaymentService(ILoggerFactory loggerFactory, IExternalPaymentProvider externalPaymentProvider)
        {
            // A null factory throws at once; the logger is always created from the factory.
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _logger = loggerFactory.CreateLogger<ExternalPaymentService>();
            _externalPaymentProvider = externalPaymentProvider;
        }

        /// <summary>
        /// Reads the current client interface. Any failure, including a bad cast below, is logged
        /// and shown in a message box, and the provider stays as it was.
        /// </summary>
        public void Initialize()
        {
            try
            {
                var clientInterface = GetClientInterface();
                // If the settings factory does not resolve, the null-conditional gives a null name
                // and the method returns without a provider.
                var name = Syrator.Services.ServiceProvider.Instance.ResolveInstance<Syrator.Integration.Settings.IIntegrationSettingsFactory>(false)
                    ?.GetExternalPaymentProviderName(clientInterface);
                // The match ignores case through ToUpper, so a name of "internal" also counts as
                // the Internal type and leaves the provider unset.
                if (string.IsNullOrEmpty(name)
                    || name.ToUpper().Equals(ExternalProcessorType.Internal.ToString().ToUpper()))
                    return;

                // The same client interface object is cast to LocationSettings here and its group
                // settings to GroupClientSettings; a failed cast lands in the catch.
                var locationSettings = (LocationSettings)clientInterface;
                _externalPaymentProvider = ExternalPaymentHelper.GetProcessor(name,  locationSettings, clientInterface.GlobalSettings.Payments.ExternalProcessor, _loggerFactory, (GroupClientSettings)clientInterface.GroupSettings);
            }
            catch (Exception e)
            {
                LogError(e);
                PosClientMessageBox.Show(e.Message + " " + Properties.Resources.ExternalPaymentProcessingNotWorking, Pos.Windows.Enums.MessageBoxIconType.None);
            }
        }

        public bool CanCloseOrder(Order order)
        {
            try
            {
                // When no provider is set this returns true, so it places no external restriction.
                // A provider exception returns false.
                return IsInitialized ? _externalPaymentProvider?.CanCloseOrder(order) ?? false : true;
            }
            catch (Exception e)
            {
                LogError(e);
                return false;
            }
        }

        public bool CanRefund(Order order)
        {
            try
            {
                return IsInitialized ? _externalPaymentProvider?.CanRefund(order) ?? false : true;
            }
            catch (Exception e)
            {
                LogError(e);
                return false;
            }
        }

        public bool CanRemoveDiscounts(Order order, OrderDiscounts selectedDiscounts)
        {
            try
            {
                return IsInitialized ? _externalPaymentProvider?.CanRemoveDiscounts(order, selectedDiscounts) ?? false : true;
            }
            catch (Exception e)
            {
                LogError(e);
                return false;
            }
        }

        public bool CanRunSale(Order order)
        {
            try
            {
                // Unlike the close, refund and discount checks, a sale is refused when no provider
                // is set.
                return IsInitialized ? _externalPaymentProvider?.CanRunSale(order) ?? false : false;
            }
            catch (Exception e)
            {
                LogError(e);
                return false;
            }
        }

        public bool CanAcceptScan(Order order)
        {
            try
            {
                return IsInitialized ? _externalPaymentProvider?.CanAcceptScan(order) ?? false : false;
            }
            catch (Exception e)
            {
                LogError(e);
                return false;
            }
        }

        /// <summary>
        /// CallerMemberName supplies the public method's name, so a failure in CanRefund logs
        /// "ExternalPaymentService error in CanRefund".
        /// </summary>
        private void LogError(Exception exception, [CallerMemberName] string callingMethod = "")
        {
            _logger?.LogError(exception, $"{nameof(ExternalPaymentService)} error in {callingMethod}");
        }

        public bool Lookup(Order order, CustomerIdentificationMethod identificationMethod, string customerId)
        {
            try
            {
                // With no provider, the user gets a message box and the result is false.
                // CloseOrder, by contrast, returns false without a message.
                if (_externalPaymentProvider == null)
                {
                    PosClientMessageBox.Show(Properties.Resources.ExternalPaymentProcessorNotConfigured, Pos.Windows.Enums.MessageBoxIconType.None);
                    return false;
                }

                return _externalPaymentProvider?.Lookup(order, identificationMethod, customerId) ?? false;
            }
            catch (Exception e)
            {
                LogError(e);
                return false;
            }
        }

        public bool CloseOrder(Order order, int tillNumberToUse)
        {
            try
            {
                return _externalPaymentProvider?.CloseOrder(order, tillNumberToUse) ?? false;
            }
            catch (Exception e)
            {
                LogError(e);
                return false;
            }
        }

        public bool? Sale(Order order, Tender tender, bool isFutureDateOrder, decimal amount, int? originalTenderId, int tillNumber, ref decimal calculatedPaymentAmount,
            ref int paymentId, out bool reTender)
        {
            // Set before the try so the out parameter is assigned even when an exception is
            // caught.
            reTender = false;
            try
            {
                if (_externalPaymentProvider == null)
                {
                    PosClientMessageBox.Show(Properties.Resources.ExternalPaymentProcessorNotConfigured, Pos.Windows.Enums.MessageBoxIconType.None);
                    return false;
                }

                // The sale arguments are bundled into one parameters object. The ref amount and
                // payment id are passed straight to the provider, and the ?? false means this path
                // never returns null.
                return _externalPaymentProvider?.Sale(new ExternalPaymentSaleParameters(order, tender, isFutureDateOrder, amount, originalTenderId, tillNumber),
                    ref calculatedPaymentAmount, ref paymentId, out reTender) ?? false;
            }
            catch (Exception e)
            {
                LogError(e);
                return false;
            }
        }

        public bool Refund(ExternalPayment payment, bool requiresAuthorization)
        {
            try
            {
                // Without a provider the refund reports success (true); only an exception gives
                // false.
                return _externalPaymentProvider?.Refund(payment, requiresAuthorization) ?? true;
            }
            catch (Exception e)
            {
                LogError(e);
                return false;
            }
        }

        public IPayment RemoveDeposit(ExternalPayment payment, Tender tender, int tillNumber)
        {
            try
            {
                // Without a provider, builds a local reversing payment with id 0. The amount and
                // tip are negated, so a 25.00 deposit with a 3.00 tip becomes -25.00 and -3.00. It
                // is stamped with the business date, the current time and the current employee.
                if (_externalPaymentProvider == null)
                {
                    var clientInterface = GetClientInterface();

                    // Wraps the payment's additional data in a new NameValuePairs, or uses an
                    // empty one when there is none.
                    var additionalData = payment.AdditionalData != null
                        ? new NameValuePairs(payment.AdditionalData)
                        : new NameValuePairs();

                    return new ExternalPayment(0, tender.Id, tillNumber,
                        -payment.Amount, -payment.TipAmount, clientInterface.BusinessDate, DateTime.Now,
                        clientInterface.CurrentEmployeeId, additionalData);
                }

                return _externalPaymentProvider?.RemoveDeposit(payment, tender, tillNumber);
            }
            catch (Exception e)
            {
                LogError(e);
                // Callers receive null rather than an exception when removal fails.
                return null;
            }
        }

        /// <summary>
        /// Virtual so that a subclass can supply a different client interface to Initialize and
        /// RemoveDeposit.
        /// </summary>
        public virtual ClientInterface GetClientInterface() => PosWindowsClient.ClientInterface;
    }
}
