/*
 * Lists the kinds of audit events as an enum whose members take consecutive values from zero, in
 * the order declared.
 */
using System;

namespace SELVARA.Console
{
    public enum AuditEvents
    {
        AuditUnknownEvent,
        AuditGeneral,
        AuditIssueCommand,
        AuditFileAccess,
        AuditFileModify,
        AuditFileDelete,
        AuditIndexAccess,
        AuditIndexModify,
        AuditIndexDelete,
        AuditCommsConnect,
        AuditCommsDisconnect,
        AuditUserAuthenticated,
        AuditUserDisconnected,
        AuditSystemActivated,
        AuditClearAccounts,
        /// <summary>
        /// Takes the value 15, which equals the number of event kinds above it, so adding an entry
        /// above it raises this count.
        /// </summary>
        TotalAuditEvents
    }
}
