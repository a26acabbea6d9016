/*
 * Declares a handler that turns an input into an asynchronous result. It has callbacks for
 * packages that succeeded and for failed packages, which are mapped to their status details
 * together with a notification type.
 */
using ChangesetService.Contracts.ChangesetPackage;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ChangesetService.Contracts
{
    public interface IHeadlessLocationHandler<in IT, OT>
    {
        Task<OT> Handle(IT args);

        void OnSuccess(List<ChangesetPackage.ChangesetPackage> packages);
        void OnFailure(Dictionary<ChangesetPackage.ChangesetPackage, ChangesetPackage.PackageStatusDetails> results, ChangesetPackage.NotificationTypes notificationType);
    }

    /// <summary>
    /// Runs a notification for a location response and its per-package result records, given a
    /// portal domain and a relative URL.
    /// </summary>
    public interface INotificationTask {
        Task<bool> ExecuteAsync(ILocationResponseCommon response, Dictionary<IChangesetPackage, ResponseStatusRecord> results, string adminPortalDomain, string relativeUrl);
    }
}
