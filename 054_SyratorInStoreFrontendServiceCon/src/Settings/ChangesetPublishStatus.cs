namespace Syrator.InStoreFrontendService.Contracts.Settings
{
    /// <summary>
    /// Represents the state of the publish of an individual store location for the overall publish state.
    /// </summary>
    public enum ChangesetPublishStatus
    {
        /// <summary> The publish has been aborted by the system. </summary>
        Aborted,

        /// <summary> The publish has been canceled. </summary>
        Canceled,

        /// <summary> The changes not sent to the location. </summary>
        NotPublished,

        /// <summary> The publish has succeeded at the location. </summary>
        Published,

        /// <summary> There are errors at the location from a failed publish. </summary>
        PublishErrors,

        /// <summary> The publish file is being sent to the location. </summary>
        Publishing,

        /// <summary> The publish is awaiting execution at the location. </summary>
        PublishPending,

        /// <summary> The publish is already published. </summary>
        AlreadyPublished
    }
}
