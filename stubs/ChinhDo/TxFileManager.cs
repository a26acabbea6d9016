// Stand-in for ChinhDo.Transactions' TxFileManager (not served): file operations that take part in
// the ambient System.Transactions transaction. Each operation is done at once; when a transaction
// is open, it is undone if the transaction rolls back.
using System;
using System.IO;
using System.Transactions;

namespace ChinhDo.Transactions
{
    public class TxFileManager
    {
        public bool DirectoryExists(string path) => Directory.Exists(path);

        public void CreateDirectory(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
                Enlist(() => Directory.Delete(path, true), null);
            }
        }

        public void Copy(string sourceFileName, string destFileName, bool overwrite)
        {
            var backup = Backup(destFileName);
            File.Copy(sourceFileName, destFileName, overwrite);
            Enlist(() => Restore(destFileName, backup), () => Discard(backup));
        }

        public void Move(string srcFileName, string destFileName)
        {
            File.Move(srcFileName, destFileName);
            Enlist(() => File.Move(destFileName, srcFileName), null);
        }

        public void Delete(string path)
        {
            var backup = Backup(path);
            File.Delete(path);
            Enlist(() => Restore(path, backup), () => Discard(backup));
        }

        public void DeleteDirectory(string path)
        {
            var backup = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.Move(path, backup);
            Enlist(() => Directory.Move(backup, path), () => Directory.Delete(backup, true));
        }

        private static string Backup(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }

            var backup = Path.GetTempFileName();
            File.Copy(path, backup, true);
            return backup;
        }

        private static void Restore(string path, string backup)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            if (backup != null)
            {
                File.Move(backup, path);
            }
        }

        private static void Discard(string backup)
        {
            if (backup != null)
            {
                File.Delete(backup);
            }
        }

        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Transaction, Journal> Journals =
            new System.Runtime.CompilerServices.ConditionalWeakTable<Transaction, Journal>();

        private static void Enlist(Action rollback, Action commit)
        {
            var transaction = Transaction.Current;
            if (transaction == null)
            {
                commit?.Invoke();
                return;
            }

            var journal = Journals.GetValue(transaction, t =>
            {
                var created = new Journal();
                t.EnlistVolatile(created, EnlistmentOptions.None);
                return created;
            });
            journal.Steps.Add(Tuple.Create(rollback, commit));
        }

        /// <summary>The steps of one transaction; a rollback undoes them last first.</summary>
        private sealed class Journal : IEnlistmentNotification
        {
            public readonly System.Collections.Generic.List<Tuple<Action, Action>> Steps = new System.Collections.Generic.List<Tuple<Action, Action>>();

            public void Prepare(PreparingEnlistment preparingEnlistment) => preparingEnlistment.Prepared();

            public void Commit(Enlistment enlistment)
            {
                foreach (var step in Steps)
                {
                    step.Item2?.Invoke();
                }

                enlistment.Done();
            }

            public void Rollback(Enlistment enlistment)
            {
                for (var i = Steps.Count - 1; i >= 0; i--)
                {
                    Steps[i].Item1();
                }

                enlistment.Done();
            }

            public void InDoubt(Enlistment enlistment) => enlistment.Done();
        }
    }
}
