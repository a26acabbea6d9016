/*
 * Records one payment event against an existing order in the shared point-of-sale state. Validate
 * runs the payment validator, looks up the order and tender into _order and _tender, and checks
 * the payment id, house account and till rules. Process and its helpers read those two fields, so
 * Validate has to have run first. Process sets the order's till number, builds a tender-specific
 * payment from the additional info, adds it to the order, has the state processor redistribute
 * change, updates tender and till totals, checks terminal transaction numbers for card-type
 * tenders and reports the order as modified. Many steps differ by the state's CurrentStateVersion.
 */
using System;
using Syrator;
using Syrator.Collections.Generic;
using Syrator.Foundation;
using Pos.Settings;
using Pos.State.Data;
using Pos.State.Ordering;
using Pos.State.Validation;
using Pos.State.Validation.Operations;
using Pos.Utilities;

namespace Pos.State.Processing
{
    internal class ApplyPaymentEventProcessor : EventProcessor
    {
        private readonly ApplyPaymentInfo _additionalInfo;
        private readonly decimal _amount;
        private readonly DateTime _businessDate;
        private readonly int _employeeId;
        private readonly bool _endOfDayTriggered;
        private Order _order;
        private readonly long _orderId;
        private readonly int _id;
        private readonly bool _isRefund;
        private readonly PaymentSource _paymentSource;
        private readonly ILocationSettings _settings;
        private readonly IState _state;
        private readonly StateProcessor _stateProcessor;
        private readonly int _terminalId;
        private Tender _tender;
        private readonly int _tenderId;
        private readonly int _tillNumber;
        private readonly DateTime _time;
        private readonly decimal _tip;
        
        internal ApplyPaymentEventProcessor(int id, DateTime time, DateTime businessDate, int terminalId, int employeeId, long orderId, int tenderId,
            int tillNumber, decimal amount, decimal tip, ApplyPaymentInfo additionalInfo, PaymentSource paymentSource, IState state,
            ILocationSettings settings, StateProcessor stateProcessor, bool endOfDayTriggered)
        {
            _id = id;
            _time = time;
            _businessDate = businessDate;
            _terminalId = terminalId;
            _employeeId = employeeId;
            _orderId = orderId;
            _paymentSource = paymentSource;
            _settings = settings;
            _tenderId = tenderId;
            _tillNumber = tillNumber;
            _amount = amount;
            _tip = tip;
            _additionalInfo = additionalInfo;
            _state = Guard.ArgumentNotNull(state, "state");
            _stateProcessor = Guard.ArgumentNotNull(stateProcessor, "stateProcessor");
            // A negative amount or a negative tip marks the event as a refund; for example amount
            // 10.00 with tip -1.00 still counts as a refund, and UpdateTillTotals then uses the
            // return counters instead of the purchase counters.
            _isRefund = _amount < 0m || _tip < 0m;
            _endOfDayTriggered = endOfDayTriggered;
        }
   
        private void ApplyPaymentToOrder()
        {
            EnsureEmployeeTill();

            // Moves the order's next unique id past this payment's id, so payment id 41 leaves 42
            // as the next one.
            _order.NextUniqueId = _id + 1;

            // From state version 39.089 onward the till number is reassigned only when the order
            // is a lane order, its current till is unowned, or that till belongs to this employee;
            // older states always overwrite it.
            if (_state.CurrentStateVersion >= 39.089m)
            {
                // Old orders have a TillNumber property of 0.
                var tillOwnerId = _order.TillNumber == 0 ? 0 : _state.Tills.GetByNumber(_order.TillNumber)?.OwnerEmployeeId;
                // A till number of 0 and a till number not found in the state both end up as owner
                // id 0, which counts as unowned below.
                var tillOwnerIdPositive = tillOwnerId ?? 0;
            
                // If this is not a lane order, don't change the till number if the order already has an owned till number.
                var updateTillNumber = _order.IsLaneOrder || tillOwnerIdPositive <= 0 || tillOwnerIdPositive == _employeeId;

                var tender = _state.Tenders.GetById(_tenderId);
                // From version 41.003 an external tender keeps the order on its current till, in
                // line with Validate, which skips the employee and order till checks for external
                // tenders at that version.
                if (updateTillNumber && _state.CurrentStateVersion >= 41.003m && tender != null && tender.Type == TenderType.External)
                {
                    updateTillNumber = false;
                }

                if (updateTillNumber)
                {
                    _order.TillNumber = _tillNumber;
                }
            }
            else
            {                
                _order.TillNumber = _tillNumber;
            }

            // The payment is added before RedistributeChange is called, so the state processor
            // receives the order with this payment already on it.
            var payment = CreatePayment();
            _order.AddPayment(payment, _state, _settings);

            _stateProcessor.RedistributeChange(_order, _employeeId, _time, _terminalId);

            // A till number of 0 means no till: tender and till totals are left unchanged, and
            // Validate skips the till checks in the same case.
            if (_tillNumber != 0)
            {
                UpdateTillTotals();
            }

            // Only state versions 50.004 and later recompute the order balance at this point.
            if (_state.CurrentStateVersion >= 50.004m)
            {
                _order.UpdateBalance(_settings);
            }
        }
        
