/*
 * Changes the base amount and tip of a payment already on the current order. Execute runs the
 * steps in a fixed order: it loads and checks the order, payment and tender; shows a dialog chosen
 * by tender type to collect new amounts; validates them; resolves and checks the till; sends
 * authorized card adjustments through the payment service redirector; then applies the change
 * through the client interface and prints card drafts. The fields _order, _payment, _tender,
 * _amount and _tip are set by the early steps and read by the later ones, so the steps cannot be
 * reordered or called alone. Every failed check returns false, usually after showing a message
 * box.
 */
using System;
using System.Windows;
using Pos.Ordering;
using Pos.Windows.Exceptions;
using Pos.Windows.Ordering.Helper;
using Pos.State;
using Pos.State.Data;
using Pos.State.Ordering;
using Pos.Windows.Ordering.Printing;
using Pos.Windows.Ordering.ViewModels;
using Payment;
using Pos.Hardware;
using Payment.Common;
using Syrator.Credit;
using Pos.Windows.Common;

namespace Pos.Windows.Ordering.PosActions
{
    /// <summary>
    /// Per-run state lives in fields rather than being passed between methods, so the same instance
    /// is reused across runs only because each Execute overwrites those fields before reading them.
    /// </summary>
    internal class AdjustPaymentOperationHandler
    {
        /// <summary>
        /// New base amount chosen in the dialog. The redirector can still change it through its ref
        /// parameter during Execute.
        /// </summary>
        private decimal _amount;
        private readonly IClientInterface _clientInterface;
        private readonly ICreditCardService _creditCardService;
        private readonly IGiftCardService _giftCardService;
        private Order _order;
        private IPayment _payment;
        private readonly IPaymentDeviceService _paymentDeviceService;
        private readonly IPaymentServiceRedirector _paymentServiceRedirector;
        private readonly Pos.Settings.ILocationSettings _settings;
        private Tender _tender;
        /// <summary>
        /// New tip chosen in the dialog. Like _amount, the redirector can change it by ref.
        /// </summary>
        private decimal _tip;

        internal AdjustPaymentOperationHandler(Window ownerWindow, IClientInterface clientInterface, Pos.Settings.ILocationSettings settings, ICreditCardService creditCardService, IGiftCardService giftCardService, IPaymentServiceRedirector paymentServiceRedirector, IPaymentDeviceService paymentDeviceService)
        {
            _clientInterface = clientInterface;
            _settings = settings;
            _creditCardService = creditCardService;
            _giftCardService = giftCardService;
            _paymentServiceRedirector = paymentServiceRedirector;
            _paymentDeviceService = paymentDeviceService;
        }

