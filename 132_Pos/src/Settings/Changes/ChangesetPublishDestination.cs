namespace Pos.Settings.Changes
{
  /// <summary>
  /// Register is 0, so an unset destination reads as Register.
  /// </summary>
  public enum ChangesetPublishDestination
  {
    /// <summary>
    /// Indicates that the Changeset will be published to all Registers (i.e. Terminals)
    /// </summary>
    Register = 0,
    /// <summary>
    /// Indicates that the Changeset will be published to the MainOfficeCore service
    /// </summary>
    Service = 1
  }
}
