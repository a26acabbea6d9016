using System;
using System.Collections.Generic;
using System.Linq;
using Pos.State;
using Pos.State.Processing;

namespace Pos.Windows.Ordering.Service
{
    /// <summary>
    /// The terminal's skims and excess cash notices: each skim its state processor applies (its
    /// SkimCash event) is listed, and a drawer's excess cash warning (CashDrawerState) is listed
    /// as a notice when it is shown.
    /// </summary>
    public class CashDrawerExcessCashAuditService : ICashDrawerExcessCashAuditService
    {
        private readonly DataSet _state;

        public CashDrawerExcessCashAuditService(DataSet state, StateProcessor stateProcessor)
        {
            _state = state ?? throw new ArgumentNullException(nameof(state));
            stateProcessor.SkimCash += OnSkimCash;
        }

        public List<ExcessCashNotification> ExcessCashNotifications { get; } = new List<ExcessCashNotification>();

        public List<SkimEvent> SkimEvents { get; } = new List<SkimEvent>();

        /// <summary>
        /// Lists a notice when the drawer holding the till shows its excess cash warning: the till's
        /// owner, the cash over the drawer's limit and when the warning was first shown. True when
        /// the till was skimmed since then.
        /// </summary>
        public bool ShowExcessCashWarning(int tillNumber)
        {
            var till = _state.Tills.GetByNumber(tillNumber);
            var drawer = till == null || till.CashDrawerId == 0 ? null : _state.GetCashDrawerState(till.CashDrawerId);
            if (drawer == null || !drawer.ShowExcessCashWarning)
            {
                return false;
            }

            var shown = drawer.InitialExcessCashWarningTime ?? DateTime.Now;
            var limit = (decimal)(_state.CashDrawers.GetById(till.CashDrawerId)?.CashInDrawerLimit ?? 0);
            lock (ExcessCashNotifications)
            {
                ExcessCashNotifications.Add(new ExcessCashNotification
                {
                    TillNumber = tillNumber,
                    EmployeeId = till.OwnerEmployeeId,
                    ExcessCashAmount = drawer.CashInDrawer - limit,
                    PromptInitiated = shown
                });
            }

            lock (SkimEvents)
            {
                return SkimEvents.Any(i => i.TillNumber == tillNumber && i.TransactionTime >= shown);
            }
        }

        private void OnSkimCash(object sender, SkimCashEventArgs e)
        {
            lock (SkimEvents)
            {
                SkimEvents.Add(new SkimEvent
                {
                    TillNumber = e.TillNumber,
                    TransactionTime = e.EventTime,
                    Amount = e.Amount,
                    EmployeeId = e.EmployeeID,
                    TransactionNumber = e.TransactionNumber
                });
            }
        }
    }
}
