using Pos.Settings.Changes;

namespace Pos.Register.Interfaces
{
    /// <summary>
    /// The register's client as the publish changeset handler sees it.
    /// </summary>
    public interface IRegisterClient
    {
        /// <summary>
        /// Tells the register that a changeset was published to this location.
        /// </summary>
        void HandleChangesetPublish(Changeset changeset);
    }
}
