namespace Syrator.InStoreFrontendService.Contracts.Settings
{
    /// <summary> Represents a possible error that can occur during a changeset publish. </summary>
    public enum ChangesetLocationPublishErrorCode
    {
        /// <summary> Unknown error occurred during publish. </summary>
        Unknown,

        /// <summary> Changeset location already published. </summary>
        AlreadyPublished,

        /// <summary> Changeset is already active at the selected location. </summary>
        ChangesetAlreadyActive,

        /// <summary> Apply error. </summary>
        Apply,

        /// <summary> Validation error. </summary>
        Validate,

        /// <summary> Destination unreachable error. </summary>
        DestinationUnreachable
    }
}
