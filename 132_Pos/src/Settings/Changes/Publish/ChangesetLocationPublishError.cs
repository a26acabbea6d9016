using System.Collections.Generic;

namespace Pos.Settings.Changes.Publish
{
    /// <summary>
    /// Why a changeset could not be published to a location: the apply errors and the validation
    /// errors and warnings.
    /// </summary>
    public class ChangesetLocationPublishError
    {
        public ChangesetLocationPublishError()
        {
            ApplyErrors = new List<ChangesetApplyError>();
            ValidationErrors = new List<string>();
            ValidationWarnings = new List<string>();
        }

        public ChangesetLocationErrorCode ErrorCode { get; set; }

        public string Message { get; set; }

        public List<ChangesetApplyError> ApplyErrors { get; private set; }

        public List<string> ValidationErrors { get; private set; }

        public List<string> ValidationWarnings { get; private set; }
    }
}
