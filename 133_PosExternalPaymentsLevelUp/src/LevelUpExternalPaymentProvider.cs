/*
 * Provides a LevelUp external payment that finds a customer by a code containing "LU" twice,
 * applies the loyalty discount the service returns, and charges the order through the base class.
 * Lookup only stores the code in the order's additional data. The Sale override later reads it (or
 * CustomerAccountNumber), removes it, and falls back to a QR scan dialog when neither is present.
 * It then posts the charge as an order payment or a future-order deposit. When posting throws a
 * client or aggregate exception, the charge is refunded by its uuid. The Can* checks block
 * removing the LevelUp discount while an external payment exists, and block refunds while that
 * discount is on the order.
 */
using System;
using System.Linq;
using Pos.ExternalPayments.LevelUp.Core.Handlers;
using Pos.Global.Settings;
using Pos.Groups;
using Syrator;
using Syrator.Foundation;
using Pos.ExternalPayments.LevelUp.Messages.MessageValues;
using Pos.State.Ordering;
using Pos.Windows;
using Microsoft.Extensions.Logging;
using Pos.Windows.Common;
using Pos.Windows.Exceptions;
using System.Text.RegularExpressions;
using Syrator.Services;

namespace Pos.ExternalPayments.LevelUp
{
    public class LevelUpExternalPaymentProvider : LevelUpExternalPaymentProviderBase
    {
        private readonly IMessageBox _messageBox;
        /// <summary>
        /// Key under which Lookup stores the customer code in order.AdditionalData; Sale reads it
        /// as a fallback and then removes it.
        /// </summary>
        private const string _customerAccountNumber = "CustomerAccountNumber";
        private ILogger<LevelUpExternalPaymentProvider> _logger;
        /// <summary>
        /// Wraps every ApplyPayment call; an AggregateException it throws is routed to
        /// RefundPayment so the charge is reversed.
        /// </summary>
        private RetryHelper _retryHelper;
        private readonly IOrderingFunctionHelper _orderingFunctionHelper;
        private readonly IOrderingValidationHelper _orderingValidationHelper;
        private IWindowControllerWrapper _windowControllerWrapper;

        /// <summary>
        /// Builds the default message box, LevelUp web request handler and window controller
        /// wrapper, then delegates to the full constructor.
        /// </summary>
        public LevelUpExternalPaymentProvider(GroupClientSettings groupSettings,
            ExternalPaymentOptions externalPaymentOptions,
            ExternalProcessorSettings externalProcessorSettings,
            IExternalPaymentLocationSettings externalPaymentSettings,
            ILoggerFactory loggerFactory)
            : this(groupSettings, externalPaymentOptions, externalProcessorSettings, externalPaymentSettings, new MessageBox(), loggerFactory, new LevelUpWebRequestHandler(loggerFactory), new WindowControllerWrapper())
        {
        }

        public LevelUpExternalPaymentProvider(GroupClientSettings groupSettings,
           ExternalPaymentOptions externalPaymentOptions,
           ExternalProcessorSettings externalProcessorSettings,
           IExternalPaymentLocationSettings externalPaymentSettings,
           IMessageBox messageBox, ILoggerFactory loggerFactory,
           ILevelUpWebRequestHandler levelUpWebRequestHandler, IWindowControllerWrapper windowControllerWrapper)
            : base(groupSettings, externalPaymentOptions, externalProcessorSettings, externalPaymentSettings, loggerFactory, levelUpWebRequestHandler)
        {
            _messageBox = messageBox;
            _retryHelper = new RetryHelper(loggerFactory.CreateLogger(typeof(RetryHelper)));
            _logger = loggerFactory.CreateLogger<LevelUpExternalPaymentProvider>();
            // Both ordering helpers are taken from the global service provider when the object is
            // built, not from constructor parameters.
            _orderingFunctionHelper = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IOrderingFunctionHelper>();
            _orderingValidationHelper = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IOrderingValidationHelper>();
            // A null wrapper falls back to a new default one, so Refund always has a wrapper to
            // call.
            _windowControllerWrapper = windowControllerWrapper ?? new WindowControllerWrapper();
        }