        /// <summary>
        /// Maps the tender type to its payment class, reading the matching Apply*PaymentInfo
        /// subtype from _additionalInfo for the types that carry extra data; cash, check, gift
        /// certificate and house account pass null as the final argument, and any type not listed
        /// throws NotSupportedException.
        /// </summary>
        private IPayment CreatePayment()
        {
            switch (_tender.Type)
            {
                case TenderType.Cash:
                {
                    return new CashPayment(_id, _tenderId, _tillNumber, _amount, _tip, _businessDate, _time, _employeeId, null);
                }

                case TenderType.Check:
                {
                    var checkInfo = _additionalInfo as ApplyCheckPaymentInfo;
                    return new CheckPayment(_id, _tenderId, _tillNumber, _amount, _tip, checkInfo.CheckNumber, _businessDate, _time, _employeeId, null);
                }

                case TenderType.CreditCard:
                {
                    var ccInfo = _additionalInfo as ApplyCreditCardPaymentInfo;

                    // The pre-authorization flag is carried only for state version 49.0003 and
                    // later; earlier states record false whatever the info says.
                    var isPreAuthTransaction = _state.CurrentStateVersion >= 49.0003m && ccInfo.IsPreAuthTransaction;

                    return new CreditCardPayment(_id, _tenderId, _tillNumber, _amount, _tip, ccInfo.AuthorizationCode, ccInfo.ReferenceNumber,
                        ccInfo.AcquirerReferenceData, ccInfo.RecordNumber, _businessDate, _time, _employeeId, ccInfo.MerchantAccountType,
                        ccInfo.CardPresent, ccInfo.CardType, ccInfo.CardHolderName, ccInfo.ProcessTime, ccInfo.ProcessData,
                        ccInfo.IsSettled, ccInfo.Balance, ccInfo.CardToken, ccInfo.CardExpirationDate, ccInfo.AdditionalData,
                        ccInfo.MaskedCardNumber, ccInfo.Signature, ccInfo.SignatureMimeType, _paymentSource, isPreAuthTransaction);
                }

                case TenderType.Debit:
                {
                    var debitInfo = _additionalInfo as ApplyDebitPaymentInfo;
                    return new DebitPayment(_id, _tenderId, _tillNumber, _amount, _tip, debitInfo.AuthorizationCode, _businessDate, _time, _employeeId,
                        debitInfo.CardPresent, debitInfo.CardHolderName, debitInfo.ExpirationDate, debitInfo.AdditionalData,
                        debitInfo.MaskedCardNumber, debitInfo.CardToken, _paymentSource);
                }

                case TenderType.External:
                {
                    var externalInfo = _additionalInfo as ApplyExternalPaymentInfo;
                    // Non-empty additional data is passed as the result of Clone(); null or empty
                    // data becomes null on the payment.
                    var extAdditionalData = !externalInfo.AdditionalData.IsNullOrEmpty() ? externalInfo.AdditionalData.Clone() : null;
                    return new ExternalPayment(_id, _tenderId, _tillNumber, _amount, _tip, _businessDate, _time, _employeeId, extAdditionalData);
                }

                case TenderType.GiftCard:
                {
                    var giftCardInfo = _additionalInfo as ApplyGiftCardPaymentInfo;
                    return new GiftCardPayment(_id, _tenderId, _tillNumber, _amount, _tip, giftCardInfo.AuthorizationCode,
                        giftCardInfo.ReferenceNumber, _businessDate, _time, giftCardInfo.CardNumber, giftCardInfo.Balance, _employeeId,
                        giftCardInfo.MerchantAccountType, giftCardInfo.CardPresent, giftCardInfo.ProcessTime, giftCardInfo.AdditionalData,
                        giftCardInfo.Cvv, giftCardInfo.ExpirationDate, giftCardInfo.SecurityCode, _paymentSource);
                }

                case TenderType.GiftCertificate:
                {
                    return new GiftCertificatePayment(_id, _tenderId, _tillNumber, _amount, _tip, _businessDate, _time, _employeeId, null);
                }

                case TenderType.HouseAccount:
                {
                    var houseAccountInfo = _additionalInfo as ApplyHouseAccountPaymentInfo;
                    return new HouseAccountPayment(_id, _tenderId, _tillNumber, _amount, _tip, houseAccountInfo.AccountId,
                        houseAccountInfo.AccountNumber, _businessDate, _time, _employeeId, null);
                }

                case TenderType.Ebt:
                {
                    var ebtInfo = _additionalInfo as ApplyEbtPaymentInfo;

                    return new EbtCardPayment(_id, _tenderId, _tillNumber, _amount, _tip, ebtInfo.AuthorizationCode, ebtInfo.ReferenceNumber,
                        ebtInfo.RecordNumber, _businessDate, _time, _employeeId, ebtInfo.MerchantAccountType,
                        ebtInfo.CardPresent, ebtInfo.CardType, ebtInfo.CardHolderName, ebtInfo.ProcessTime, ebtInfo.ProcessData,
                        ebtInfo.IsSettled, ebtInfo.Balance, ebtInfo.CardToken, ebtInfo.CardExpirationDate, ebtInfo.AdditionalData,
                        ebtInfo.MaskedCardNumber, ebtInfo.Signature, ebtInfo.SignatureMimeType, _paymentSource);
                }

                default:
                    throw new NotSupportedException();
            }
        }
        