        /// <summary>
        /// Whether the card dialog lets the user change the base amount, or only the tip. Device
        /// and external-processor payments depend on the device service, and register (Default) payments on
        /// the tender type. Any other source, or a register tender other than credit or gift card,
        /// throws NotSupportedException.
        /// </summary>
        private bool CanBaseAmountBeEdited()
        {
            switch (_payment.Source)
            {
                case PaymentSource.PaymentDevice:
                case PaymentSource.ExternalProcessor:
                    {
                        // Comparing with true makes a missing device service count as "not
                        // supported" instead of throwing.
                        return _paymentDeviceService?.IsAdjustBaseAmountSupported == true;
                    }
                case PaymentSource.Default:
                    switch (_tender.Type)
                    {
                        case TenderType.CreditCard:
                            // With no credit card service, the base amount stays locked and only
                            // the tip can be edited.
                            return _creditCardService?.CanAdjustBaseAmount ?? false;

                        case TenderType.GiftCard:
                            return false;

                        default:
                            throw new NotSupportedException();
                    }
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Does not save order. Calling of this function is expected to be followed by saving call.
        /// </summary>
        internal bool Execute()
        {
            if (!InitializeAndValidate())
            {
                return false;
            }
            if (!PromptForAdjustmentAmounts())
            {
                return false;
            }
            if (!ValidateAmounts())
            {
                return false;
            }
            // Fetched again here because InitializeAndValidate only checks that a till number
            // exists and throws the value away.
            int tillNumber;
            if (!OrderingFunctionHelper.TryGetAdjustmentTillNumber(_payment, _order, out tillNumber))
            {
                return false;
            }
            bool isCardType = (_tender.Type == TenderType.CreditCard) ||
                              (_tender.Type == TenderType.GiftCard);
            AdjustPaymentInfo processorData = null;
            string processor = null;
            short terminalTransactionNumber = 0;
            // Keeps the dialog amounts before the redirector may rewrite _amount and _tip by ref,
            // so both versions can be compared later.
            decimal newBaseAmount = _amount;
            decimal newTipAmount = _tip;
            if (isCardType && _tender.RequiresAuthorization)
            {
                // Only an explicit false from the redirector aborts. If the redirector is null,
                // null == false is false, so the adjustment goes on with no processor data.
                if (_paymentServiceRedirector?.AdjustPayment(ref _amount, ref _tip, _payment, _order, _tender, out processor,
                                                                     out terminalTransactionNumber, out processorData) == false)              
                {
                    return false;
                }
            }
            else
            {
                // Payments that are not authorized card payments carry no terminal transaction
                // number.
                terminalTransactionNumber = 0;
            }
            int currentEmployeeId = _clientInterface.CurrentEmployeeId;
            int currentTerminalId = _clientInterface.CurrentTerminalId;
            var settings = _clientInterface.Settings;
            var state = _clientInterface.State;
            EmployeeState employeeState = state.GetEmployeeState(currentEmployeeId);
            // In training mode the job skips the till and drawer checks below. The till-use check
            // at CanUseTill still applies.
            bool training = settings.Jobs.GetById(employeeState.CurrentJob.JobId).Training;
            if (!training)
            {
                int applicableTillNumber = Pos.State.TillManagement.TillHelper.GetApplicableTillNumber(state, settings, currentTerminalId, currentEmployeeId, _order.Id);
                CashDrawer terminalPublicDrawer = Pos.State.TillManagement.TillHelper.GetTerminalPublicDrawer(currentTerminalId, settings, state);
                var securityLevel = settings.SecurityLevels.GetById(employeeState.CurrentJob.SecurityLevelId);
                // The employee is blocked only when all three hold: no applicable till, no public
                // drawer at the terminal, and no right to use other people's tills.
                if ((applicableTillNumber <= 0) && (terminalPublicDrawer == null) && 
                    (!securityLevel.CanUseOthersTills))
                {
                    // A self-banking shift gets a message about the missing till; otherwise the
                    // message is about the terminal's cash drawer.
                    if (employeeState.Shifts?.CurrentShift?.SelfBanking == true)
                    {
                        PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.NoTillAssignedToSelfBankingEmployee);
                    }
                    else
                    {
                        PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.NoCashDrawerAssignedAtTerminal);
                    }
                    return false;
                }
            }
            if (!Pos.State.TillManagement.TillHelper.CanUseTill(tillNumber, currentTerminalId, currentEmployeeId, settings, state))
            {
                PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.CannotUsePaymentTill);
                return false;
            }
            // Receives both the amounts after the redirector call and the ones captured before it.
            Helper.AdjustmentHelper.ValidateAdjustmentAmounts(_amount, _tip, newBaseAmount, newTipAmount);
            try
            {
                // Only ClientException is caught and shown to the user. Any other exception
                // propagates to the caller.
                _clientInterface.AdjustPayment(_order.Id, _payment.Id, tillNumber, _amount, _tip, processor, terminalTransactionNumber, processorData);
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                return false;
            }
            // The guard matters because PrintCardDrafts throws NotSupportedException for tenders
            // that are not cards.
            if (isCardType)
            {
                PrintCardDrafts();
            }
            return true;
        }

