/*
 * Exposes the audit service's excess cash notifications and skim events as data lake contract
 * objects. Each property read locks the service's list and copies every entry into a new contract
 * object. It then returns a fresh list, so later changes to the service's collection never show in
 * a list already returned. On the way, skim Amount, TransactionTime and TransactionNumber become
 * SkimAmount, SkimTime and TillTransactionNumber.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ICashDrawerExcessCashAuditService = Pos.Windows.Ordering.Service.ICashDrawerExcessCashAuditService;
using Syrator.InStoreDataMesh.Contracts.ExcessCashAudit;

namespace Pos.Register.DataLake
{
    /// <summary>
    /// The skims and excess cash notices of the terminal's excess cash audit service, as the data
    /// lake's schema has them; each read is a new list of what the service lists then.
    /// </summary>
    public class SkimExcessCashAuditProvider : ISkimExcessCashAuditProvider
    {
        private readonly ICashDrawerExcessCashAuditService _auditService;

        public SkimExcessCashAuditProvider(ICashDrawerExcessCashAuditService auditService)
        {
            _auditService = auditService ?? throw new ArgumentNullException(nameof(auditService));
        }

        public List<ExcessCashNotification> ExcessCashNotifications
        {
            get
            {
                // The lock is on the list object itself, so it only excludes other code that locks
                // that same list while the copy is taken.
                lock (_auditService.ExcessCashNotifications)
                {
                    return _auditService.ExcessCashNotifications.Select(i => new ExcessCashNotification
                    {
                        EmployeeId = i.EmployeeId,
                        ExcessCashAmount = i.ExcessCashAmount,
                        PromptInitiated = i.PromptInitiated,
                        TillNumber = i.TillNumber
                    }).ToList();
                }
            }
        }

        public List<SkimEvent> SkimEvents
        {
            get
            {
                lock (_auditService.SkimEvents)
                {
                    // An empty service list gives an empty list here, never null.
                    return _auditService.SkimEvents.Select(i => new SkimEvent
                    {
                        EmployeeId = i.EmployeeId,
                        SkimAmount = i.Amount,
                        SkimTime = i.TransactionTime,
                        TillNumber = i.TillNumber,
                        TillTransactionNumber = i.TransactionNumber
                    }).ToList();
                }
            }
        }
    }
}
