namespace Pos.InStore.Messages
{
    /// <summary>
    /// The result codes of a <see cref="PublishChangesetResponse"/> that the register's publish
    /// handler names (it answers 1 for a changeset not found or an unexpected error, 106 during end
    /// of day; 101 to 104 are the service's publish errors).
    /// </summary>
    public static class PublishChangesetResultCode
    {
        public const int Success = 0;
        public const int ApplyErrors = 2;
        public const int SettingsValidationErrors = 3;
        public const int AlreadyProcessingRequest = 4;
    }
}