        /// <summary>
        /// Runs the loyalty reward lookup task synchronously. On a result it stores the returned
        /// Uuid on the order as ProposedUuid and returns the discount id and amount; a null inquiry
        /// result gives null. Exceptions are not caught here; both callers catch client and
        /// external-payment exceptions.
        /// </summary>
        private LookupResult GetLookupResult(Pos.State.Order order, Pos.State.Ordering.CustomerIdentificationMethod identificationMethod, string customerId)
        {
            LookupResult result = null;
            var client = PosWindowsClient.ClientInterface;
            var levelUpLoyaltyRewardLookupTask = new LevelUpLoyaltyRewardLookupTask(customerId, this, order, client, client, client.CurrentEmployeeId, identificationMethod, _loggerFactory);
            var inquiryResult = levelUpLoyaltyRewardLookupTask.Execute();
            if (inquiryResult != null)
            {
                order.SetAdditionalDataValue(LevelUpValues.ProposedUuid, inquiryResult.Uuid);
                result = new LookupResult(inquiryResult.DiscountId, inquiryResult.DiscountAmount);
            }
            return result;
        }

              
        private LookupResult LookupByCustomerId(Pos.State.Order order, Pos.State.Ordering.CustomerIdentificationMethod identificationMethod, string customerId)
        {
            // The pattern is unanchored, so any id containing "LU" twice matches: "abLU123LUcd"
            // matches, "LU123" does not. A non-matching id returns null without contacting the
            // service, and Sale then returns null.
            var lookupRegEx = new Regex("LU.*LU", RegexOptions.Compiled);
            var lookupRegExSuccess = lookupRegEx.Match(customerId).Success;

            if(lookupRegExSuccess)
               {
                    try
                    {
                        return GetLookupResult(order, identificationMethod, customerId);
                    }
                    catch(Exception ex) when(ex is ClientException || ex is ExternalPaymentException)
                    {
                        // The error is shown and null is returned, which ends Sale without
                        // charging.
                        PosClientMessageBox.Show(ex.Message);
                    }
                }
            return null;
        }


        /// <summary>
        /// Asks for the customer through the QR scan window and uses its identification method and
        /// account number. A dialog result of false returns null before any service call.
        /// </summary>
        private LookupResult LookupCustomer(Pos.State.Order order,bool isFutureDateOrder)
        {
            
            var scanQRCode = new ScanQRCodeWindow();
            if (scanQRCode.ShowDialog() == false)
                return null;

            try
            {
                return GetLookupResult(order, scanQRCode.IdentificationMethod, scanQRCode.AccountNumber);
            }
            catch(Exception ex) when(ex is ClientException || ex is ExternalPaymentException)
            {
                PosClientMessageBox.Show(ex.Message);
            }
           
            
            return null;
        }


        public override bool CanRemoveDiscounts(Pos.State.Order order, Pos.State.Ordering.OrderDiscounts selectedDiscounts)
        {
            // The configured discount id must exist in the location's discounts; if it does not,
            // or the selection does not include it, removal is allowed.
            var levelUpDiscountId = _locationSettings.Discounts.Values.FirstOrDefault(i => i.Id == _levelUpExternalOptions.DiscountId)?.Id;
            if (levelUpDiscountId != null && selectedDiscounts.FirstOrDefault(i => i.DiscountId == levelUpDiscountId) != null)
            {
                // Any undeleted external payment on the order blocks the removal, whichever
                // provider created it.
                var levelUpPayment = order.Payments.FirstOrDefault(i => i.Type == PaymentType.External && !i.Deleted);
                if (levelUpPayment != null)
                {
                    _messageBox.Show(Properties.Resources.CannotRemoveAnAppliedLevelUpDiscount);
                    return false;
                }
            }

            return true;
        }

        public override bool CanRefund(Pos.State.Order order)
        {
            // A refund is refused only when the configured discount is active, not deleted and
            // present on the order; a missing id or an inactive discount allows it.
            if (_levelUpExternalOptions.DiscountId != null)
            {
                var levelUpDiscount = _locationSettings.Discounts.GetById(_levelUpExternalOptions.DiscountId.Value);
                if (levelUpDiscount != null && levelUpDiscount.Active && !levelUpDiscount.IsDeleted)
                {
                    var matchingOrderDiscount = order.Discounts.Any(i => i.DiscountId == levelUpDiscount.Id);
                    if (matchingOrderDiscount)
                    {
                        _messageBox.Show(Properties.Resources.CannotRefundWithLevelUpDiscountApplied);
                        return false;
                    }
                }
            }

            return true;
        }