        private bool InitializeAndValidate()
        {
            // Only a closed order is rejected here. A null order is not reported at this step.
            _order = OrderController.GetCurrent();
            if ((_order != null) && _order.Closed)
            {
                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.AdjustPaymentOnClosedOrder);
                return false;
            }
            // A false result aborts silently. A true result with a null payment means nothing was
            // selected, which gets its own message below.
            if (!OrderingFunctionHelper.GetWorkingPayment(out _payment))
            {
                return false;
            }
            if (_payment == null)
            {
                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.SelectPaymentToAdjust);
                return false;
            }
            _tender = _settings.Tenders.GetById(_payment.TenderId);
            if (_tender == null)
            {
                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.InvalidTender);
                return false;
            }
            if (!Pos.State.Ordering.PaymentHelper.SupportsAdjustments(_payment.Type, _tender))
            {
                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.PaymentTypeDoesNotSupportAdjustments);
                return false;
            }
            // A device payment is rejected when the service reports that neither tip nor base
            // amount can be adjusted. If the service is null, both comparisons are false and the
            // payment passes. A gift-card payment is rejected when its tender disallows tips.
            if (((_payment.Source == PaymentSource.PaymentDevice) &&
                 (_paymentDeviceService?.IsAdjustTipAmountSupported == false) && 
                 (_paymentDeviceService?.IsAdjustBaseAmountSupported == false)) ||
                ((_payment.Type == PaymentType.GiftCard) && !_tender.AllowTips))
            {
                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.CannotAdjustPayment);
                return false;
            }
            int tillNumber;
            // Checked here so the user is stopped before any dialog appears. The number itself is
            // taken again in Execute.
            if (!OrderingFunctionHelper.TryGetAdjustmentTillNumber(_payment, _order, out tillNumber))
            {
                return false;
            }
            // Prior deposits and refunds are rejected only after the tender and till checks, so
            // those messages take precedence.
            if (_payment.WasDeposit)
            {
                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.CannotAdjustPriorDeposit);
                return false;
            }
            if (_payment.IsRefund)
            {
                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.CannotAdjustRefundPayment);
                return false;
            }
            return true;
        }

        private void PrintCardDrafts()
        {
            if ((_tender.Type == TenderType.CreditCard) ||
                (_tender.Type == TenderType.GiftCard))
            {
                bool canPrintDraft;
                // Register (Default) payments can always print a draft. Device and processor
                // payments ask the device service, and a missing service means no draft.
                switch (_payment.Source)
                {
                    case PaymentSource.PaymentDevice:
                    case PaymentSource.ExternalProcessor:
                        {
                            canPrintDraft = _paymentDeviceService?.CanPrintDraft(_payment.Type) ?? false;
                            break;
                        }
                    case PaymentSource.Default:
                        canPrintDraft = true;
                        break;
                    default:
                        throw new NotSupportedException();
                }
                // Printing also needs a local printer. If either condition fails, the draft is
                // skipped quietly and the adjustment still counts as successful.
                if (canPrintDraft && OrderingUIHelper.CheckLocalPrinter())
                {
                    OrderingPrintHelper.PrintDraft(_order, _payment.Id, true);
                }
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        private bool PromptForAdjustmentAmounts()
        {
            // House-account payments return false with no dialog, which cancels the adjustment
            // without a message.
            switch (_tender.Type)
            {
                case TenderType.Cash:
                case TenderType.Check:
                case TenderType.Coupon:
                case TenderType.DustyBag:
                    return PromptForNonCardAmounts();

                case TenderType.CreditCard:
                    return PromptForCreditCardAmounts();

                case TenderType.GiftCard:
                    return PromptForGiftCardAmounts();

                case TenderType.HouseAccount:
                    // Any tender type not listed here throws NotSupportedException.
                    return false;

                default:
                    throw new NotSupportedException();
            }
        }

        private bool PromptForCreditCardAmounts()
        {
            if (_tender.RequiresAuthorization)
            {
                // The cast relies on credit-card tenders always carrying a CreditCardPayment. Any
                // other payment object throws InvalidCastException.
                CreditCardPayment payment = (CreditCardPayment)_payment;
                bool canEditBaseAmount = CanBaseAmountBeEdited();
                // The masked number is preferred. If it is blank, the card token is shown instead,
                // and an empty string if the token is null.
                string cardNumber = string.IsNullOrWhiteSpace(payment.MaskedCardNumber) ? payment.CardToken ?? string.Empty : payment.MaskedCardNumber;

                var ccWindow = new CreditCardWindow(OrderingFunctionHelperProxy.Instance, OrderingValidationHelper.Instance, true)
                {
                    AdjustingTip = true,
                    AllowTips = _tender.AllowTips,
                    AreVoiceApprovalsSupported = _creditCardService?.AreVoiceApprovalsSupported ?? false,
                    IsTrack2Required = _creditCardService?.IsTrack2Required ?? false,
                    CanEditBaseAmount = canEditBaseAmount,
                    CardNumber = cardNumber,
                    CardType = _tender.CardType,
                    ExpirationDate = "XXXX",
                    OrderBalance = _order.Balance,
                    OrderTotal = _order.Total,
                    PaymentAmount = _payment.Amount,
                    TenderType = _tender.Type,
                    TipAmount = _payment.TipAmount
                };
                ccWindow.ShowCardData();
                // ShowDialog returns a nullable bool. Only an explicit true accepts the entered
                // amounts.
                if (ccWindow.ShowDialog().Value)
                {
                    _amount = ccWindow.PaymentAmount;
                    _tip = ccWindow.TipAmount;
                    return true;
                }
                return false;
            }
            // Credit cards that need no authorization use the generic amount dialog.
            return PromptForNonCardAmounts();
        }

        private bool PromptForGiftCardAmounts()
        {
            if (_tender.RequiresAuthorization)
            {
                // As with credit cards, the cast assumes a gift-card tender always carries a
                // GiftCardPayment.
                GiftCardPayment giftCardPayment = (GiftCardPayment)_payment;
                bool canEditBaseAmount = CanBaseAmountBeEdited();
                
                var gcWindow = new GiftCardWindow(_giftCardService, OrderingFunctionHelperProxy.Instance, OrderingValidationHelper.Instance, 
                                                  _paymentDeviceService, true)
                {
                    AdjustingTip = true,
                    AllowTips = _tender.AllowTips,
                    CanEditBaseAmount = canEditBaseAmount,
                    CardNumber = Syrator.Credit.CardHelper.MaskNumber(giftCardPayment.CardNumber),
                    OrderBalance = _order.Balance,
                    OrderTotal = _order.Total,
                    PaymentAmount = _payment.Amount,
                    TipAmount = _payment.TipAmount
                };
                gcWindow.ShowCardData();
                if (gcWindow.ShowDialog().Value)
                {
                    _amount = gcWindow.PaymentAmount;
                    _tip = gcWindow.TipAmount;
                    return true;
                }
                return false;
            }
            // Gift cards that need no authorization fall back to the generic amount dialog.
            return PromptForNonCardAmounts();
        }

        private bool PromptForNonCardAmounts()
        {
            // For gift card, credit card and DustyBag tenders, tips are editable only when the
            // tender allows both tips and register tip adjustment. Other tenders need only
            // AllowTips.
            bool allowTipsEditing = (_tender.Type == TenderType.GiftCard) ||
                                    (_tender.Type == TenderType.CreditCard) || 
                                    (_tender.Type == TenderType.DustyBag)
                                        ? (_tender.AllowTips && _tender.AllowTipAdjustOnRegister)
                                        : _tender.AllowTips;
            bool isCash = _tender.Type == TenderType.Cash;
            // Adds this payment back to the balance, giving what was due without it. For example,
            // a balance of 5 and a payment of 20 give 25.
            decimal previousPaymentsTotal = _order.Balance + _payment.Amount;
            var nonCCWindow = new NonCreditPaymentWindow(isCash, _tender.AllowChange, allowTipsEditing, previousPaymentsTotal,
                                                               _order.Total, _payment.Amount, _tender.Name, _payment.TipAmount, OrderingValidationHelper.Instance);
            if (nonCCWindow.ShowDialog().Value)
            {
                _amount = nonCCWindow.PaymentAmount;
                _tip = nonCCWindow.TipAmount;
                return true;
            }
            return false;
        }

        private bool ValidateAmounts()
        {
            // An adjustment that changes neither amount is treated as a cancel, with no message.
            if ((_payment.Amount == _amount) && (_payment.TipAmount == _tip))
            {
                return false;
            }
            // A zero or negative base amount is rejected silently.
            if (_amount <= 0M)
            {
                return false;
            }
            decimal previousPaymentsTotal = _order.Balance + _payment.Amount;
            // Without change allowed, the new amount cannot exceed what is due. For example, a
            // balance of 0 with a payment of 30 gives 30, so a new amount of 35 is refused.
            if (!_tender.AllowChange && (_amount > previousPaymentsTotal))
            {
                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.TenderChangeNotAllowed);
                return false;
            }
            // If nothing was due even before this payment, there is nothing to pay, so the
            // adjustment is refused.
            if (previousPaymentsTotal <= 0M)
            {
                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.NoBalanceDue);
                return false;
            }
            // A zero tip skips the tip-percentage check entirely.
            if ((_tip != 0M) && !Helper.AdjustmentHelper.ValidateTipPercent(_tip, _amount, _tender))
            {
                return false;
            }
            return true;
        }
    }
}
