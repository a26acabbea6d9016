/*
 * Applies an add-deposit event to the live state: it adds the deposit to the open order, moves the
 * order's id counter past the payment id, redistributes change, and for card payments with a
 * terminal transaction number checks that number. For state versions below 15.0 in table service,
 * it may also create the payment's till. Outside training it adds the payment to tender counters
 * and to a till's totals, then reports the order as modified. Process reads _job, which only
 * Validate assigns, so Validate has to run first.
 */
using System.Linq;
using Pos.Settings;
using Pos.State.Events;
using Pos.State.Ordering;

namespace Pos.State.Processing.EventProcessors
{
    public class AddOrderDepositEventProcessor : EventProcessor
    {
        private readonly IEmployeeInformationProvider _employeeInformationProvider;
        private readonly AddOrderDepositEvent _event;
        /// <summary>
        /// Not readonly because Validate assigns it after construction.
        /// </summary>
        private Job _job;
        private readonly ILocationSettings _locationSettings;
        private readonly IState _state;
        private readonly StateProcessor _stateProcessor;

        public AddOrderDepositEventProcessor(AddOrderDepositEvent @event, ILocationSettings locationSettings, IState state, StateProcessor stateProcessor)
        {
            _event = @event;
            _locationSettings = locationSettings;
            _state = state;
            _stateProcessor = stateProcessor;
            // Built from the event's employee id, then used only by Validate to resolve the job.
            _employeeInformationProvider = EmployeeInformationProviderFactory.CreateEmployeeInformationProvider(_event.EmployeeId, _locationSettings, _event, _state);
        }

        protected override void Process()
        {
            var openOrder = _state.GetOpenOrder(_event.OrderId);
            var employeeId = _event.EmployeeId;
            var terminalId = _event.TerminalId;

            // The order receives the Clone() result, while the rest of this method reads ids and
            // amounts from the event's own Deposit.Payment.
            openOrder.AddDeposit(_event.Deposit.Clone(), _state, _locationSettings);
            var payment = _event.Deposit.Payment;

            var tender = _locationSettings.Tenders.GetById(payment.TenderId);

            // Keeps later ids on the order above this payment's id, e.g. payment id 7 gives
            // NextUniqueId 8.
            openOrder.NextUniqueId = payment.Id + 1;

            _stateProcessor.RedistributeChange(openOrder, employeeId, _event.Created, terminalId);

            // A zero transaction number skips the check, and only a CreditCardPayment supplies the
            // account type it needs.
            if (_event.TerminalTransactionNumber != 0)
            {
                var creditCardPayment = payment as CreditCardPayment;
                if (creditCardPayment != null)
                {
                    _stateProcessor.CheckTerminalTransactionNumber(creditCardPayment.AccountType, terminalId,
                                                                   _event.TerminalTransactionNumber);
                }
            }

            // Only for state versions below 15.0 and table-service jobs: the till named by the
            // first payment detail is created if absent, owned by the employee, with a zero
            // starting bank. Details must hold at least one entry, or First() throws.
            if (_state.CurrentStateVersion < 15.0m && _job.IsTableService)
            {
                var tillNumber = payment.Details.First().TillNumber;
                if (!_state.Tills.ContainsKey(tillNumber))
                {
                    var employeeState = _state.GetEmployeeState(employeeId);
                    var till = new Till(tillNumber, 0, _locationSettings.Tenders.GetCashTenderId(),
                                        employeeState.Shifts.CurrentShift.SelfBanking)
                    {
                        OwnerEmployeeId = employeeId,
                        StartingBank = 0.0m,
                        AssignedTime = _event.Created
                    };
                    _state.Tills.Add(till.Number, till);
                    employeeState.TillNumbers.Add(till.Number);
                }
            }
            // Training jobs leave tender counters and till totals untouched.
            if (!_job.Training)
            {
                var tenderState = _state.GetTenderState(tender.Id);
                tenderState.PurchaseCount += 1;
                tenderState.PurchaseAmount += payment.Amount;

                var employee = _locationSettings.Employees.GetById(employeeId);
                if (employee != null)
                {
                    Till till;

                    // Picks how the till is found: below 32.31, or from 33.00 up to but not
                    // including 33.04, it is the employee's till on this terminal; otherwise the
                    // event's till number. For example, 33.02 uses the employee's till, 33.04 the
                    // event's.
                    if (_state.CurrentStateVersion < 32.31m || (_state.CurrentStateVersion >= 33.00m && _state.CurrentStateVersion < 33.04m))
                    {
                        till = _state.GetEmployeeTill(employeeId, terminalId);
                    }
                    else
                    {
                        till = _state.Tills.GetByNumber(_event.TillNumber);
                    }

                    if (till != null)
                    {
                        // For credit card tenders the tip is counted with the amount, e.g. amount
                        // 20 and tip 3 add 23.
                        var tenderTipAmount = payment.Amount;
                        if (tender.Type == TenderType.CreditCard)
                        {
                            tenderTipAmount += payment.TipAmount;
                        }
                        till.AddTenderTotals(payment.TenderId, tenderTipAmount, tender.Type);
                    }
                }
            }
            // Runs after every update above, so it sees the finished order.
            _stateProcessor.OnOrderModified(openOrder, _event.Created);
        }

        protected override void Validate()
        {
            _job = _employeeInformationProvider.GetJob();
        }
    }
}