        public override bool CanRunSale(Pos.State.Order order)
        {
            // A sale is offered only when the order has an account number and a discount id is
            // configured; a null order gives false.
            var accountNumber = !string.IsNullOrEmpty(order?.CustomerAccountNumber);
            var intializedDiscountId = _levelUpExternalOptions?.DiscountId != null;

            if(accountNumber && intializedDiscountId)
            {
                //external payment is available only if the order doesn't have existing external payments
                return !order.Payments.Any(i => i.Type == PaymentType.External && !i.Deleted);
            }

            return false;

        }

        public override bool Lookup(Pos.State.Order order, Pos.State.Ordering.CustomerIdentificationMethod identificationMethod, string customerId)
        {


            // Unlike LookupByCustomerId, this does not call the service; it only checks the same
            // "LU.*LU" pattern and stores the id for Sale to use.
            var lookupRegEx = new Regex("LU.*LU", RegexOptions.Compiled);
            var lookupRegExSuccess = lookupRegEx.Match(customerId).Success;
            if (lookupRegExSuccess)
            {
                // remove the existing account number, if there is one already
                order.AdditionalData?.RemoveAll(x => x.Name == _customerAccountNumber);
                // Creating the collection when it is absent means the Add below always runs, and
                // the removal above keeps at most one entry under this key.
                order.AdditionalData = order.AdditionalData ?? new NameValuePairs();
                order.AdditionalData?.Add(new NameValuePair(_customerAccountNumber, customerId));

                return true;
            }

              return false;
        }


        /// <summary>
        /// Acts only when the order carries the LevelUp external payment discount and has active
        /// items; otherwise it returns true and charges nothing. It charges the whole balance and
        /// posts the result as a payment on the given till.
        /// </summary>
        public override bool CloseOrder(Pos.State.Order order, int tillNumberToUse)
        {
            var client = PosWindowsClient.ClientInterface;
            SaleResult saleResult = null;
            var discount = GetExternalPaymentDiscount(order);
            if (discount != null && order.GetActiveItems().Any())
            {
                // For example, a balance of -2.00 with any undeleted payment stops the close
                // before any charge is made.
                if (order.Balance < decimal.Zero && order.Payments.Any(i => !i.Deleted))
                {
                    PosClientMessageBox.Show(Properties.Resources.Cancel);
                    return false;
                }
                var transactionInfo = new ExternalPaymentTransactionInfo();
                transactionInfo.SetCashierName(client.CurrentEmployee?.FullName);
                try
                {
                    // Only ExternalPaymentException is caught around the charge; other exception
                    // types leave this method.
                    WindowController.PerformWaitAction(Properties.Resources.ContactingLevelUp, () =>
                    {
                        saleResult = Sale(transactionInfo, order, order.Balance);
                    });
                }
                catch (ExternalPaymentException ex)
                {
                    PosClientMessageBox.Show($"{string.Format(Properties.Resources.LevelUpErrorEncountered, ex.Message)}");
                    return false;
                }
                // No payment is posted unless the app's discount matches the discount on the
                // order exactly; an approved charge that does not match is refunded. A null
                // result also counts as a mismatch.
                if (saleResult?.DiscountAmount != discount.Amount)
                {
                    PosClientMessageBox.Show(Properties.Resources.ApprovedLevelUpDiscountAmountIsDifferent);
                    if (saleResult != null)
                        Refund(new ExternalPayment(-1, 0, order.TillNumber, saleResult.AuthorizedAmount, saleResult.TipAmount,
                            client.BusinessDate, DateTime.UtcNow, client.CurrentEmployeeId, transactionInfo.AdditionalData), true);
                    return false;
                }

                // First throws when no undeleted external tender exists, and at this point the
                // charge has already been approved.
                var csDefaultTender = client.Tenders.Values.First(i => i.Type == TenderType.External && !i.IsDeleted);

                var payment = new ExternalPayment(-1, csDefaultTender.Id, order.TillNumber, saleResult.AuthorizedAmount, saleResult.TipAmount,
                    client.BusinessDate, DateTime.UtcNow, client.CurrentEmployeeId, transactionInfo.AdditionalData);

                var additionalInfo = new State.Data.ApplyExternalPaymentInfo(payment.AdditionalData);
                try
                {
                    // The till number is copied into a local that the retry lambda captures.
                    var tillNumber = tillNumberToUse;
                    _retryHelper.Execute(() =>
                        client.ApplyPayment(order.Id, payment.TenderId, payment.Amount, payment.TipAmount, tillNumber, additionalInfo, PaymentSource.Default, false), Payment.Common.Properties.Resources.UpdatingPaymentOnTheOrder);
                }
                catch(ClientException ce)
                {
                    PosClientMessageBox.Show(ce.Message);
                    // A client error after approval reverses the charge, using the tender's
                    // authorization flag, and the close reports failure.
                    Refund(payment, csDefaultTender.RequiresAuthorization);
                    return false;
                }
                catch(AggregateException ae)
                {
                    RefundPayment(payment, ae, csDefaultTender.RequiresAuthorization);
                    return false;
                }

            }
            return true;
        }

