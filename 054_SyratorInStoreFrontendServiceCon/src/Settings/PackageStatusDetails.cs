/*
 * Outcome for one package: overall status, error code, message, per-changeset status keyed by int
 * id, and lists of apply errors, validation errors and warnings. Every collection starts empty, so
 * a clean result still has non-null lists.
 */
namespace Syrator.InStoreFrontendService.Contracts.Settings
{
    using System.Collections.Generic;

    public class PackageStatusDetails
    {
        public Dictionary<int, ChangesetPublishStatus> ChangesetsStatus { get; set; } = new Dictionary<int, ChangesetPublishStatus>();

        public PackageLocationStatus Status { get; set; }

        public ChangesetLocationPublishErrorCode ErrorCode { get; set; }

        public List<ChangesetApplyError> ApplyErrors { get; set; } = new List<ChangesetApplyError>();

        public List<string> ValidationErrors { get; set; } = new List<string>();

        public List<string> ValidationWarnings { get; set; } = new List<string>();

        public string Message { get; set; }
    }
}