        /// <summary>
        /// Acts only for states older than version 15.0. If the employee's current job is table
        /// service and no till with this number exists yet, it creates one owned by the employee,
        /// using the cash tender id and the current shift's self-banking flag, and adds the number
        /// to the employee's tills. Newer states leave tills untouched here.
        /// </summary>
        private void EnsureEmployeeTill()
        {
            if (_state.CurrentStateVersion < 15.0m)
            {
                var employee = _state.GetEmployeeState(_employeeId);

                if (!_settings.Jobs.GetById(employee.CurrentJob.JobId).IsTableService)
                {
                    return;
                }

                if (_state.Tills.ContainsKey(_tillNumber))
                {
                    return;
                }

                var createdTill = new Till(_tillNumber, 0, _settings.Tenders.GetCashTenderId(), employee.Shifts.CurrentShift.SelfBanking)
                {
                    AssignedTime = _time,
                    OwnerEmployeeId = _employeeId,
                };

                _state.Tills.Add(_tillNumber, createdTill);
                employee.TillNumbers.Add(_tillNumber);
            }
        }

        /// <summary>
        /// Applies the payment first. Then, for credit card, gift card and EBT tenders, a non-zero
        /// terminal transaction number is passed to the state processor for checking, while 0 skips
        /// the check. The order is reported as modified last, after every change has been made.
        /// </summary>
        protected override void Process()
        {
            ApplyPaymentToOrder();

            if (_tender.Type == TenderType.CreditCard)
            {
                var ccInfo = _additionalInfo as ApplyCreditCardPaymentInfo;

                if (ccInfo.TerminalTransactionNumber != 0)
                {
                    _stateProcessor.CheckTerminalTransactionNumber(ccInfo.MerchantAccountType, _terminalId,
                        ccInfo.TerminalTransactionNumber);
                }
            }
            else if (_tender.Type == TenderType.GiftCard)
            {
                var gcInfo = _additionalInfo as ApplyGiftCardPaymentInfo;

                if (gcInfo.TerminalTransactionNumber != 0)
                {
                    _stateProcessor.CheckTerminalTransactionNumber(gcInfo.MerchantAccountType, _terminalId,
                        gcInfo.TerminalTransactionNumber);
                }
            }
            else if (_tender.Type == TenderType.Ebt)
            {
                var ebtInfo = _additionalInfo as ApplyEbtPaymentInfo;
                if (ebtInfo.TerminalTransactionNumber != 0)
                {
                    _stateProcessor.CheckTerminalTransactionNumber(ebtInfo.MerchantAccountType, _terminalId,
                        ebtInfo.TerminalTransactionNumber);

                }
            }

            _stateProcessor.OnOrderModified(_order, _time);
        }

