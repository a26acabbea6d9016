/*
 * Contract for adding audits, deleting one by integer id, and listing stored audits.
 */
using System.Collections.Generic;
using Pos.Auditing;

namespace Pos.Register.Data.DataAccess
{
    public interface IAuditRepository
    {
        int AddAudit(Audit audit);
        void DeleteAudit(int id);
        List<StoredAudit> GetAudits();
    }
}
