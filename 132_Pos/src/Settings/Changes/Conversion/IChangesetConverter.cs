namespace Pos.Settings.Changes.Conversion
{
  /// <summary>
  /// Interface for the Settings Version Converter for Changesets
  /// </summary>
  internal interface IChangesetConverter
  {
    /// <summary>
    /// Converts the given changeset to the new version if necessary. 
    /// </summary>
    void Execute(Changeset changeset, ILocationSettings settings);
  }
}