        /// <summary>
        /// Shows the error and logs it as critical, then attempts the refund. Any exception from
        /// the refund is logged and not rethrown, so callers can always return normally after
        /// calling it.
        /// </summary>
        private void RefundPayment(ExternalPayment payment, AggregateException exception, bool requiresAuthorization)
        {
            PosClientMessageBox.Show(Payment.Common.Properties.Resources.ErrorUpdatingPaymentOnTheOrder);

            // log exception
            _logger.LogCritical(exception, Payment.Common.Properties.Resources.ErrorUpdatingPaymentOnTheOrder);
            
            // do the auto-refund
            try
            {
                Refund(payment, requiresAuthorization);
            }
            catch (Exception ex)
            {
                // log refund exceptions
                _logger.LogCritical(ex, ex.Message);
            }
        }

        public override bool Refund(ExternalPayment payment, bool requiresAuthorization)
        {
            // A missing or empty "uuid" entry becomes an empty string, which is still passed to
            // the base Refund.
            var refNum = payment.AdditionalData.GetValue("uuid");
            var uuid = string.IsNullOrEmpty(refNum) ? string.Empty : refNum;
            try
            {
               // The base Refund runs inside the wait action. Only ExternalPaymentException turns
               // into false; any other exception leaves this method.
               _windowControllerWrapper.PerformWaitAction(ExternalPayments.Properties.Resources.ContactingProcessor, () =>
               {
                   Refund(uuid);
               });
                return true;
            }
            catch (ExternalPaymentException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Refunds the payment, then returns a payment that reverses it. For example, amount 25.00
        /// with tip 3.00 gives -25.00 and -3.00, with id 0 and a clone of the additional data. A
        /// failed refund, or any exception (which is logged), returns null.
        /// </summary>
        public override IPayment RemoveDeposit(ExternalPayment payment, Pos.Tender tender, int tillNumber)
        {
            try
            {
                if (Refund(payment, tender.RequiresAuthorization))
                {
                    var client = PosWindowsClient.ClientInterface;
                    return new ExternalPayment(0,
                        tender.Id,
                        tillNumber,
                        -payment.Amount,
                        -payment.TipAmount,
                        client.BusinessDate,
                        DateTime.Now,
                        client.CurrentEmployeeId,
                        payment.AdditionalData.Clone());
                }
            }
            catch (Exception ex)
            {
                LogError(ex, nameof(RemoveDeposit));
            }
            return null;
        }

        /// <summary>
        /// Runs the full sale: finds the customer, applies the discount, works out the amount,
        /// optionally prompts for it, charges, and posts a payment or a deposit. It returns null
        /// when cancelled or failed, false when a disallowed tip forced a refund, and true on
        /// success or when nothing is owed.
        /// </summary>
        public override bool? Sale(Pos.ExternalPayments.ExternalPaymentSaleParameters externalPaymentSaleParameters, ref decimal calculatedPaymentAmount, ref int paymentId, out bool reTender)
        {
            reTender = false;
            var client = PosWindowsClient.ClientInterface;
            // CustomerAccountNumber on the order takes precedence over the code that Lookup stored
            // in the additional data.
            string lookupString = externalPaymentSaleParameters.order.CustomerAccountNumber ?? externalPaymentSaleParameters.order.AdditionalData?.GetValue(_customerAccountNumber);
            var lookupResult = string.IsNullOrEmpty(lookupString) ? LookupCustomer(externalPaymentSaleParameters.order,externalPaymentSaleParameters.isFutureDateOrder) : LookupByCustomerId(externalPaymentSaleParameters.order, CustomerIdentificationMethod.Manual, lookupString);
            // The stored code is removed whatever the lookup returned, so a later attempt without
            // CustomerAccountNumber goes to the QR scan.
            externalPaymentSaleParameters.order.AdditionalData?.RemoveAll(x => x.Name == _customerAccountNumber);

            if (lookupResult == null)
            {
                return null;
            }

            // A result with a zero discount amount applies no discount, but the sale still
            // continues.
            bool isLevelUpDiscountApplied = lookupResult.DiscountAmount > 0M;
            if (isLevelUpDiscountApplied)
            {
                // remove any existing LevelUp discount on the order before applying the new one
                var discount = externalPaymentSaleParameters.order.GetActiveDiscounts().Where(x => x.DiscountId == lookupResult.DiscountId).FirstOrDefault();

                if (discount != null)
                {
                    client.RemoveDiscounts(externalPaymentSaleParameters.order.Id, new IdList() { discount.Id });
                }
                _orderingFunctionHelper.ApplyDiscount(externalPaymentSaleParameters.order, client.Discounts.GetById(lookupResult.DiscountId), lookupResult.DiscountAmount, new IdList(), client.CurrentEmployeeId, State.Ordering.DiscountSource.LoyaltyAward);
            }
            // If the discount now covers everything owed, the calculated amount is zero and Sale
            // returns true without charging.
            calculatedPaymentAmount = Payment.Common.OrderingPaymentClient.Instance.PaymentHelper.GetCalculatedPaymentAmount(externalPaymentSaleParameters.order, externalPaymentSaleParameters.isFutureDateOrder, client.Options.FutureOrdering.RequiredDepositPercent);

            if (calculatedPaymentAmount == decimal.Zero)
                return true;
     
            var tenderAmount = externalPaymentSaleParameters.amount;
            var tipAmount = 0.0m;
            // A tender default amount replaces the passed amount. Otherwise an amount of 0 means
            // the full calculated amount, and the amount window is shown only when this tender is
            // the original tender.
            if (externalPaymentSaleParameters.tender.DefaultAmount != 0)
            {
                tenderAmount = Payment.Common.OrderingPaymentClient.Instance.PaymentHelper.GetDefaultPaymentAmount(externalPaymentSaleParameters.tender, externalPaymentSaleParameters.order);
            }
            else
            {
                if (tenderAmount == 0)
                    tenderAmount = calculatedPaymentAmount;

                if (externalPaymentSaleParameters.tender.Id == externalPaymentSaleParameters.originalTenderId)
                {
                    var paymentWindow = new Payment.Common.NonCreditPaymentWindow(false, externalPaymentSaleParameters.tender.AllowChange, externalPaymentSaleParameters.tender.AllowTips, externalPaymentSaleParameters.order.Balance, externalPaymentSaleParameters.order.Total, tenderAmount, externalPaymentSaleParameters.tender.Name,0m, _orderingValidationHelper);
                    var dialog = paymentWindow.ShowDialog();
                    // Cancelling the amount window ends the sale with null before any charge.
                    if (!dialog.Value)
                        return null;
                    tenderAmount = paymentWindow.PaymentAmount;
                    tipAmount = paymentWindow.TipAmount;
                }
            }

            // For example, a balance of 20.00 and an amount of 25.00 on a tender that gives no
            // change is rejected before LevelUp is contacted.
            if (!externalPaymentSaleParameters.tender.AllowChange && tenderAmount > externalPaymentSaleParameters.order.Balance)
            {
                PosClientMessageBox.Show(Payment.Common.Properties.Resources.TenderChangeNotAllowed);
                return null;
            }


            decimal authorizedAmount;
            ExternalPayment payment = null;
            ExternalPaymentTransactionInfo transactionInfo = new ExternalPaymentTransactionInfo();
           
            transactionInfo.SetCashierName(client.CurrentEmployee?.FullName);
            try
            {
                // Both authorizedAmount and tipAmount are replaced by the sale result inside the
                // wait action, so the tip from the window is not what gets charged.
                authorizedAmount = 0;
                WindowController.PerformWaitAction(Properties.Resources.ContactingLevelUp, () =>
                {
                    var saleResult = Sale(transactionInfo, externalPaymentSaleParameters.order, tenderAmount);
                    authorizedAmount = saleResult.AuthorizedAmount;
                    tipAmount = saleResult.TipAmount;
                });

                // With the NoDevice processor the payment records employee 0 instead of the
                // current employee.
                var employeeId = client.Options.Payment.ExternalPayment.Processor == ExternalProcessorType.NoDevice ? 0 : client.CurrentEmployeeId;
                payment = new ExternalPayment(paymentId, externalPaymentSaleParameters.tender.Id, externalPaymentSaleParameters.tillNumber, authorizedAmount, tipAmount,
                                client.BusinessDate, DateTime.UtcNow, employeeId, transactionInfo.AdditionalData);

            }
            catch (ExternalPaymentException e)
            {
                PosClientMessageBox.Show(string.Format(Properties.Resources.LevelUpErrorEncountered, e.Message));
                return null;
            }
            catch (Syrator.Credit.CardProcessorCommunicationException cpce)
            {
                PosClientMessageBox.Show(UserMessage.GetForException(cpce));
                return null;
            }

            // If the service returns a tip but the tender disallows tips, the charge is refunded
            // with authorization required and false is returned.
            if (!externalPaymentSaleParameters.tender.AllowTips && tipAmount != 0)
            {
                PosClientMessageBox.Show(Payment.Common.Properties.Resources.TenderTipNotAllowed);
                Refund(payment, true);
                return false;
            }

            try
            {
                // A future-dated order that has not been sent records a deposit instead of a
                // payment, and in that branch paymentId is left unchanged.
                if (externalPaymentSaleParameters.isFutureDateOrder && !externalPaymentSaleParameters.order.Sent)
                {
                    var orderDeposit = new OrderDeposit()
                    {
                        Id = payment.Id,
                        Payment = payment,
                        Amount = payment.Amount,
                        BusinessDateAccepted = (client as State.DataSet).BusinessDate,
                        DepositTime = DateTime.UtcNow,
                        EmployeeId = client.CurrentEmployeeId,
                        TenderId = externalPaymentSaleParameters.tender.Id
                    };
                    client.AddOrderDeposit(externalPaymentSaleParameters.order.Id, orderDeposit, 0, externalPaymentSaleParameters.tillNumber);
                }
                else
                {
                    var additionalInfo = new State.Data.ApplyExternalPaymentInfo(payment.AdditionalData);
                    // The id returned by ApplyPayment is written back through the ref parameter to
                    // the caller.
                    paymentId = _retryHelper.Execute(() =>
                        client.ApplyPayment(externalPaymentSaleParameters.order.Id, payment.TenderId, payment.Amount, payment.TipAmount, externalPaymentSaleParameters.tillNumber, additionalInfo, PaymentSource.Default, false), Payment.Common.Properties.Resources.UpdatingPaymentOnTheOrder);
                }
     
            }
            catch (ClientException ce)
            {
                PosClientMessageBox.Show(ce.Message);
                // A failure to post after the charge was approved triggers a refund, so the order
                // shows no payment and the customer is not charged.
                Refund(payment, externalPaymentSaleParameters.tender.RequiresAuthorization);
                return null;
            }
            catch (AggregateException ae)
            {
                RefundPayment(payment, ae, externalPaymentSaleParameters.tender.RequiresAuthorization);
                return null;
            }

            // When a tender other than the original one was used, a positive payment is reported
            // to the cashier. reTender is set when a balance still remains, so the caller can take
            // another tender.
            if (externalPaymentSaleParameters.tender.Id != externalPaymentSaleParameters.originalTenderId)
            {
                if (payment.Amount > 0)
                {
                    PosClientMessageBox.Show($"{(externalPaymentSaleParameters.order.Balance == 0 ? Properties.Resources.LevelUpWasUsedToFulfillOrderBalance : Properties.Resources.LevelUpWasUsedToFulfillPartialOrderBalance)} {Properties.Resources.LevelUpFulfillmentReversalInstructions}");
                }

                if (externalPaymentSaleParameters.order.Balance > 0)
                {
                    reTender = true;
                }
            }
            return true;
        }
    }
}
