/*
 * Pairs an Audit with an integer id; both are fixed at construction and exposed read-only.
 */
using Pos.Auditing;

namespace Pos.Register.Data.DataAccess
{
    public class StoredAudit
    {
        private readonly Audit _audit;
        private readonly int _id;

        public Audit Audit => _audit;
        public int Id => _id;

        public StoredAudit(int id, Audit audit)
        {
            _id = id;
            _audit = audit;
        }
    }
}
