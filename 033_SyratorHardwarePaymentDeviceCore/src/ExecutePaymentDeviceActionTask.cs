/*
 * Runs one payment-device action, fixed at construction, against the current order and the payment
 * device service. Execute first returns a shared finished task when no action is set or the device
 * isn't initialized, then switches on the action type; most branches load the current order into a
 * field that later steps and background tasks read. Device calls mostly run on the thread pool
 * through Task.Factory.StartNew. Customer prompts continue on the caller's synchronization context
 * to search for and assign a customer, and gift card capture runs synchronously before tendering.
 * Payment device settings gate swipe ahead and line-item display, and exceptions raised while
 * dispatching are logged.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Syrator.Credit;
using Syrator.Foundation;
using Syrator.Hardware.PaymentDevice.Core.Resources;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Pos;
using Pos.Loyalty.Core;
using Pos.Ordering;
using Pos.Resources;
using Pos.Settings.Layout.Buttons.Parameters;
using Pos.State;
using Pos.Windows;
using Pos.Windows.Interfaces;
using System;
using System.Linq;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public class ExecutePaymentDeviceActionTask
    {
        #region Member Variables

        /// <summary>
        /// Rows asked of the customer search: two tell a single match from several.
        /// </summary>
        private const int MaximumCustomerCount = 2;

        /// <summary>
        /// Written only by EnsureCurrentOrder and read by the handlers and background lambdas, so
        /// each branch loads it before handing off; a failed load leaves the earlier value in
        /// place.
        /// </summary>
        private Order _currentOrder;
        /// <summary>
        /// Reused by the early exits, so callers get a task that is already done without a new one
        /// being made each time.
        /// </summary>
        private readonly Task _completedTask;
        /// <summary>
        /// Untyped payload from the caller; only the DisplayItems branch reads it.
        /// </summary>
        private object _executionData;
        private readonly ILogger<ExecutePaymentDeviceActionTask> _logger;
        private readonly PaymentDeviceActionType _paymentDeviceActionType;
        private readonly IPaymentDeviceService _paymentDeviceService;
        private readonly IOrderingMainView _window;

        #endregion

        #region Constructors

        public ExecutePaymentDeviceActionTask(IOrderingMainView window,
                                              PaymentDeviceActionType paymentDeviceActionType,
                                              IPaymentDeviceService paymentDeviceService,
                                              ILoggerFactory loggerFactory,
                                              object executionData = null)
        {
            _window = window;
            _paymentDeviceActionType = paymentDeviceActionType;
            // The service is checked for null here, while window is stored unchecked and is
            // dereferenced only by the branches that use it.
            _paymentDeviceService = paymentDeviceService ?? throw new System.ArgumentNullException(nameof(paymentDeviceService));
            _logger = loggerFactory.CreateLogger<ExecutePaymentDeviceActionTask>();
            // Setting the result at once makes the task complete before any caller can see it.
            var tcs = new TaskCompletionSource<bool>();
            tcs.SetResult(true);
            _completedTask = tcs.Task;
            _executionData = executionData;
        }

        #endregion

        #region Methods

        private bool EnsureCurrentOrder()
        {
            var currentOrder = OrderController.GetCurrent();
            if (currentOrder == null)
            {
                return false;
            }

            _currentOrder = currentOrder;
            return true;
        }

        public Task Execute()
        {
            try
            {
                if (_paymentDeviceActionType == PaymentDeviceActionType.None)
                {
                    return _completedTask;
                }
                
                // Both guards sit before the switch, so no branch, not even one that only shows a
                // message, runs while the device is uninitialized.
                if (!_paymentDeviceService.IsPaymentDeviceInitialized)
                {
                    return _completedTask;
                }
                
                switch (_paymentDeviceActionType)
                {
                    case PaymentDeviceActionType.GetCustomerEmailAddress:
                        // The order must load first because the handler reads
                        // _currentOrder.CustomerId at once.
                        return EnsureCurrentOrder() ? ExecuteGetCustomerEmailAddress() : _completedTask;
                    case PaymentDeviceActionType.GetCustomerPhoneNumber:
                        return EnsureCurrentOrder() ? ExecuteGetCustomerPhoneNumber() : _completedTask;
                    case PaymentDeviceActionType.GetGiftCardTender:
                        if (!_paymentDeviceService.IsGetGiftCardTenderSupported)
                        {
                            PosClientMessageBox.Show(Messages.GetGiftCardTenderNotSupported);
                            return _completedTask;
                        }
                        
                        if (EnsureCurrentOrder())
                        {
                            ExecuteGetGiftCardTenderResult();
                        }
                        
                        // The task handed back is already complete even though capture and
                        // tendering ran, so callers can't tell from it whether a tender happened.
                        return _completedTask;
                    case PaymentDeviceActionType.EndSaleSession:
                        return ExecuteEndSale();
                    case PaymentDeviceActionType.BeginNewSession:
                        // The swipe ahead that the service runs after it opens the device session for the order.
                        return _completedTask;
                    case PaymentDeviceActionType.CloseBatch:
                        // Closing the batch needs no order and runs on the thread pool; its
                        // outcome is not inspected here.
                        return Task.Factory.StartNew(_paymentDeviceService.CloseBatch);
                    case PaymentDeviceActionType.HideCustomerInformationRequest:
                        return ExecuteHideCustomerInformationRequest();
                    case PaymentDeviceActionType.DisplayItems:
                        if (!ShowOrderLineItems())
                        {
                            return _completedTask;
                        }
                        
                        // DisplayItems needs the order id boxed as a long in the execution
                        // data; any other type throws InvalidCastException and the catch yields
                        // null.
                        long orderId = (long)_executionData;
                        // EnsureCurrentOrder runs before DisableCloseOrderFlag so that check sees
                        // this call's order.
                        bool hasNoCurrentOrder = !EnsureCurrentOrder();
                        
                        // The no-order test comes before the Id comparison, so short-circuiting
                        // keeps _currentOrder.Id from being read without an order. Example: with
                        // order 42 current and 41 in the data nothing is uploaded; with 42 in the
                        // data and the order not closing, the upload runs.
                        if (DisableCloseOrderFlag() || hasNoCurrentOrder || _currentOrder.Id != orderId)
                        {
                            return _completedTask;
                        }

                        // Clearing means a later DisplayItems during the same closing finds the
                        // flag empty and is skipped, so each setting of the flag lets one upload
                        // through while the order closes.
                        ClearCloseOrderFlag();
                        return ExecuteUploadOrderDetails();
                    case PaymentDeviceActionType.SwipeAhead:
                        if (!IsSwipeAheadEnabled())
                        {
                            return _completedTask;
                        }
                        
                        // A closing order gets no swipe ahead even when the setting is on.
                        if (_window.IsOrderClosing || !EnsureCurrentOrder())
                        {
                            return _completedTask;
                        }
                        
                        return ExecuteSwipeAhead();
                    default:
                        // Action types without a case throw here, and the catch below logs it.
                        throw new NotSupportedException();
                }
            }
            catch (Exception ex)
            {
                // Only exceptions raised while choosing and starting an action land here; failures
                // inside tasks already started stay in those tasks.
                LogError(ex, null);
            }

            return null;
        }

        /// <summary>
        /// True when the window reports the order closing and the order has no DisableFlag value,
        /// or there is no order; any non-empty value lets DisplayItems go on.
        /// </summary>
        private bool DisableCloseOrderFlag()
        {
            string additionalDataValue = _currentOrder?.GetAdditionalDataValue("DisableFlag");

            return string.IsNullOrEmpty(additionalDataValue) && _window.IsOrderClosing;
        }

        private void ClearCloseOrderFlag()
        {
            _currentOrder?.ClearAdditionalDataValue("DisableFlag");
        }

        private Task ExecuteEndSale()
        {
            return Task.Factory.StartNew(_paymentDeviceService.EndSession);
        }

        /// <summary>
        /// Refuses, with a message and the finished task, when the order already has a customer or
        /// the device can't prompt for an e-mail address.
        /// </summary>
        private Task ExecuteGetCustomerEmailAddress()
        {
            if (_currentOrder.CustomerId != Guid.Empty)
            {
                PosClientMessageBox.Show(Pos.Resources.UserMessages.CustomerAlreadyAssigned);
                return _completedTask;
            }

            if (!_paymentDeviceService.IsGetCustomerEmailAddressSupported)
            {
                PosClientMessageBox.Show(Messages.GetCustomerEmailAddressNotSupported);
                return _completedTask;
            }

            // FromCurrentSynchronizationContext captures the caller's context, so Execute must run
            // where one exists, such as the UI thread; the handler's message boxes and customer
            // assignment then run there.
            return Task.Factory.StartNew(_paymentDeviceService.GetCustomerEmailAddress)
                .ContinueWith(HandleGetCustomerEmailAddressResult, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private Task ExecuteGetCustomerPhoneNumber()
        {
            if (_currentOrder.CustomerId != Guid.Empty)
            {
                PosClientMessageBox.Show(Pos.Resources.UserMessages.CustomerAlreadyAssigned);
                return _completedTask;
            }

            if (!_paymentDeviceService.IsGetCustomerPhoneNumberSupported)
            {
                PosClientMessageBox.Show(Messages.GetCustomerPhoneNumberNotSupported);
                return _completedTask;
            }

            return Task.Factory.StartNew(_paymentDeviceService.GetCustomerPhoneNumber)
                .ContinueWith(HandleGetCustomerPhoneNumberResult, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// This happens synchronously.
        /// </summary>
        private void ExecuteGetGiftCardTenderResult()
        {
            // Blocks the calling thread until the device returns its capture.
            PaymentDeviceCaptureCardDataResult deviceResult = _paymentDeviceService.CaptureCardData(_currentOrder.Id);
            HandleGetGiftCardTenderResult(deviceResult);
        }

        /// <summary>
        /// For devices that support Swipe Ahead, we need to tell the device the order info, during a swipe ahead flow.
        /// </summary>
        /// <returns></returns>
        private Task ExecuteSwipeAhead()
        {
            // The lambda reads _currentOrder when the task runs, not when it is queued.
            return Task.Factory.StartNew(() => _paymentDeviceService.SwipeAhead(_currentOrder.Id));
        }

        private Task ExecuteUploadOrderDetails()
        {
            return Task.Factory.StartNew(() => _paymentDeviceService.UploadOrderDetails(_currentOrder));
        }

        /// <summary>
        /// Any action type other than phone or e-mail gives null, which makes
        /// LookupAndAssignCustomer skip the loyalty lookup.
        /// </summary>
        private static LoyaltyAccountInfo GetLoyaltyAccountInfo(string searchString, PaymentDeviceActionType paymentDeviceActionType)
        {
            LoyaltyAccountInfo loyaltyAccountInfo = null;

            if (paymentDeviceActionType == PaymentDeviceActionType.GetCustomerPhoneNumber)
            {
                loyaltyAccountInfo = LoyaltyAccountInfo.FromPhoneNumber(searchString);
            }
            else if (paymentDeviceActionType == PaymentDeviceActionType.GetCustomerEmailAddress)
            {
                loyaltyAccountInfo = LoyaltyAccountInfo.FromEmailAddress(searchString);
            }

            return loyaltyAccountInfo;
        }
        #endregion

        #region Helper Methods

        private Task ExecuteHideCustomerInformationRequest()
        {
            return Task.Factory.StartNew(() =>
            {
                // Needs no current order; the cancel call runs on the thread pool.
                _paymentDeviceService.CancelGetCustomerInformation(false);
            });
        }

        private void HandleGetCustomerEmailAddressResult(Task<PaymentDeviceGetCustomerEmailAddressResult> task)
        {
            // If the device call faulted, reading Result throws AggregateException here, inside
            // the continuation and outside Execute's catch.
            PaymentDeviceGetCustomerEmailAddressResult result = task.Result;

            // A non-Ok e-mail result ends silently, while the phone path shows the device's
            // message.
            if (result.ResultCode != PaymentDeviceResultCode.Ok)
            {
               return;
            }

            LookupAndAssignCustomer(result.EmailAddress, PaymentDeviceActionType.GetCustomerEmailAddress);
        }

        private void HandleGetCustomerPhoneNumberResult(Task<PaymentDeviceGetCustomerPhoneNumberResult> task)
        {
            PaymentDeviceGetCustomerPhoneNumberResult result = task.Result;

            if (result.ResultCode != PaymentDeviceResultCode.Ok)
            {
                PosClientMessageBox.Show(result.Message);
                return;
            }

            LookupAndAssignCustomer(result.PhoneNumber, PaymentDeviceActionType.GetCustomerPhoneNumber);
        }

        private void HandleGetGiftCardTenderResult(PaymentDeviceCaptureCardDataResult result)
        {
            // Result codes other than Ok return without any message.
            if (result.ResultCode == PaymentDeviceResultCode.Ok)
            {
                // Takes the first active, undeleted gift card tender; with several, the
                // dictionary's enumeration order decides.
                var giftCardTender = PosWindowsClient.ClientInterface.Tenders.Values
                    .Where(i => i.Active && !i.IsDeleted)
                    .FirstOrDefault(i => i.Type == TenderType.GiftCard);
                
                if (giftCardTender == null)
                {
                    PosClientMessageBox.Show(Messages.GiftCardTenderNotFound);
                    return;
                }

                IGiftCardService giftCardService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IGiftCardService>(false);

                // An unresolved service gives null, which is not equal to false, so tendering goes
                // on; only a resolved service with an unconfigured processor stops here.
                if (giftCardService?.IsProcessorConfigured == false)
                {
                    PosClientMessageBox.Show(Messages.GiftCardProcessorNotConfigured);
                    return;
                }
                
                // Track 2 data that fails to parse stops before tendering; Tender receives the raw
                // track data rather than the parsed parts.
                if (!CardHelper.ParseTrack2Data(result.Track2Data, out string giftCardNumber, out string expDate))
                {
                    PosClientMessageBox.Show(Messages.CannotRecognizeCardData);
                    return;
                }

                // The gift card is tendered for the full order total.
                _window.Tender(giftCardTender.Id, _currentOrder.Total, result.Track2Data);
            }
        }

        private bool IsSwipeAheadEnabled()
        {
            // Missing settings or a null flag read as off, as in ShowOrderLineItems.
            return PaymentDeviceHelper.PaymentDeviceSettings?.IsSwipeAheadEnabled == true;
        }

        private void LogError(Exception exception, string message = null, [CallerMemberName] string callingMethod = "")
        {
            // CallerMemberName fills callingMethod, so an error caught in Execute is logged with
            // the exception as an error in Execute.
            _logger?.LogError(exception, $"{nameof(ExecutePaymentDeviceActionTask)} error in {callingMethod}");
        }

        private void LookupAndAssignCustomer(string searchString, PaymentDeviceActionType paymentDeviceActionType)
        {
            // A null or empty value from the device ends the lookup with no message.
            if (string.IsNullOrEmpty(searchString))
            {
                return;
            }

            ILoyaltyService loyaltyService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoyaltyService>(false);

            // A null service, or one without payment-device lookup, falls to the store customer
            // search below.
            if (loyaltyService?.SupportsPaymentDeviceLookup == true)
            {
                LoyaltyAccountInfo loyaltyAccountInfo = GetLoyaltyAccountInfo(searchString, paymentDeviceActionType);

                if (loyaltyAccountInfo != null)
                {
                    // On the loyalty path the outcome is left to the service; this method shows no
                    // message there.
                    loyaltyService.LookupCustomer(_currentOrder, loyaltyAccountInfo);
                }
            }
            else
            {
                // The phone number or e-mail address goes to the store's customer search as it is.
                CustomerDictionary customers = PosWindowsClient.ClientInterface.LookupCustomer(searchString, MaximumCustomerCount);

                // Example: a search returning two customers is not a match and ends in
                // CustomerNotFound, as does one returning none.
                if (customers.Count == 1)
                {
                    Customer customer = customers.Values.First();

                    if (_window.AssignCustomer(_currentOrder, customer, false))
                    {
                        return;
                    }
                }

                // We only get here if no single customer was found or the customer was not assigned.
                PosClientMessageBox.Show(Messages.CustomerNotFound);
            }
        }

        private bool ShowOrderLineItems()
        {
            return PaymentDeviceHelper.PaymentDeviceSettings?.ShowLineItems == true;
        }

        #endregion
    }
}
