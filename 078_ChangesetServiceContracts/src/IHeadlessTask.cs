/*
 * Declares a task executed with a common context and an input, giving an asynchronous result, with
 * success and failure callbacks shaped like the handler's.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ChangesetService.Contracts
{
    public interface IHeadlessTask<in IT, OT>
    {
        Task<OT> Execute(
                    ChangesetPackage.ICommonContext context,
                    IT args);

        void OnSuccess(List<ChangesetPackage.ChangesetPackage> packages);
        void OnFailure(Dictionary<ChangesetPackage.ChangesetPackage, ChangesetPackage.PackageStatusDetails> results, ChangesetPackage.NotificationTypes notificationType);
    }
}
