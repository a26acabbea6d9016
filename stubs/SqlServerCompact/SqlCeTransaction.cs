// Stand-in for SQL Server Compact's SqlCeTransaction (System.Data.SqlServerCe, not served; SQL CE
// runs on Windows only) that the register's data access (095 IDataAccess) hands out: it hands
// commit and rollback on to the SQLite transaction it wraps.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public class SqlCeTransaction : DbTransaction
    {
        private readonly DbTransaction _transaction;

        public SqlCeTransaction(DbTransaction transaction)
        {
            _transaction = transaction ?? throw new ArgumentNullException(nameof(transaction));
        }

        internal DbTransaction Inner => _transaction;

        public override IsolationLevel IsolationLevel => _transaction.IsolationLevel;

        protected override DbConnection DbConnection => _transaction.Connection;

        public override void Commit() => _transaction.Commit();

        public override void Rollback() => _transaction.Rollback();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _transaction.Dispose();
            base.Dispose(disposing);
        }
    }
}