        /// <summary>
        /// Fills _order and _tender, which Process and the helpers read. The ApplyPaymentValidator
        /// runs before these order and tender lookups.
        /// </summary>
        protected override void Validate()
        {
            var validator = new ApplyPaymentValidator(_terminalId, _employeeId, _orderId, _tenderId, _amount, _tip, _additionalInfo, _paymentSource, _settings, _state, _endOfDayTriggered);
            validator.Execute();

            _order = _state.Orders.GetById(_orderId);

            // A payment id that already exists on the order is rejected as DuplicateId, so a
            // replayed event fails here instead of adding a second payment.
            if (_order.GetPaymentById(_id) != null)
            {
                throw new StateValidationException(StateValidationErrorCode.DuplicateId);
            }

            _tender = _settings.Tenders.GetById(_tenderId);

            if (_tender.Type == TenderType.HouseAccount)
            {
                ValidateHouseAccount();
            }

            var stateValidator = StateValidatorFactory.Create(_settings, _state);
            if (_tillNumber != 0)
            {
                stateValidator.ValidateTill(_tillNumber);
                stateValidator.ValidateTillIsOpen(_tillNumber);
            }

            // Employee and order till checks apply only above version 14.0 and outside an
            // end-of-day run; from 41.003 external tenders skip them.
            if (_state.CurrentStateVersion > 14.0m && !_endOfDayTriggered)
            {
                if (_state.CurrentStateVersion >= 41.003m)
                {
                    if (_tender.Type != TenderType.External)
                    {
                        stateValidator.ValidateEmployeeTill(_employeeId, _terminalId, _tillNumber);
                        stateValidator.ValidateOrderTill(_orderId, _tillNumber);
                    }
                }
                else
                {
                    stateValidator.ValidateEmployeeTill(_employeeId, _terminalId, _tillNumber);
                    stateValidator.ValidateOrderTill(_orderId, _tillNumber);
                }
            }
        }

        /// <summary>
        /// From version 15.0 a house account payment needs a non-zero AccountId; earlier states
        /// accept any value.
        /// </summary>
        private void ValidateHouseAccount()
        {
            var hashAdditionalInfo = _additionalInfo as ApplyHouseAccountPaymentInfo;

            if (_state.CurrentStateVersion >= 15.0m)
            {
                if (hashAdditionalInfo.AccountId == 0)
                {
                    throw new StateValidationException(StateValidationErrorCode.HouseAccountNotFound);
                }
            }
        }
        
        /// <summary>
        /// Adds the amount to the tender's purchase or return counters and then to the till. Refund
        /// amounts are negative, so a -5.00 refund lowers ReturnAmount by 5.00. The tip counts
        /// toward till totals only for cash: cash 20.00 with tip 3.00 adds 23.00 to the till but
        /// only 20.00 to the tender state.
        /// </summary>
        private void UpdateTillTotals()
        {
            var tenderState = _state.GetTenderState(_tender.Id);

            if (_isRefund)
            {
                tenderState.ReturnCount++;
                tenderState.ReturnAmount += _amount;
            }
            else
            {
                tenderState.PurchaseCount++;
                tenderState.PurchaseAmount += _amount;
            }

            var till = _state.Tills.GetByNumber(_tillNumber);
            var totalAmount = _amount;
            if (_tender.Type == TenderType.Cash)
            {
                totalAmount += _tip;
            }

            till.AddTenderTotals(_tenderId, totalAmount, _tender.Type);
        }
    }
}
